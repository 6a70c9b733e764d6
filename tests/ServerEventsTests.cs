/*
 * Drives the _ISocketServerEvents provider against a component offering that source, calling its
 * add_ and remove_ methods directly. The first test raises all nine events and checks that each
 * handler got its arguments. It also checks that the Connection and byte array arrive as the same
 * objects, that the HttpReqEvent out response comes back through ref, and that the connection
 * point is held until the last remove. The second test checks that an early remove does nothing,
 * that a duplicate add gives two sinks and each remove drops one, and that adding after release
 * brings back no old handler.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using TorsaVia.Stubs;
using Xunit;

namespace TorsaVia.Tests
{
    public class ServerEventsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets a fresh component with no
        /// sinks.
        /// </summary>
        private readonly NativeComponent component = Runtime.Component<_ISocketServerEvents_Event>();

        [Fact]
        public void EveryEventReachesItsHandlerAndTheLastRemoveReleasesTheConnectionPoint()
        {
            _ISocketServerEvents_Event events = Runtime.Provider<_ISocketServerEvents_Event>(component);
            List<string> log = new List<string>();
            // Each raise leaves one space-joined line that the assertion compares in raise order.
            void Log(params object[] values) => log.Add(string.Join(" ", values));
            Connection connection = new Connection();
            object data = new byte[] { 1, 2 };
            // Logs True only if the very Connection instance raised here reaches the handler.
            _ISocketServerEvents_NewConnEventEventHandler onNewConn = received => Log("NewConn", received == connection);
            _ISocketServerEvents_RecMsgEventEventHandler onRecMsg = (id, type, name, message) => Log("RecMsg", id, type, name, message);
            _ISocketServerEvents_RecTextEventEventHandler onRecText = (id, text) => Log("RecText", id, text);
            _ISocketServerEvents_RecByteEventEventHandler onRecByte = (id, received, length, isFinal) => Log("RecByte", id, received == data, length, isFinal);
            // The response assigned here must end up in the raiser's ref httpResponse.
            _ISocketServerEvents_HttpReqEventEventHandler onHttpReq = (string method, string path, string body, out string response) =>
            {
                Log("HttpReq", method, path, body);
                response = "200 " + path;
            };
            _ISocketServerEvents_HttpPortEventEventHandler onHttpPort = port => Log("HttpPort", port);
            _ISocketServerEvents_OpCodeEventEventHandler onOpCode = (id, opCode) => Log("OpCode", id, opCode);
            _ISocketServerEvents_RecErrEventEventHandler onRecErr = (id, code, message) => Log("RecErr", id, code, message);
            _ISocketServerEvents_CloseEventEventHandler onClose = (id, reason) => Log("Close", id, reason);
            events.add_NewConnEvent(onNewConn);
            events.add_RecMsgEvent(onRecMsg);
            events.add_RecTextEvent(onRecText);
            events.add_RecByteEvent(onRecByte);
            events.add_HttpReqEvent(onHttpReq);
            events.add_HttpPortEvent(onHttpPort);
            events.add_OpCodeEvent(onOpCode);
            events.add_RecErrEvent(onRecErr);
            events.add_CloseEvent(onClose);

            // The starting text shows, when replaced, that the handler's response came back.
            string httpResponse = "unanswered";
            component.Raise<_ISocketServerEvents>(sink => sink.NewConnEvent(connection));
            component.Raise<_ISocketServerEvents>(sink => sink.RecMsgEvent(1, 2, "name", "message"));
            component.Raise<_ISocketServerEvents>(sink => sink.RecTextEvent(3, "text"));
            component.Raise<_ISocketServerEvents>(sink => sink.RecByteEvent(4, data, 5, true));
            component.Raise<_ISocketServerEvents>(sink => sink.HttpReqEvent("GET", "/path", "body", ref httpResponse));
            component.Raise<_ISocketServerEvents>(sink => sink.HttpPortEvent(8080));
            component.Raise<_ISocketServerEvents>(sink => sink.OpCodeEvent(6, 9));
            component.Raise<_ISocketServerEvents>(sink => sink.RecErrEvent(7, 10, "error"));
            component.Raise<_ISocketServerEvents>(sink => sink.CloseEvent(11, "bye"));
            // Nine lines in raise order show each event reached only its own handler. True marks
            // the Connection and array arriving as the same objects.
            Assert.Equal(new[] { "NewConn True", "RecMsg 1 2 name message", "RecText 3 text", "RecByte 4 True 5 True",
                "HttpReq GET /path body", "HttpPort 8080", "OpCode 6 9", "RecErr 7 10 error", "Close 11 bye" }, log);
            Assert.Equal("200 /path", httpResponse);

            // Eight removes leave the Close sink, so one sink remains and the connection point
            // stays held.
            events.remove_NewConnEvent(onNewConn);
            events.remove_RecMsgEvent(onRecMsg);
            events.remove_RecTextEvent(onRecText);
            events.remove_RecByteEvent(onRecByte);
            events.remove_HttpReqEvent(onHttpReq);
            events.remove_HttpPortEvent(onHttpPort);
            events.remove_OpCodeEvent(onOpCode);
            events.remove_RecErrEvent(onRecErr);
            Assert.Equal(1, component.SinkCount(typeof(_ISocketServerEvents)));
            Assert.True(component.IsConnectionPointHeld(typeof(_ISocketServerEvents)));
            // The last remove must drop the sink count to 0 and release the connection point.
            events.remove_CloseEvent(onClose);
            Assert.Equal(0, component.SinkCount(typeof(_ISocketServerEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_ISocketServerEvents)));
        }

        /// <summary>
        /// Repeated, unknown and early removes; one delegate a sink; a fresh start after release.
        /// </summary>
        [Fact]
        public void RemovesMatchOneSinkOfTheirKindAndAnAddAfterReleaseStartsAfresh()
        {
            _ISocketServerEvents_Event events = Runtime.Provider<_ISocketServerEvents_Event>(component);
            int ports = 0, closes = 0;
            _ISocketServerEvents_HttpPortEventEventHandler onPort = port => ports++;
            _ISocketServerEvents_CloseEventEventHandler onClose = (id, reason) => closes++;
            // A remove before any add must not throw or change anything.
            events.remove_HttpPortEvent(onPort);
            // Adding onPort twice makes two sinks, so the raise below counts 2.
            events.add_HttpPortEvent(onPort);
            events.add_HttpPortEvent(onPort);
            // This remove names a delegate that was never added and must not disturb the HttpPort
            // sinks.
            events.remove_CloseEvent(onClose);
            component.Raise<_ISocketServerEvents>(sink => sink.HttpPortEvent(80));
            Assert.Equal(2, ports);
            // One remove drops one sink: 2 becomes 1, so the next raise brings ports from 2 to 3.
            events.remove_HttpPortEvent(onPort);
            Assert.Equal(1, component.SinkCount(typeof(_ISocketServerEvents)));
            component.Raise<_ISocketServerEvents>(sink => sink.HttpPortEvent(80));
            Assert.Equal(3, ports);
            // The second remove drops the last sink, so the connection point is released.
            events.remove_HttpPortEvent(onPort);
            Assert.Equal(0, component.SinkCount(typeof(_ISocketServerEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_ISocketServerEvents)));

            // The add after release takes the connection point again with only this handler.
            // HttpPortEvent must no longer count, leaving ports at 3.
            events.add_CloseEvent(onClose);
            // With no HttpReqEvent handler, the ref response must come back unchanged.
            string httpResponse = "as passed";
            component.Raise<_ISocketServerEvents>(sink => sink.HttpPortEvent(80));
            component.Raise<_ISocketServerEvents>(sink => sink.HttpReqEvent("GET", "/", "", ref httpResponse));
            component.Raise<_ISocketServerEvents>(sink => sink.CloseEvent(1, "bye"));
            Assert.Equal(3, ports);
            Assert.Equal(1, closes);
            Assert.Equal("as passed", httpResponse);
        }
    }
}
