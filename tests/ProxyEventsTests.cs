/*
 * Drives the _ISocketProxyEvents provider against a component offering that source, using C# event
 * syntax. The first test checks that each raised event reaches its own handler with its arguments
 * and that the out body of HttpReqEvent returns through the raiser's ref parameter. It also checks
 * that the connection point stays held until the last handler is removed. The second test fixes
 * the rules for removes: removing an unadded delegate does nothing, each add is one sink, and a
 * remove takes away only one sink. An add after release starts with none of the old handlers.
 */
using System.Collections.Generic;
using TorsaVia.Stubs;
using Xunit;

namespace TorsaVia.Tests
{
    public class ProxyEventsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with its own component
        /// and no sinks.
        /// </summary>
        private readonly NativeComponent component = Runtime.Component<_ISocketProxyEvents_Event>();

        [Fact]
        public void EveryEventReachesItsHandlerAndTheLastRemoveReleasesTheConnectionPoint()
        {
            _ISocketProxyEvents_Event events = Runtime.Provider<_ISocketProxyEvents_Event>(component);
            List<string> log = new List<string>();
            // Joins the values with spaces, so each raise leaves one line that the final assertion
            // compares in order.
            void Log(params object[] values) => log.Add(string.Join(" ", values));
            object data = new byte[] { 1, 2 };
            _ISocketProxyEvents_NewConnEventEventHandler onNewConn = id => Log("NewConn", id);
            _ISocketProxyEvents_RecMsgEventEventHandler onRecMsg = (id, opCode, message, error) => Log("RecMsg", id, opCode, message, error);
            _ISocketProxyEvents_RecTextEventEventHandler onRecText = (id, text) => Log("RecText", id, text);
            // Logs whether the very same array object arrived, not just equal contents.
            _ISocketProxyEvents_RecByteEventEventHandler onRecByte = (id, received, length, final) => Log("RecByte", id, received == data, length, final);
            _ISocketProxyEvents_ConnCloseEventEventHandler onConnClose = (id, error) => Log("ConnClose", id, error);
            // The body this handler assigns to its out parameter is what the raiser's ref httpBody
            // holds after the raise.
            _ISocketProxyEvents_HttpReqEventEventHandler onHttpReq = (string id, string method, string resource, string protocol, out string body) =>
            {
                Log("HttpReq", id, method, resource, protocol);
                body = "served " + resource;
            };
            _ISocketProxyEvents_RecErrEventEventHandler onRecErr = (id, line, error) => Log("RecErr", id, line, error);
            _ISocketProxyEvents_HttpPortEventEventHandler onHttpPort = port => Log("HttpPort", port);
            _ISocketProxyEvents_OpCodeEventEventHandler onOpCode = (id, opCode) => Log("OpCode", id, opCode);
            events.NewConnEvent += onNewConn;
            events.RecMsgEvent += onRecMsg;
            events.RecTextEvent += onRecText;
            events.RecByteEvent += onRecByte;
            events.ConnCloseEvent += onConnClose;
            events.HttpReqEvent += onHttpReq;
            events.RecErrEvent += onRecErr;
            events.HttpPortEvent += onHttpPort;
            events.OpCodeEvent += onOpCode;

            // The starting text shows, when replaced, that the handler's body came back.
            string httpBody = "unanswered";
            component.Raise<_ISocketProxyEvents>(sink => sink.NewConnEvent("a"));
            component.Raise<_ISocketProxyEvents>(sink => sink.RecMsgEvent("b", 1, "message", "none"));
            component.Raise<_ISocketProxyEvents>(sink => sink.RecTextEvent("c", "text"));
            component.Raise<_ISocketProxyEvents>(sink => sink.RecByteEvent("d", data, 2, true));
            component.Raise<_ISocketProxyEvents>(sink => sink.ConnCloseEvent("e", "closed"));
            component.Raise<_ISocketProxyEvents>(sink => sink.HttpReqEvent("f", "GET", "/index", "HTTP/1.1", ref httpBody));
            component.Raise<_ISocketProxyEvents>(sink => sink.RecErrEvent("g", 3, "error"));
            component.Raise<_ISocketProxyEvents>(sink => sink.HttpPortEvent(8080));
            component.Raise<_ISocketProxyEvents>(sink => sink.OpCodeEvent("h", 9));
            // One line per raise, in raise order, shows each event went only to its own handler.
            // The first True in RecByte means the array reference passed through unchanged.
            Assert.Equal(new[] { "NewConn a", "RecMsg b 1 message none", "RecText c text", "RecByte d True 2 True", "ConnClose e closed",
                "HttpReq f GET /index HTTP/1.1", "RecErr g 3 error", "HttpPort 8080", "OpCode h 9" }, log);
            Assert.Equal("served /index", httpBody);

            // Removing eight of the nine handlers leaves the OpCode sink, so the connection point
            // must still be held.
            events.NewConnEvent -= onNewConn;
            events.RecMsgEvent -= onRecMsg;
            events.RecTextEvent -= onRecText;
            events.RecByteEvent -= onRecByte;
            events.ConnCloseEvent -= onConnClose;
            events.HttpReqEvent -= onHttpReq;
            events.RecErrEvent -= onRecErr;
            events.HttpPortEvent -= onHttpPort;
            Assert.Equal(1, component.SinkCount(typeof(_ISocketProxyEvents)));
            Assert.True(component.IsConnectionPointHeld(typeof(_ISocketProxyEvents)));
            // The ninth remove empties the sinks and must release the connection point.
            events.OpCodeEvent -= onOpCode;
            Assert.Equal(0, component.SinkCount(typeof(_ISocketProxyEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_ISocketProxyEvents)));
        }

