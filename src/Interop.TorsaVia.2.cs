/*
 * Bridges COM connection-point events of a WebSocket component to .NET delegates. A sink helper
 * implements the COM event interface, and each of its event methods forwards the call to a
 * delegate field when one is set. The event provider looks up a connection point on the COM object
 * only when needed. For each handler added, it creates a new sink, advises it to get a cookie,
 * stores the handler in that sink and keeps the sink in a list. Removing a handler unadvises its
 * sink by that cookie; removing the last sink, or disposing, releases the connection point, so a
 * later add looks it up again. Add, remove and Finalize all take the same lock on the provider.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TorsaVia
{
    /// <summary>
    /// ClassInterface None means COM clients reach this object only through the event interface it
    /// implements, and FHidden marks the type as hidden in the type library.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IWebSocketClientEvents_SinkHelper : _IWebSocketClientEvents
    {
        /// <summary>
        /// Each delegate field is null until set; its matching event method checks for null and
        /// does nothing then, so a sink can carry one handler and quietly ignore every other event.
        /// </summary>
        public _IWebSocketClientEvents_ConnEventEventHandler m_ConnEventDelegate;

        public _IWebSocketClientEvents_RecMsgEventEventHandler m_RecMsgEventDelegate;

        public _IWebSocketClientEvents_PushMsgEventEventHandler m_PushMsgEventDelegate;

        public _IWebSocketClientEvents_RecByteEventEventHandler m_RecByteEventDelegate;

        public _IWebSocketClientEvents_RecTextEventEventHandler m_RecTextEventDelegate;

        public _IWebSocketClientEvents_OpCodeEventEventHandler m_OpCodeEventDelegate;

        public _IWebSocketClientEvents_ErrEventEventHandler m_ErrEventDelegate;

        public _IWebSocketClientEvents_CloseEventEventHandler m_CloseEventDelegate;

        /// <summary>
        /// Cookie returned by IConnectionPoint.Advise for this sink; a provider writes it after
        /// advising and hands it back to Unadvise to detach exactly this sink.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// Internal, so only code in this assembly creates sinks; the assignments restate the
        /// default values fields already start with.
        /// </summary>
        internal _IWebSocketClientEvents_SinkHelper()
        {
            m_dwCookie = 0;
            m_ConnEventDelegate = null;
            m_RecMsgEventDelegate = null;
            m_PushMsgEventDelegate = null;
            m_RecByteEventDelegate = null;
            m_RecTextEventDelegate = null;
            m_OpCodeEventDelegate = null;
            m_ErrEventDelegate = null;
            m_CloseEventDelegate = null;
        }

        /// <summary>
        /// Called by the COM source through the connection point; the connected flag goes to the
        /// handler unchanged.
        /// </summary>
        public void ConnEvent(bool connected)
        {
            if (m_ConnEventDelegate != null)
            {
                m_ConnEventDelegate.Invoke(connected);
            }
        }

        /// <summary>
        /// Length and message object pass through as received; no copying or conversion happens
        /// here.
        /// </summary>
        public void RecMsgEvent(uint bytesLength, object msg)
        {
            if (m_RecMsgEventDelegate != null)
            {
                m_RecMsgEventDelegate.Invoke(bytesLength, msg);
            }
        }

        public void PushMsgEvent(string source, uint bytesLength, object msg)
        {
            if (m_PushMsgEventDelegate != null)
            {
                m_PushMsgEventDelegate.Invoke(source, bytesLength, msg);
            }
        }

        /// <summary>
        /// The data object, its length and the isFinal flag are forwarded per call; the sink keeps
        /// nothing between calls, so any joining of pieces is left to the handler.
        /// </summary>
        public void RecByteEvent(object data, uint len, bool isFinal)
        {
            if (m_RecByteEventDelegate != null)
            {
                m_RecByteEventDelegate.Invoke(data, len, isFinal);
            }
        }

        public void RecTextEvent(uint len, string text)
        {
            if (m_RecTextEventDelegate != null)
            {
                m_RecTextEventDelegate.Invoke(len, text);
            }
        }

        public void OpCodeEvent(ushort opcode)
        {
            if (m_OpCodeEventDelegate != null)
            {
                m_OpCodeEventDelegate.Invoke(opcode);
            }
        }

        /// <summary>
        /// Error code, flag and message text are forwarded together in one call.
        /// </summary>
        public void ErrEvent(uint err, bool flag, string errMsg)
        {
            if (m_ErrEventDelegate != null)
            {
                m_ErrEventDelegate.Invoke(err, flag, errMsg);
            }
        }

        /// <summary>
        /// Takes no arguments; the handler runs only if one is set.
        /// </summary>
        public void CloseEvent()
        {
            if (m_CloseEventDelegate != null)
            {
                m_CloseEventDelegate.Invoke();
            }
        }
    }

    #region _IWebSocketEvents_EventProvider

    internal sealed partial class _IWebSocketEvents_EventProvider : TorsaVia._IWebSocketEvents_Event, IDisposable
    {
        /// <summary>
        /// One sink per added handler, of any event kind, in the order added; null before the first
        /// add and again after the last remove or Finalize.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;

        /// <summary>
        /// Null means either not yet looked up or already released; the add methods test it to
        /// decide whether to call Init, and Finalize tests it to decide whether anything needs
        /// releasing.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        /// <summary>
        /// Held for the provider's whole lifetime, so the connection point can be looked up again
        /// after a release.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;

        public _IWebSocketEvents_EventProvider(Object RCWConnectionPointContainer)
        {
            // The cast throws InvalidCastException if the object does not implement
            // IConnectionPointContainer; no connection point is looked up yet.
            m_ConnectionPointContainer = (IConnectionPointContainer)RCWConnectionPointContainer;
        }

        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            // IID of the event interface, built from its 16 bytes in the byte order the Guid
            // constructor expects.
            Guid eventsGuid = new Guid(new byte[] { 0x87, 0x2F, 0x74, 0x2F, 0xB9, 0x3B, 0x08, 0x43, 0x87, 0x46, 0x4F, 0xA1, 0x82, 0xAD, 0x2D, 0x36 });
            // A failing lookup surfaces as an exception here, before either field is assigned, so
            // the provider stays uninitialized and the next add tries again.
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            // Init runs only when the connection point is null, and the list is nulled together
            // with it, so a fresh empty list is always needed here.
            m_aEventSinkHelpers = new ArrayList();
        }

        #region _IWebSocketEvents_Event Members

        public void add_onopen(_IWebSocketEvents_onopenEventHandler handler)
        {
            // Locking on the provider makes add, remove and Finalize run one at a time, so the
            // list and the connection point always change together.
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IWebSocketEvents_SinkHelper pSink = new _IWebSocketEvents_SinkHelper();
                int pCookie = 0;
                // Advise comes before the sink is listed, so if Advise throws, nothing is added
                // and the list stays as it was.
                m_ConnectionPoint.Advise(pSink, out pCookie);
                // The cookie is stored on the sink so the matching remove can unadvise exactly
                // this subscription.
                pSink.m_dwCookie = pCookie;
                pSink.m_onopenDelegate = handler;
                m_aEventSinkHelpers.Add(pSink);
            }
        }

        /// <summary>
        /// Handlers are matched by delegate equality. A handler added twice has two sinks, and each
        /// call removes only the first match.
        /// </summary>
        public void remove_onopen(_IWebSocketEvents_onopenEventHandler handler)
        {
            lock (this)
            {
                // A null list means nothing was added, or every sink has already been removed or
                // finalized, so there is nothing to unadvise.
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                // count is the list size before any removal, and it counts sinks of every event
                // kind.
                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    _IWebSocketEvents_SinkHelper helper = (_IWebSocketEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // Sinks made for other events have this delegate null, so they are skipped.
                    if (helper.m_onopenDelegate == null || !helper.m_onopenDelegate.Equals(handler))
                    {
                        continue;
                    }

                    // The sink leaves the list before Unadvise; the loop breaks right after, so
                    // the index shift caused by RemoveAt never affects the iteration.
                    m_aEventSinkHelpers.RemoveAt(index);
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    // count was read before RemoveAt, so count <= 1 means the list is now empty.
                    // Example: two onopen handlers give count 2, and removing one keeps the
                    // connection point; removing the second sees count 1 and releases it, so the
                    // next add calls Init again.
                    if (count <= 1)
                    {
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Same steps as add_onopen; only the sink field that receives the handler differs.
        /// </summary>
        public void add_onclose(_IWebSocketEvents_oncloseEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IWebSocketEvents_SinkHelper pSink = new _IWebSocketEvents_SinkHelper();
                int pCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pCookie);
                pSink.m_dwCookie = pCookie;
                pSink.m_oncloseDelegate = handler;
                m_aEventSinkHelpers.Add(pSink);
            }
        }

        public void remove_onclose(_IWebSocketEvents_oncloseEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    _IWebSocketEvents_SinkHelper helper = (_IWebSocketEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // Only the onclose field is compared; an onopen sink holding the same delegate
                    // object would not match here.
                    if (helper.m_oncloseDelegate == null || !helper.m_oncloseDelegate.Equals(handler))
                    {
                        continue;
                    }

                    m_aEventSinkHelpers.RemoveAt(index);
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    if (count <= 1)
                    {
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Every event kind shares one connection point, and each handler gets its own Advise call
        /// and cookie.
        /// </summary>
        public void add_onmessage(_IWebSocketEvents_onmessageEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IWebSocketEvents_SinkHelper pSink = new _IWebSocketEvents_SinkHelper();
                int pCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pCookie);
                pSink.m_dwCookie = pCookie;
                pSink.m_onmessageDelegate = handler;
                m_aEventSinkHelpers.Add(pSink);
            }
        }

        public void remove_onmessage(_IWebSocketEvents_onmessageEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    _IWebSocketEvents_SinkHelper helper = (_IWebSocketEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_onmessageDelegate == null || !helper.m_onmessageDelegate.Equals(handler))
                    {
                        continue;
                    }

                    m_aEventSinkHelpers.RemoveAt(index);
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    // Because the list mixes kinds, removing the last message handler keeps the
                    // connection point while sinks for other events remain listed.
                    if (count <= 1)
                    {
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }

                    break;
                }
            }
        }

        public void add_onerror(_IWebSocketEvents_onerrorEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IWebSocketEvents_SinkHelper pSink = new _IWebSocketEvents_SinkHelper();
                int pCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pCookie);
                pSink.m_dwCookie = pCookie;
                // The handler is stored only after a successful Advise, just as for the other
                // event kinds.
                pSink.m_onerrorDelegate = handler;
                m_aEventSinkHelpers.Add(pSink);
            }
        }

        public void remove_onerror(_IWebSocketEvents_onerrorEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    _IWebSocketEvents_SinkHelper helper = (_IWebSocketEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_onerrorDelegate == null || !helper.m_onerrorDelegate.Equals(handler))
                    {
                        continue;
                    }

                    m_aEventSinkHelpers.RemoveAt(index);
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    // Release happens only when this removal empties the shared list, whichever
                    // kind the removed sink had.
                    if (count <= 1)
                    {
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }

                    break;
                }
            }
        }

        public void add_onbyte(_IWebSocketEvents_onbyteEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IWebSocketEvents_SinkHelper pSink = new _IWebSocketEvents_SinkHelper();
                int pCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pCookie);
                pSink.m_dwCookie = pCookie;
                // Byte handlers follow the same lazy Init, Advise and list steps.
                pSink.m_onbyteDelegate = handler;
                m_aEventSinkHelpers.Add(pSink);
            }
        }

        public void remove_onbyte(_IWebSocketEvents_onbyteEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    _IWebSocketEvents_SinkHelper helper = (_IWebSocketEvents_SinkHelper)m_aEventSinkHelpers[index];
                    if (helper.m_onbyteDelegate == null || !helper.m_onbyteDelegate.Equals(handler))
                    {
                        continue;
                    }

                    m_aEventSinkHelpers.RemoveAt(index);
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    if (count <= 1)
                    {
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }

                    break;
                }
            }
        }

        /// <summary>
        /// Same add pattern, with the handler stored in the opcode field.
        /// </summary>
        public void add_onopcode(_IWebSocketEvents_onopcodeEventHandler handler)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }

                _IWebSocketEvents_SinkHelper pSink = new _IWebSocketEvents_SinkHelper();
                int pCookie = 0;
                m_ConnectionPoint.Advise(pSink, out pCookie);
                pSink.m_dwCookie = pCookie;
                pSink.m_onopcodeDelegate = handler;
                m_aEventSinkHelpers.Add(pSink);
            }
        }

        public void remove_onopcode(_IWebSocketEvents_onopcodeEventHandler handler)
        {
            lock (this)
            {
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }

                int count = m_aEventSinkHelpers.Count;
                for (int index = 0; index < count; index++)
                {
                    _IWebSocketEvents_SinkHelper helper = (_IWebSocketEvents_SinkHelper)m_aEventSinkHelpers[index];
                    // Only sinks whose opcode delegate equals the handler match; null fields are
                    // skipped before Equals is called.
                    if (helper.m_onopcodeDelegate == null || !helper.m_onopcodeDelegate.Equals(handler))
                    {
                        continue;
                    }

                    m_aEventSinkHelpers.RemoveAt(index);
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    if (count <= 1)
                    {
                        Marshal.ReleaseComObject(m_ConnectionPoint);
                        m_ConnectionPoint = null;
                        m_aEventSinkHelpers = null;
                    }

                    break;
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs the cleanup under the lock, then tells the garbage collector not to finalize this
        /// object.
        /// </summary>
        public void Dispose()
        {
            Finalize();
            GC.SuppressFinalize(this);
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
                // Returns early when nothing was initialized or the last remove already released
                // the connection point.
                if (m_ConnectionPoint == null)
                {
                    return;
                }
                // Each remaining cookie is unadvised before the single release of the connection
                // point.
                foreach (_IWebSocketEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                // Nulling both fields lets a later add rebuild them through Init, and makes a
                // second Dispose return at once.
                m_aEventSinkHelpers = null;
            }
        }
    }

    #endregion
}
