/*
 * Declares the socket server's events: the outgoing interface, one delegate per method with
 * matching parameters, and an add_/remove_ interface whose attribute leads the runtime to the
 * provider. The example program uses all three. It adds delegates through the add_ methods, and
 * the component raises the interface methods on its advised sinks. A change to any method's
 * parameters must be mirrored in its delegate.
 */
using System.Runtime.InteropServices;

namespace TorsaVia
{
    /// <summary>
    /// Outgoing interface of the socket server. The component calls these methods on every sink
    /// advised on the connection point that it finds by this GUID.
    /// </summary>
    [Guid("DE41E380-DD0E-47EB-BB80-4364B7CDA7CF")]
    public interface _ISocketServerEvents
    {
        /// <summary>
        /// The connection object is passed on to the handler, and the example's handler compares
        /// what it receives with the object it raised.
        /// </summary>
        void NewConnEvent(WebSocketConnect connection);
        void RecMsgEvent(uint connectionId, uint messageType, string name, string message);
        void RecTextEvent(uint connectionId, string text);
        void RecByteEvent(uint connectionId, object data, uint length, bool isFinal);
        /// <summary>
        /// response is ref on the raising side and out in the delegate, so the handler cannot see
        /// the caller's value and must assign the reply. In the example, a POST with body "ping"
        /// replaces "(no response)" with "HTTP/1.1 200 OK: PING".
        /// </summary>
        void HttpReqEvent(string method, string path, string body, ref string response);
        void HttpPortEvent(ushort port);
        void OpCodeEvent(uint connectionId, ushort opCode);
        void RecErrEvent(uint connectionId, uint errorCode, string message);
        void CloseEvent(uint connectionId, string reason);
    }

    /// <summary>
    /// Each delegate mirrors the interface method of the same name, except that HttpReqEvent's ref
    /// response becomes out.
    /// </summary>
    public delegate void _ISocketServerEvents_NewConnEventEventHandler(WebSocketConnect connection);
    public delegate void _ISocketServerEvents_RecMsgEventEventHandler(uint connectionId, uint messageType, string name, string message);
    public delegate void _ISocketServerEvents_RecTextEventEventHandler(uint connectionId, string text);
    public delegate void _ISocketServerEvents_RecByteEventEventHandler(uint connectionId, object data, uint length, bool isFinal);
    public delegate void _ISocketServerEvents_HttpReqEventEventHandler(string method, string path, string body, out string response);
    public delegate void _ISocketServerEvents_HttpPortEventEventHandler(ushort port);
    public delegate void _ISocketServerEvents_OpCodeEventEventHandler(uint connectionId, ushort opCode);
    public delegate void _ISocketServerEvents_RecErrEventEventHandler(uint connectionId, uint errorCode, string message);
    public delegate void _ISocketServerEvents_CloseEventEventHandler(uint connectionId, string reason);

    /// <summary>
    /// What _ISocketServerEvents_EventProvider implements; the runtime reaches that provider
    /// through the attribute.
    /// </summary>
    [ComEventInterface(typeof(_ISocketServerEvents), typeof(_ISocketServerEvents_EventProvider))]
    public interface _ISocketServerEvents_Event
    {
        /// <summary>
        /// These are plain add_/remove_ methods, so handlers are attached by calling them directly.
        /// The example removes each handler with the same delegate instance it added.
        /// </summary>
        void add_NewConnEvent(_ISocketServerEvents_NewConnEventEventHandler handler);
        void remove_NewConnEvent(_ISocketServerEvents_NewConnEventEventHandler handler);
        void add_RecMsgEvent(_ISocketServerEvents_RecMsgEventEventHandler handler);
        void remove_RecMsgEvent(_ISocketServerEvents_RecMsgEventEventHandler handler);
        void add_RecTextEvent(_ISocketServerEvents_RecTextEventEventHandler handler);
        void remove_RecTextEvent(_ISocketServerEvents_RecTextEventEventHandler handler);
        void add_RecByteEvent(_ISocketServerEvents_RecByteEventEventHandler handler);
        void remove_RecByteEvent(_ISocketServerEvents_RecByteEventEventHandler handler);
        void add_HttpReqEvent(_ISocketServerEvents_HttpReqEventEventHandler handler);
        void remove_HttpReqEvent(_ISocketServerEvents_HttpReqEventEventHandler handler);
        void add_HttpPortEvent(_ISocketServerEvents_HttpPortEventEventHandler handler);
        void remove_HttpPortEvent(_ISocketServerEvents_HttpPortEventEventHandler handler);
        void add_OpCodeEvent(_ISocketServerEvents_OpCodeEventEventHandler handler);
        void remove_OpCodeEvent(_ISocketServerEvents_OpCodeEventEventHandler handler);
        void add_RecErrEvent(_ISocketServerEvents_RecErrEventEventHandler handler);
        void remove_RecErrEvent(_ISocketServerEvents_RecErrEventEventHandler handler);
        void add_CloseEvent(_ISocketServerEvents_CloseEventEventHandler handler);
        void remove_CloseEvent(_ISocketServerEvents_CloseEventEventHandler handler);
    }
}
