/*
 * Declares the WebSocket object's events under lower-case names: the outgoing interface, one
 * delegate per method, and an add_/remove_ interface. The ComEventInterface attribute links that
 * interface to the outgoing interface and its provider. Handlers are attached by calling add_ and
 * removed by calling remove_ directly.
 */
using System.Runtime.InteropServices;

namespace TorsaVia
{
    /// <summary>
    /// Outgoing interface of the WebSocket object, found on the component by this GUID.
    /// </summary>
    [Guid("2F742F87-3BB9-4308-8746-4FA182AD2D36")]
    public interface _IWebSocketEvents
    {
        void onopen();
        void onclose(uint num, string msg, bool clean);
        void onmessage(object objData);
        void onerror(string errMessage);
        /// <summary>
        /// bData is ref here and in its delegate as well. In the other event sets, by contrast, a
        /// ref parameter becomes out in the delegate. Here a handler can read the value passed in.
        /// </summary>
        void onbyte(ref byte bData, uint uLen, bool fin);
        void onopcode(ushort uOpCode);
    }

    public delegate void _IWebSocketEvents_onopenEventHandler();
    public delegate void _IWebSocketEvents_oncloseEventHandler(uint num, string msg, bool clean);
    public delegate void _IWebSocketEvents_onmessageEventHandler(object objData);
    public delegate void _IWebSocketEvents_onerrorEventHandler(string errMessage);
    public delegate void _IWebSocketEvents_onbyteEventHandler(ref byte bData, uint uLen, bool fin);
    public delegate void _IWebSocketEvents_onopcodeEventHandler(ushort uOpCode);

    [ComEventInterface(typeof(_IWebSocketEvents), typeof(_IWebSocketEvents_EventProvider))]
    public interface _IWebSocketEvents_Event
    {
        /// <summary>
        /// Each event's add_ and remove_ take the same delegate type.
        /// </summary>
        void add_onopen(_IWebSocketEvents_onopenEventHandler handler);
        void remove_onopen(_IWebSocketEvents_onopenEventHandler handler);
        void add_onclose(_IWebSocketEvents_oncloseEventHandler handler);
        void remove_onclose(_IWebSocketEvents_oncloseEventHandler handler);
        void add_onmessage(_IWebSocketEvents_onmessageEventHandler handler);
        void remove_onmessage(_IWebSocketEvents_onmessageEventHandler handler);
        void add_onerror(_IWebSocketEvents_onerrorEventHandler handler);
        void remove_onerror(_IWebSocketEvents_onerrorEventHandler handler);
        void add_onbyte(_IWebSocketEvents_onbyteEventHandler handler);
        void remove_onbyte(_IWebSocketEvents_onbyteEventHandler handler);
        void add_onopcode(_IWebSocketEvents_onopcodeEventHandler handler);
        void remove_onopcode(_IWebSocketEvents_onopcodeEventHandler handler);
    }
}
