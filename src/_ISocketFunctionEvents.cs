/*
 * Declares the client functions' events in three shapes: the outgoing interface the component
 * calls, one delegate per interface method with the same parameters in the same order, and an
 * interface of add_ and remove_ methods taking those delegates. The ComEventInterface attribute on
 * the last interface names the outgoing interface and the provider type, and it is what the
 * runtime reads to reach the provider. A change to any method's parameters has to be made in its
 * delegate as well.
 */
using System.Runtime.InteropServices;

namespace TorsaVia
{
    /// <summary>
    /// Outgoing interface of the socket client functions, found on the component by this GUID.
    /// </summary>
    [Guid("9580B1B6-7302-4A11-AC52-0F591868D4C8")]
    public interface _ISocketFunctionEvents
    {
        void ConnEvent(bool connected);
        void RecErrEvent(uint errorCode, string message);
        void RecSuccessEvent(uint requestId, ushort status, string message, object data);
        void RecByteEvent(uint requestId, object data, uint length, bool isFinal);
        void PushEvent(string topic, uint pushId, string message, object data);
        void CloseEvent();
        void OpCodeEvent(ushort opCode);
    }

    public delegate void _ISocketFunctionEvents_ConnEventEventHandler(bool connected);
    public delegate void _ISocketFunctionEvents_RecErrEventEventHandler(uint errorCode, string message);
    public delegate void _ISocketFunctionEvents_RecSuccessEventEventHandler(uint requestId, ushort status, string message, object data);
    public delegate void _ISocketFunctionEvents_RecByteEventEventHandler(uint requestId, object data, uint length, bool isFinal);
    public delegate void _ISocketFunctionEvents_PushEventEventHandler(string topic, uint pushId, string message, object data);
    public delegate void _ISocketFunctionEvents_CloseEventEventHandler();
    public delegate void _ISocketFunctionEvents_OpCodeEventEventHandler(ushort opCode);

    /// <summary>
    /// The provider type named here is the one the runtime creates on the component's wrapper, as
    /// the example program does with Activator.CreateInstance.
    /// </summary>
    [ComEventInterface(typeof(_ISocketFunctionEvents), typeof(_ISocketFunctionEvents_EventProvider))]
    public interface _ISocketFunctionEvents_Event
    {
        /// <summary>
        /// Handlers are added and removed by calling these methods directly. The proxy and client
        /// interfaces differ: they declare C# events, which callers use with += and -=.
        /// </summary>
        void add_ConnEvent(_ISocketFunctionEvents_ConnEventEventHandler handler);
        void remove_ConnEvent(_ISocketFunctionEvents_ConnEventEventHandler handler);
        void add_RecErrEvent(_ISocketFunctionEvents_RecErrEventEventHandler handler);
        void remove_RecErrEvent(_ISocketFunctionEvents_RecErrEventEventHandler handler);
        void add_RecSuccessEvent(_ISocketFunctionEvents_RecSuccessEventEventHandler handler);
        void remove_RecSuccessEvent(_ISocketFunctionEvents_RecSuccessEventEventHandler handler);
        void add_RecByteEvent(_ISocketFunctionEvents_RecByteEventEventHandler handler);
        void remove_RecByteEvent(_ISocketFunctionEvents_RecByteEventEventHandler handler);
        void add_PushEvent(_ISocketFunctionEvents_PushEventEventHandler handler);
        void remove_PushEvent(_ISocketFunctionEvents_PushEventEventHandler handler);
        void add_CloseEvent(_ISocketFunctionEvents_CloseEventEventHandler handler);
        void remove_CloseEvent(_ISocketFunctionEvents_CloseEventEventHandler handler);
        void add_OpCodeEvent(_ISocketFunctionEvents_OpCodeEventEventHandler handler);
        void remove_OpCodeEvent(_ISocketFunctionEvents_OpCodeEventEventHandler handler);
    }
}
