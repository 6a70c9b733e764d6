/*
 * Builds the server events' provider on the component's runtime-callable wrapper and adds one
 * handler for each of three events through its add_ methods. The component then raises those
 * events on its advised sinks, and the handlers are removed. The HTTP handler's out value comes
 * back to the raising side through the interface method's ref parameter. The sink count and
 * whether the connection point is held are printed after the adds and again after the removes.
 */
using System;
using System.Runtime.InteropServices;
using TorsaVia;
using TorsaVia.Stubs;

/// <summary>
/// Subscribes to the socket server's events on the stand-in component. The program does the
/// runtime's part only: it finds the event provider through [ComEventInterface] and creates it
/// on the component; the library's provider and sink helpers do the rest.
/// </summary>
internal static class Program
{
    private static void Main()
    {
        // The component gets a connection point only for the server events' GUID, so asking it for
        // any other interface's connection point fails with CONNECT_E_NOCONNECTION.
        NativeComponent component = new NativeComponent(typeof(_ISocketServerEvents));
        ComEventInterfaceAttribute attribute = (ComEventInterfaceAttribute)Attribute.GetCustomAttribute(
            typeof(_ISocketServerEvents_Event), typeof(ComEventInterfaceAttribute));
        _ISocketServerEvents_Event events = (_ISocketServerEvents_Event)Activator.CreateInstance(attribute.EventProvider, component.Instance);

        Connection connection = new Connection();
        _ISocketServerEvents_NewConnEventEventHandler onNewConn = received =>
            Console.WriteLine("NewConnEvent: got the connection the component handed over: " + (received == connection));
        _ISocketServerEvents_RecMsgEventEventHandler onRecMsg = (connectionId, messageType, name, message) =>
            Console.WriteLine("RecMsgEvent: connection " + connectionId + ", type " + messageType + ", " + name + ": " + message);
        // The parameter types are written out because C# needs them in a lambda that has an out
        // parameter. The handler must assign response before it returns.
        _ISocketServerEvents_HttpReqEventEventHandler onHttpReq = (string method, string path, string body, out string response) =>
        {
            Console.WriteLine("HttpReqEvent: " + method + " " + path + " with body '" + body + "'");
            response = "HTTP/1.1 200 OK: " + body.ToUpperInvariant();
        };
        events.add_NewConnEvent(onNewConn);
        events.add_RecMsgEvent(onRecMsg);
        events.add_HttpReqEvent(onHttpReq);
        Console.WriteLine("sinks advised on the component: " + component.SinkCount(typeof(_ISocketServerEvents)));

        component.Raise<_ISocketServerEvents>(sink => sink.NewConnEvent(connection));
        component.Raise<_ISocketServerEvents>(sink => sink.RecMsgEvent(7, 1, "chat", "hello"));
        // The ref argument must be assigned before the call, and it keeps this text when no sink
        // is advised. With the handler above, the body "ping" turns it into "HTTP/1.1 200 OK:
        // PING".
        string httpResponse = "(no response)";
        component.Raise<_ISocketServerEvents>(sink => sink.HttpReqEvent("POST", "/echo", "ping", ref httpResponse));
        Console.WriteLine("response handed back to the component: " + httpResponse);

        events.remove_NewConnEvent(onNewConn);
        events.remove_RecMsgEvent(onRecMsg);
        events.remove_HttpReqEvent(onHttpReq);
        Console.WriteLine("sinks advised on the component: " + component.SinkCount(typeof(_ISocketServerEvents)));
        Console.WriteLine("connection point released: " + !component.IsConnectionPointHeld(typeof(_ISocketServerEvents)));
    }
}
