/*
 * Declares the socket proxy's events: the outgoing interface, a delegate for each of its methods,
 * and an interface that exposes each delegate as a C# event. The ComEventInterface attribute ties
 * the event interface to the outgoing interface and its provider. Handlers are attached with +=
 * and detached with -= on the event interface, and parameter names keep the outgoing interface's
 * capitalization.
 */
using System.Runtime.InteropServices;

namespace TorsaVia
{
    /// <summary>
    /// Outgoing interface of the socket proxy, found on the component by this GUID.
    /// </summary>
    [Guid("8C9A1A0B-8E31-4907-AA19-3E8F25E86918")]
    public interface _ISocketProxyEvents
    {
        void NewConnEvent(string Id);
        void RecMsgEvent(string Id, uint OpCode, string data, string Err);
        void RecTextEvent(string Id, string data);
        void RecByteEvent(string Id, object data, uint length, bool final);
        void ConnCloseEvent(string Id, string Err);
        /// <summary>
        /// HttpBody is ref here but out in the matching delegate. A handler therefore cannot read
        /// the incoming body through it and must assign the value that goes back to the caller.
        /// </summary>
        void HttpReqEvent(string Id, string method, string resource, string protocol, ref string HttpBody);
        void RecErrEvent(string Id, uint Line, string Err);
        void HttpPortEvent(ushort InPort);
        void OpCodeEvent(string Id, ushort OpCode);
    }

    public delegate void _ISocketProxyEvents_NewConnEventEventHandler(string Id);
    public delegate void _ISocketProxyEvents_RecMsgEventEventHandler(string Id, uint OpCode, string data, string Err);
    public delegate void _ISocketProxyEvents_RecTextEventEventHandler(string Id, string data);
    public delegate void _ISocketProxyEvents_RecByteEventEventHandler(string Id, object data, uint length, bool final);
    public delegate void _ISocketProxyEvents_ConnCloseEventEventHandler(string Id, string Err);
    public delegate void _ISocketProxyEvents_HttpReqEventEventHandler(string Id, string method, string resource, string protocol, out string HttpBody);
    public delegate void _ISocketProxyEvents_RecErrEventEventHandler(string Id, uint Line, string Err);
    public delegate void _ISocketProxyEvents_HttpPortEventEventHandler(ushort InPort);
    public delegate void _ISocketProxyEvents_OpCodeEventEventHandler(string Id, ushort OpCode);

    [ComEventInterface(typeof(_ISocketProxyEvents), typeof(_ISocketProxyEvents_EventProvider))]
    public interface _ISocketProxyEvents_Event
    {
        /// <summary>
        /// These are declared as events rather than add_/remove_ methods, so the compiler turns +=
        /// and -= into calls to each event's add and remove accessors.
        /// </summary>
        event _ISocketProxyEvents_NewConnEventEventHandler NewConnEvent;
        event _ISocketProxyEvents_RecMsgEventEventHandler RecMsgEvent;
        event _ISocketProxyEvents_RecTextEventEventHandler RecTextEvent;
        event _ISocketProxyEvents_RecByteEventEventHandler RecByteEvent;
        event _ISocketProxyEvents_ConnCloseEventEventHandler ConnCloseEvent;
        event _ISocketProxyEvents_HttpReqEventEventHandler HttpReqEvent;
        event _ISocketProxyEvents_RecErrEventEventHandler RecErrEvent;
        event _ISocketProxyEvents_HttpPortEventEventHandler HttpPortEvent;
        event _ISocketProxyEvents_OpCodeEventEventHandler OpCodeEvent;
    }
}
