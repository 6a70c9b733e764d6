/*
 * Gives .NET code the nine events of a COM socket proxy as ordinary C# events. Each add creates a
 * sink helper holding only that delegate, advises it on the component's connection point and lists
 * it; each remove unadvises the first listed helper holding an equal delegate. The connection
 * point is found lazily on the first add and released when the last sink goes or on Dispose, all
 * under a lock on the instance.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TorsaVia
{
    internal sealed partial class _ISocketProxyEvents_EventProvider : _ISocketProxyEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// Advised helpers in add order; null exactly when m_ConnectionPoint is null.
        /// </summary>
        private ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null before the first add and after the last remove or Dispose; AdviseSink takes null as
        /// the cue to run Init.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;

        public _ISocketProxyEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            // ID of the outgoing event interface, in the byte layout the Guid byte-array
            // constructor takes.
            Guid eventsGuid = new Guid(new byte[] { 11, 26, 154, 140, 49, 142, 7, 73, 170, 25, 62, 143, 37, 232, 105, 24 });
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
        }

        /// <summary>
        /// Each add accessor passes a lambda that stores its handler in the one helper field for
        /// its event.
        /// </summary>
        private void AdviseSink(Action<_ISocketProxyEvents_SinkHelper> assignDelegate)
        {
            lock (this)
            {
                if (m_ConnectionPoint == null)
                {
                    Init();
                }
                _ISocketProxyEvents_SinkHelper helper = new _ISocketProxyEvents_SinkHelper();
                int cookie = 0;
                // If Advise throws, the helper is never listed, though a connection point found by
                // Init stays held.
                m_ConnectionPoint.Advise(helper, out cookie);
                helper.m_dwCookie = cookie;
                assignDelegate(helper);
                // One helper per handler: adding the same handler twice advises and lists two
                // sinks.
                m_aEventSinkHelpers.Add(helper);
            }
        }

        /// <summary>
        /// Each remove accessor's test reads only its own event's field; the null check skips
        /// helpers made for other events.
        /// </summary>
        private void UnadviseSink(Func<_ISocketProxyEvents_SinkHelper, bool> matches)
        {
            lock (this)
            {
                // Nothing was added since creation or the last release, so the remove does
                // nothing.
                if (m_aEventSinkHelpers == null)
                {
                    return;
                }
                int count = m_aEventSinkHelpers.Count;
                for (int i = 0; i < count; i++)
                {
                    _ISocketProxyEvents_SinkHelper helper = (_ISocketProxyEvents_SinkHelper)m_aEventSinkHelpers[i];
                    // Only the first match goes, so a handler added twice needs two removes.
                    if (matches(helper))
                    {
                        m_aEventSinkHelpers.RemoveAt(i);
                        m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                        // count is the size before RemoveAt, so count <= 1 means the list is now
                        // empty; with two sinks the first remove sees 2 and keeps the point, the
                        // second sees 1 and releases it, and a later add runs Init again.
                        if (count <= 1)
                        {
                            Marshal.ReleaseComObject(m_ConnectionPoint);
                            m_ConnectionPoint = null;
                            m_aEventSinkHelpers = null;
                        }
                        // Leaving at once also keeps the loop, bound by the old count, from
                        // indexing past the shortened list.
                        break;
                    }
                }
            }
        }

        public event _ISocketProxyEvents_NewConnEventEventHandler NewConnEvent
        {
            add { AdviseSink(helper => helper.m_NewConnEventDelegate = value); }
            remove { UnadviseSink(helper => helper.m_NewConnEventDelegate != null && helper.m_NewConnEventDelegate.Equals(value)); }
        }

        public event _ISocketProxyEvents_RecMsgEventEventHandler RecMsgEvent
        {
            add { AdviseSink(helper => helper.m_RecMsgEventDelegate = value); }
            remove { UnadviseSink(helper => helper.m_RecMsgEventDelegate != null && helper.m_RecMsgEventDelegate.Equals(value)); }
        }

        public event _ISocketProxyEvents_RecTextEventEventHandler RecTextEvent
        {
            add { AdviseSink(helper => helper.m_RecTextEventDelegate = value); }
            remove { UnadviseSink(helper => helper.m_RecTextEventDelegate != null && helper.m_RecTextEventDelegate.Equals(value)); }
        }

        public event _ISocketProxyEvents_RecByteEventEventHandler RecByteEvent
        {
            add { AdviseSink(helper => helper.m_RecByteEventDelegate = value); }
            remove { UnadviseSink(helper => helper.m_RecByteEventDelegate != null && helper.m_RecByteEventDelegate.Equals(value)); }
        }

        public event _ISocketProxyEvents_ConnCloseEventEventHandler ConnCloseEvent
        {
            add { AdviseSink(helper => helper.m_ConnCloseEventDelegate = value); }
            remove { UnadviseSink(helper => helper.m_ConnCloseEventDelegate != null && helper.m_ConnCloseEventDelegate.Equals(value)); }
        }

        public event _ISocketProxyEvents_HttpReqEventEventHandler HttpReqEvent
        {
            add { AdviseSink(helper => helper.m_HttpReqEventDelegate = value); }
            remove { UnadviseSink(helper => helper.m_HttpReqEventDelegate != null && helper.m_HttpReqEventDelegate.Equals(value)); }
        }

        public event _ISocketProxyEvents_RecErrEventEventHandler RecErrEvent
        {
            add { AdviseSink(helper => helper.m_RecErrEventDelegate = value); }
            remove { UnadviseSink(helper => helper.m_RecErrEventDelegate != null && helper.m_RecErrEventDelegate.Equals(value)); }
        }

        public event _ISocketProxyEvents_HttpPortEventEventHandler HttpPortEvent
        {
            add { AdviseSink(helper => helper.m_HttpPortEventDelegate = value); }
            remove { UnadviseSink(helper => helper.m_HttpPortEventDelegate != null && helper.m_HttpPortEventDelegate.Equals(value)); }
        }

        public event _ISocketProxyEvents_OpCodeEventEventHandler OpCodeEvent
        {
            add { AdviseSink(helper => helper.m_OpCodeEventDelegate = value); }
            remove { UnadviseSink(helper => helper.m_OpCodeEventDelegate != null && helper.m_OpCodeEventDelegate.Equals(value)); }
        }

        public void Dispose()
        {
            ReleaseEventSinks();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Under the lock that add and remove take: unadvises every sink still listed and releases
        /// the connection point, if one is held.
        /// </summary>
        private void ReleaseEventSinks()
        {
            lock (this)
            {
                // Also reached when nothing was added or all sinks were removed, so a second
                // Dispose does nothing.
                if (m_ConnectionPoint == null)
                {
                    return;
                }
                foreach (_ISocketProxyEvents_SinkHelper helper in m_aEventSinkHelpers)
                {
                    m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                }
                Marshal.ReleaseComObject(m_ConnectionPoint);
                m_ConnectionPoint = null;
                m_aEventSinkHelpers = null;
            }
        }
    }
}
