using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TorsaVia
{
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
    }
}