        /// <summary>
        /// Repeated, unknown and early removes; one delegate a sink; a fresh start after release.
        /// </summary>
        [Fact]
        public void RemovesMatchOneSinkOfTheirKindAndAnAddAfterReleaseStartsAfresh()
        {
            _ISocketProxyEvents_Event events = Runtime.Provider<_ISocketProxyEvents_Event>(component);
            int ports = 0, connections = 0;
            _ISocketProxyEvents_HttpPortEventEventHandler onPort = port => ports++;
            _ISocketProxyEvents_NewConnEventEventHandler onNewConn = id => connections++;
            // A remove before any add must be a no-op, neither throwing nor creating a sink.
            events.HttpPortEvent -= onPort;
            // The same delegate added twice makes two sinks, so one HttpPortEvent raise counts 2.
            events.HttpPortEvent += onPort;
            events.HttpPortEvent += onPort;
            // NewConn was never added, so this remove must leave the HttpPort sinks alone.
            events.NewConnEvent -= onNewConn;
            component.Raise<_ISocketProxyEvents>(sink => sink.HttpPortEvent(80));
            Assert.Equal(2, ports);
            // Only one of the two matching sinks goes, so SinkCount drops from 2 to 1 and the next
            // raise adds just 1, giving 3.
            events.HttpPortEvent -= onPort;
            Assert.Equal(1, component.SinkCount(typeof(_ISocketProxyEvents)));
            component.Raise<_ISocketProxyEvents>(sink => sink.HttpPortEvent(80));
            Assert.Equal(3, ports);
            // The last HttpPort sink goes, leaving no sinks and no held connection point.
            events.HttpPortEvent -= onPort;
            Assert.Equal(0, component.SinkCount(typeof(_ISocketProxyEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_ISocketProxyEvents)));

            // This add takes the connection point afresh. The old HttpPort handler must not come
            // back, so ports stays 3.
            events.NewConnEvent += onNewConn;
            // HttpReqEvent has no handler now, so the ref value must come back exactly as passed.
            string httpBody = "as passed";
            component.Raise<_ISocketProxyEvents>(sink => sink.HttpPortEvent(80));
            component.Raise<_ISocketProxyEvents>(sink => sink.HttpReqEvent("a", "GET", "/", "HTTP/1.1", ref httpBody));
            component.Raise<_ISocketProxyEvents>(sink => sink.NewConnEvent("a"));
            Assert.Equal(3, ports);
            Assert.Equal(1, connections);
            Assert.Equal("as passed", httpBody);
        }
    }
}
