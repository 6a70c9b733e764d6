/*
 * Declares the WebSocket client's events: the outgoing interface, a delegate per method with the
 * same parameters, and an event interface whose ComEventInterface attribute names the outgoing
 * interface and its provider. Handlers attach with += and detach with -= on the events. The client
 * tests raise every method once and check each handler's arguments.
 */
using System.Runtime.InteropServices;

namespace TorsaVia
{
    /// <summary>
    /// Outgoing interface of the WebSocket client, found on the component by this GUID.
    /// </summary>
    [Guid("568BB706-A728-490C-BA69-81192D04030B")]
    public interface _IWebSocketClientEvents
    {
        void ConnEvent(bool connected);
        /// <summary>
        /// msg is object, so a payload arrives typed as whatever the raising side passed. The tests
        /// send a byte array and check that the handler gets that same instance.
        /// </summary>
        void RecMsgEvent(uint bytesLength, object msg);
        void PushMsgEvent(string source, uint bytesLength, object msg);
        void RecByteEvent(object data, uint len, bool isFinal);
        void RecTextEvent(uint len, string text);
        void OpCodeEvent(ushort opcode);
        void ErrEvent(uint err, bool flag, string errMsg);
        void CloseEvent();
    }

    public delegate void _IWebSocketClientEvents_ConnEventEventHandler(bool connected);
    public delegate void _IWebSocketClientEvents_RecMsgEventEventHandler(uint bytesLength, object msg);
    public delegate void _IWebSocketClientEvents_PushMsgEventEventHandler(string source, uint bytesLength, object msg);
    public delegate void _IWebSocketClientEvents_RecByteEventEventHandler(object data, uint len, bool isFinal);
    public delegate void _IWebSocketClientEvents_RecTextEventEventHandler(uint len, string text);
    public delegate void _IWebSocketClientEvents_OpCodeEventEventHandler(ushort opcode);
    public delegate void _IWebSocketClientEvents_ErrEventEventHandler(uint err, bool flag, string errMsg);
    public delegate void _IWebSocketClientEvents_CloseEventEventHandler();

    [ComEventInterface(typeof(_IWebSocketClientEvents), typeof(_IWebSocketClientEvents_EventProvider))]
    public interface _IWebSocketClientEvents_Event
    {
        /// <summary>
        /// These are C# events, so += and -= compile to each event's add and remove accessors.
        /// </summary>
        event _IWebSocketClientEvents_ConnEventEventHandler ConnEvent;
        event _IWebSocketClientEvents_RecMsgEventEventHandler RecMsgEvent;
        event _IWebSocketClientEvents_PushMsgEventEventHandler PushMsgEvent;
        event _IWebSocketClientEvents_RecByteEventEventHandler RecByteEvent;
        event _IWebSocketClientEvents_RecTextEventEventHandler RecTextEvent;
        event _IWebSocketClientEvents_OpCodeEventEventHandler OpCodeEvent;
        event _IWebSocketClientEvents_ErrEventEventHandler ErrEvent;
        event _IWebSocketClientEvents_CloseEventEventHandler CloseEvent;
    }
}
