using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TorsaVia
{
    /// <summary>
    /// Outgoing interface of a connection, found on the component by this GUID. Its sink helper
    /// and provider handle no event, so it declares none.
    /// </summary>
    [Guid("C1B81F10-E02B-4CCB-B17B-467E9EFA6316")]
    public interface _IWebSocketConnectEvents
    {
    }

    [ComEventInterface(typeof(_IWebSocketConnectEvents), typeof(_IWebSocketConnectEvents_EventProvider))]
    public interface _IWebSocketConnectEvents_Event
    {
    }

    /// <summary>
    /// A connection of the socket server, handed over in _ISocketServerEvents.NewConnEvent. No
    /// member of it is called here.
    /// </summary>
    public interface WebSocketConnect : _IWebSocketConnectEvents_Event
    {
    }

    /// <summary>
    /// The helper is hidden in the type library and has no class interface, so COM sees it only as
    /// _IWebSocketConnectEvents.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterface(ClassInterfaceType.None)]
    public sealed class _IWebSocketConnectEvents_SinkHelper : _IWebSocketConnectEvents
    {
        /// <summary>
        /// This is the cookie returned by Advise; it stays 0 until the sink is advised, and the
        /// same value is needed to unadvise it.
        /// </summary>
        public int m_dwCookie;

        internal _IWebSocketConnectEvents_SinkHelper()
        {
            m_dwCookie = 0;
        }
    }

    internal sealed partial class _IWebSocketConnectEvents_EventProvider : _IWebSocketConnectEvents_Event, IDisposable
    {
        private IConnectionPointContainer m_ConnectionPointContainer;
        private ArrayList m_aEventSinkHelpers;
        private IConnectionPoint m_ConnectionPoint;

        public _IWebSocketConnectEvents_EventProvider(object container)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)container;
        }

        private void Init()
        {
            IConnectionPoint connectionPoint = null;
            // This identifies the event source interface requested from the container, and it must
            // match the native type library exactly.
            Guid eventsGuid = new Guid(new byte[] { 16, 31, 184, 193, 43, 224, 203, 76, 177, 123, 70, 126, 158, 250, 99, 22 });
            m_ConnectionPointContainer.FindConnectionPoint(ref eventsGuid, out connectionPoint);
            m_ConnectionPoint = connectionPoint;
            m_aEventSinkHelpers = new ArrayList();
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
                if (m_ConnectionPoint == null)
                {
                    return;
                }
                foreach (_IWebSocketConnectEvents_SinkHelper helper in m_aEventSinkHelpers)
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
