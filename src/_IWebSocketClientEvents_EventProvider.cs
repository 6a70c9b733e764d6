/*
 * Exposes the web socket client's COM events as .NET events by subscribing sink objects to the COM
 * source's connection point. Every add, whatever the event, lazily finds the connection point on
 * first use, creates a new sink helper, advises it, and stores that sink's cookie and the one
 * delegate in it. All events share one sink list and one connection point. Each remove searches
 * that list for the first sink holding an equal delegate and unadvises it; removing the last sink
 * releases the connection point. Add, remove and Finalize all lock on this instance, so
 * subscription changes from several threads are serialized.
 */
namespace TorsaVia
{
    using System;
    using System.Runtime.InteropServices;
    
    
    internal sealed partial class _IWebSocketClientEvents_EventProvider : global::TorsaVia._IWebSocketClientEvents_Event, System.IDisposable
    {
        
        /// <summary>
        /// Set only by the constructor. The cast there throws if the object passed in does not
        /// implement IConnectionPointContainer.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// One sink helper per successful add, across all event kinds. It is null before the first
        /// add and again after the last remove or Finalize.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Doubles as the initialized flag: null means Init must run before the next Advise.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        /// Looks up the connection point for the events interface identified by the sixteen bytes
        /// below, then starts an empty sink list.
        /// </summary>
        private void Init()
        {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pConnectionPoint = null;
            System.Guid eventsGuid = new System.Guid(new byte[] {
                        ((byte)(6)),
                        ((byte)(183)),
                        ((byte)(139)),
                        ((byte)(86)),
                        ((byte)(40)),
                        ((byte)(167)),
                        ((byte)(12)),
                        ((byte)(73)),
                        ((byte)(186)),
                        ((byte)(105)),
                        ((byte)(129)),
                        ((byte)(25)),
                        ((byte)(45)),
                        ((byte)(4)),
                        ((byte)(3)),
                        ((byte)(11))});
            // If this call throws, neither field changes: m_ConnectionPoint stays null and no list
            // is created, so the next add runs Init again.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out pConnectionPoint);
            this.m_ConnectionPoint = pConnectionPoint;
            // A fresh list each time, because the last remove and Finalize set the field to null.
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        /// First of eight events that share the same add and remove bodies, differing only in which
        /// delegate field of the sink they set and compare.
        /// </summary>
        public event global::TorsaVia._IWebSocketClientEvents_ConnEventEventHandler ConnEvent
        {
            add
            {
                global::TorsaVia._IWebSocketClientEvents_SinkHelper newSink;
                int cookie = 0;
                // Same lock object as Finalize's lock(this), so a subscription cannot interleave
                // with teardown.
                System.Threading.Monitor.Enter(this);
                try
                {
                    // First subscription of any kind, or first one after the connection point was
                    // released.
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    // Every add gets its own sink, even for a delegate that is already subscribed;
                    // adding the same handler twice creates two registrations, and each remove
                    // drops only one of them.
                    newSink = new global::TorsaVia._IWebSocketClientEvents_SinkHelper();
                    // Advise runs before the sink is stored. If it throws, nothing is added to the
                    // list and the finally still releases the lock. A callback that arrives before
                    // the next line sets the delegate finds it null and is ignored.
                    this.m_ConnectionPoint.Advise(newSink, out cookie);
                    // The cookie must be stored on the sink, because remove and Finalize unadvise
                    // using this value.
                    newSink.m_dwCookie = cookie;
                    newSink.m_ConnEventDelegate = value;
                    this.m_aEventSinkHelpers.Add(newSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            // Removes at most one subscription: the first sink whose ConnEvent delegate equals
            // value. A delegate that was never added leaves everything unchanged.
            remove
            {
                int len = 0;
                int i = 0;
                global::TorsaVia._IWebSocketClientEvents_SinkHelper sinkHelper;
                System.Threading.Monitor.Enter(this);
                try
                {
                    // Null when nothing is subscribed, so a remove on a fresh or released provider
                    // is a no-op.
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        // Count is read before any removal, so len is the number of sinks
                        // including the one about to be removed.
                        len = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < len); i = (i + 1))
                        {
                            sinkHelper = ((global::TorsaVia._IWebSocketClientEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Sinks created for other events keep this field null and are skipped.
                            // Delegate Equals compares target and method, so a new delegate built
                            // from the same method and object still matches.
                            if (((sinkHelper.m_ConnEventDelegate != null) 
                                        && sinkHelper.m_ConnEventDelegate.Equals(value)))
                            {
                                // The sink leaves the list before Unadvise. If Unadvise throws,
                                // the sink is already gone from the list and the lock is still
                                // released.
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // len > 1 means other sinks of any event kind remain, so the
                                // connection point stays. For example, with three sinks listed,
                                // removing one leaves two and keeps it; with one sink listed,
                                // removing it takes the else branch.
                                if ((len > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    // Last sink gone: the connection point is released and both
                                    // fields are nulled, so a later add starts again through Init.
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                // Leaving the loop is required on both branches: RemoveAt shifts
                                // the later items down, and len no longer matches the list, or the
                                // list is now null.
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme, keyed on m_RecMsgEventDelegate. Subscribing a handler A to ConnEvent and a
        /// handler B here gives the list [sinkA, sinkB] on one connection point. Removing A sees
        /// len 2 and keeps the point; removing B afterwards sees len 1 and releases it.
        /// </summary>
        public event global::TorsaVia._IWebSocketClientEvents_RecMsgEventEventHandler RecMsgEvent
        {
            add
            {
                global::TorsaVia._IWebSocketClientEvents_SinkHelper newSink;
                int cookie = 0;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    newSink = new global::TorsaVia._IWebSocketClientEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(newSink, out cookie);
                    newSink.m_dwCookie = cookie;
                    newSink.m_RecMsgEventDelegate = value;
                    this.m_aEventSinkHelpers.Add(newSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                int len = 0;
                int i = 0;
                global::TorsaVia._IWebSocketClientEvents_SinkHelper sinkHelper;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        len = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < len); i = (i + 1))
                        {
                            sinkHelper = ((global::TorsaVia._IWebSocketClientEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // Only sinks created by this event's add have this field set, so a
                            // handler subscribed to two events is removed from each one
                            // separately.
                            if (((sinkHelper.m_RecMsgEventDelegate != null) 
                                        && sinkHelper.m_RecMsgEventDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((len > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme, keyed on m_PushMsgEventDelegate; it shares the list and connection point
        /// with the other seven events.
        /// </summary>
        public event global::TorsaVia._IWebSocketClientEvents_PushMsgEventEventHandler PushMsgEvent
        {
            add
            {
                global::TorsaVia._IWebSocketClientEvents_SinkHelper newSink;
                int cookie = 0;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    newSink = new global::TorsaVia._IWebSocketClientEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(newSink, out cookie);
                    newSink.m_dwCookie = cookie;
                    // Only this one field is set, so the sink forwards just this one callback; any
                    // other callbacks it receives find null delegates.
                    newSink.m_PushMsgEventDelegate = value;
                    this.m_aEventSinkHelpers.Add(newSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                int len = 0;
                int i = 0;
                global::TorsaVia._IWebSocketClientEvents_SinkHelper sinkHelper;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        len = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < len); i = (i + 1))
                        {
                            sinkHelper = ((global::TorsaVia._IWebSocketClientEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((sinkHelper.m_PushMsgEventDelegate != null) 
                                        && sinkHelper.m_PushMsgEventDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((len > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    // The list is dropped together with the connection point, so
                                    // the null check at the top of remove covers both.
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme, keyed on m_RecByteEventDelegate. If value is a multicast delegate, Equals
        /// compares whole invocation lists, so remove needs an equal combination to match.
        /// </summary>
        public event global::TorsaVia._IWebSocketClientEvents_RecByteEventEventHandler RecByteEvent
        {
            add
            {
                global::TorsaVia._IWebSocketClientEvents_SinkHelper newSink;
                int cookie = 0;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    newSink = new global::TorsaVia._IWebSocketClientEvents_SinkHelper();
                    // The cookie comes back from Advise and identifies this sink's registration to
                    // the connection point.
                    this.m_ConnectionPoint.Advise(newSink, out cookie);
                    newSink.m_dwCookie = cookie;
                    newSink.m_RecByteEventDelegate = value;
                    this.m_aEventSinkHelpers.Add(newSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                int len = 0;
                int i = 0;
                global::TorsaVia._IWebSocketClientEvents_SinkHelper sinkHelper;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        len = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < len); i = (i + 1))
                        {
                            sinkHelper = ((global::TorsaVia._IWebSocketClientEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((sinkHelper.m_RecByteEventDelegate != null) 
                                        && sinkHelper.m_RecByteEventDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((len > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme, keyed on m_RecTextEventDelegate.
        /// </summary>
        public event global::TorsaVia._IWebSocketClientEvents_RecTextEventEventHandler RecTextEvent
        {
            add
            {
                global::TorsaVia._IWebSocketClientEvents_SinkHelper newSink;
                int cookie = 0;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    newSink = new global::TorsaVia._IWebSocketClientEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(newSink, out cookie);
                    newSink.m_dwCookie = cookie;
                    newSink.m_RecTextEventDelegate = value;
                    this.m_aEventSinkHelpers.Add(newSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                int len = 0;
                int i = 0;
                global::TorsaVia._IWebSocketClientEvents_SinkHelper sinkHelper;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        len = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < len); i = (i + 1))
                        {
                            sinkHelper = ((global::TorsaVia._IWebSocketClientEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            // The first match wins. If the same handler was added twice, only the
                            // earlier sink is removed and the later one stays advised.
                            if (((sinkHelper.m_RecTextEventDelegate != null) 
                                        && sinkHelper.m_RecTextEventDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((len > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme, keyed on m_OpCodeEventDelegate.
        /// </summary>
        public event global::TorsaVia._IWebSocketClientEvents_OpCodeEventEventHandler OpCodeEvent
        {
            add
            {
                global::TorsaVia._IWebSocketClientEvents_SinkHelper newSink;
                int cookie = 0;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    newSink = new global::TorsaVia._IWebSocketClientEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(newSink, out cookie);
                    newSink.m_dwCookie = cookie;
                    newSink.m_OpCodeEventDelegate = value;
                    this.m_aEventSinkHelpers.Add(newSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                int len = 0;
                int i = 0;
                global::TorsaVia._IWebSocketClientEvents_SinkHelper sinkHelper;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        len = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < len); i = (i + 1))
                        {
                            sinkHelper = ((global::TorsaVia._IWebSocketClientEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((sinkHelper.m_OpCodeEventDelegate != null) 
                                        && sinkHelper.m_OpCodeEventDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // len counts sinks for all eight events, not only OpCodeEvent
                                // ones, so removing the last OpCodeEvent handler keeps the point
                                // while any other handler remains.
                                if ((len > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme, keyed on m_ErrEventDelegate.
        /// </summary>
        public event global::TorsaVia._IWebSocketClientEvents_ErrEventEventHandler ErrEvent
        {
            add
            {
                global::TorsaVia._IWebSocketClientEvents_SinkHelper newSink;
                int cookie = 0;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    newSink = new global::TorsaVia._IWebSocketClientEvents_SinkHelper();
                    // Init above has ensured m_ConnectionPoint is set by this point, or it threw
                    // before any sink was created.
                    this.m_ConnectionPoint.Advise(newSink, out cookie);
                    newSink.m_dwCookie = cookie;
                    newSink.m_ErrEventDelegate = value;
                    this.m_aEventSinkHelpers.Add(newSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                int len = 0;
                int i = 0;
                global::TorsaVia._IWebSocketClientEvents_SinkHelper sinkHelper;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        len = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < len); i = (i + 1))
                        {
                            sinkHelper = ((global::TorsaVia._IWebSocketClientEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((sinkHelper.m_ErrEventDelegate != null) 
                                        && sinkHelper.m_ErrEventDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((len > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Same scheme, keyed on m_CloseEventDelegate; it is the last of the eight events.
        /// </summary>
        public event global::TorsaVia._IWebSocketClientEvents_CloseEventEventHandler CloseEvent
        {
            add
            {
                global::TorsaVia._IWebSocketClientEvents_SinkHelper newSink;
                int cookie = 0;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_ConnectionPoint == null))
                    {
                        this.Init();
                    }
                    newSink = new global::TorsaVia._IWebSocketClientEvents_SinkHelper();
                    this.m_ConnectionPoint.Advise(newSink, out cookie);
                    newSink.m_dwCookie = cookie;
                    newSink.m_CloseEventDelegate = value;
                    this.m_aEventSinkHelpers.Add(newSink);
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
            remove
            {
                int len = 0;
                int i = 0;
                global::TorsaVia._IWebSocketClientEvents_SinkHelper sinkHelper;
                System.Threading.Monitor.Enter(this);
                try
                {
                    if ((this.m_aEventSinkHelpers != null))
                    {
                        len = this.m_aEventSinkHelpers.Count;
                        for (i = 0; (i < len); i = (i + 1))
                        {
                            sinkHelper = ((global::TorsaVia._IWebSocketClientEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                            if (((sinkHelper.m_CloseEventDelegate != null) 
                                        && sinkHelper.m_CloseEventDelegate.Equals(value)))
                            {
                                this.m_aEventSinkHelpers.RemoveAt(i);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                if ((len > 1))
                                {
                                    break;
                                }
                                else
                                {
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                    this.m_ConnectionPoint = null;
                                    // After this reset the provider can be reused: a new add of
                                    // any event calls Init and finds the connection point again.
                                    this.m_aEventSinkHelpers = null;
                                }
                                break;
                            }
                        }
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(this);
                }
            }
        }
        
        /// <summary>
        /// Only stores the container; no COM calls are made until the first add, so a provider with
        /// no subscribers never holds a connection point.
        /// </summary>
        public _IWebSocketClientEvents_EventProvider(object container)
        {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        /// <summary>
        /// Cleanup goes through Finalize, so calling Dispose twice is harmless: the second call
        /// finds m_ConnectionPoint null and returns early.
        /// </summary>
        public void Dispose()
        {
            this.Finalize();
            System.GC.SuppressFinalize(this);
        }
        
        /// <summary>
        /// Under the lock that add and remove take: unadvises every sink still listed and releases
        /// the connection point, if one is held. A plain method, as C# lets no code call a
        /// destructor.
        /// </summary>
        public void Finalize()
        {
            lock (this)
            {
                // Nothing was subscribed, or everything was already released.
                if ((this.m_ConnectionPoint == null))
                {
                    return;
                }
                // Unadvises every remaining sink with its stored cookie, whatever event it serves;
                // the delegates in them are then no longer called.
                foreach (global::TorsaVia._IWebSocketClientEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
                {
                    this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                }
                // Release comes after all Unadvise calls, because those calls go through this same
                // connection point.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                this.m_ConnectionPoint = null;
                // Same reset as the last remove, so an add after Finalize starts over with Init.
                this.m_aEventSinkHelpers = null;
            }
        }
    }
}
