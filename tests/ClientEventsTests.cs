/*
 * Tests the client event interface against a component with one connection point for the client
 * events. The first test adds a handler for every event, raises each method once and checks the
 * log. It then checks that one sink goes away per remove and that the connection point is released
 * only on the last remove. The second test covers early, repeated and unmatched removes and an add
 * after release. xUnit makes a new class instance, and so a new component, for each test.
 */
using System.Collections.Generic;
using TorsaVia.Stubs;
using Xunit;

namespace TorsaVia.Tests
{
    public class ClientEventsTests
    {
        private readonly NativeComponent component = Runtime.Component<_IWebSocketClientEvents_Event>();

        [Fact]
        public void EveryEventReachesItsHandlerAndTheLastRemoveReleasesTheConnectionPoint()
        {
            _IWebSocketClientEvents_Event events = Runtime.Provider<_IWebSocketClientEvents_Event>(component);
            List<string> log = new List<string>();
            // Joins the values with spaces, and bools print as True or False, so ConnEvent(true)
            // logs "Conn True".
            void Log(params object[] values) => log.Add(string.Join(" ", values));
            // Typed as object, so == compares references, and each True in the log means the
            // handler got this very array.
            object data = new byte[] { 1, 2 };
            _IWebSocketClientEvents_ConnEventEventHandler onConn = connected => Log("Conn", connected);
            _IWebSocketClientEvents_RecMsgEventEventHandler onRecMsg = (length, message) => Log("RecMsg", length, message == data);
            _IWebSocketClientEvents_PushMsgEventEventHandler onPushMsg = (source, length, message) => Log("PushMsg", source, length, message == data);
            _IWebSocketClientEvents_RecByteEventEventHandler onRecByte = (received, length, isFinal) => Log("RecByte", received == data, length, isFinal);
            _IWebSocketClientEvents_RecTextEventEventHandler onRecText = (length, text) => Log("RecText", length, text);
            _IWebSocketClientEvents_OpCodeEventEventHandler onOpCode = opCode => Log("OpCode", opCode);
            _IWebSocketClientEvents_ErrEventEventHandler onErr = (code, flag, message) => Log("Err", code, flag, message);
            _IWebSocketClientEvents_CloseEventEventHandler onClose = () => Log("Close");
            events.ConnEvent += onConn;
            events.RecMsgEvent += onRecMsg;
            events.PushMsgEvent += onPushMsg;
            events.RecByteEvent += onRecByte;
            events.RecTextEvent += onRecText;
            events.OpCodeEvent += onOpCode;
            events.ErrEvent += onErr;
            events.CloseEvent += onClose;

            component.Raise<_IWebSocketClientEvents>(sink => sink.ConnEvent(true));
            component.Raise<_IWebSocketClientEvents>(sink => sink.RecMsgEvent(1, data));
            component.Raise<_IWebSocketClientEvents>(sink => sink.PushMsgEvent("source", 2, data));
            component.Raise<_IWebSocketClientEvents>(sink => sink.RecByteEvent(data, 3, true));
            component.Raise<_IWebSocketClientEvents>(sink => sink.RecTextEvent(4, "text"));
            component.Raise<_IWebSocketClientEvents>(sink => sink.OpCodeEvent(9));
            component.Raise<_IWebSocketClientEvents>(sink => sink.ErrEvent(5, true, "error"));
            component.Raise<_IWebSocketClientEvents>(sink => sink.CloseEvent());
            // Raise calls the sinks in place, so the log runs in raise order. For example,
            // RecByteEvent(data, 3, true) logs "RecByte True 3 True".
            Assert.Equal(new[] { "Conn True", "RecMsg 1 True", "PushMsg source 2 True", "RecByte True 3 True",
                "RecText 4 text", "OpCode 9", "Err 5 True error", "Close" }, log);

            events.ConnEvent -= onConn;
            events.RecMsgEvent -= onRecMsg;
            events.PushMsgEvent -= onPushMsg;
            events.RecByteEvent -= onRecByte;
            events.RecTextEvent -= onRecText;
            events.OpCodeEvent -= onOpCode;
            events.ErrEvent -= onErr;
            // Each added delegate has its own sink, so eight adds less seven removes leave one
            // sink. That sink keeps the connection point held.
            Assert.Equal(1, component.SinkCount(typeof(_IWebSocketClientEvents)));
            Assert.True(component.IsConnectionPointHeld(typeof(_IWebSocketClientEvents)));
            events.CloseEvent -= onClose;
            // The last remove unadvises the last sink, and the connection point's reference count
            // drops to zero.
            Assert.Equal(0, component.SinkCount(typeof(_IWebSocketClientEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_IWebSocketClientEvents)));
        }

        /// <summary>
        /// Repeated, unknown and early removes; one delegate a sink; a fresh start after release.
        /// </summary>
        [Fact]
        public void RemovesMatchOneSinkOfTheirKindAndAnAddAfterReleaseStartsAfresh()
        {
            _IWebSocketClientEvents_Event events = Runtime.Provider<_IWebSocketClientEvents_Event>(component);
            int opCodes = 0, closes = 0;
            _IWebSocketClientEvents_OpCodeEventEventHandler onOpCode = opCode => opCodes++;
            _IWebSocketClientEvents_CloseEventEventHandler onClose = () => closes++;
            // Removing a delegate that was never added leaves nothing to unadvise and must not
            // throw.
            events.OpCodeEvent -= onOpCode;
            events.OpCodeEvent += onOpCode;
            // The same delegate added twice gets two sinks, so one OpCodeEvent runs it twice and
            // opCodes goes from 0 to 2.
            events.OpCodeEvent += onOpCode;
            events.CloseEvent -= onClose;
            component.Raise<_IWebSocketClientEvents>(sink => sink.OpCodeEvent(1));
            Assert.Equal(2, opCodes);
            // A remove takes away only one of the two sinks. One sink remains, and the next raise
            // brings opCodes to 3.
            events.OpCodeEvent -= onOpCode;
            Assert.Equal(1, component.SinkCount(typeof(_IWebSocketClientEvents)));
            component.Raise<_IWebSocketClientEvents>(sink => sink.OpCodeEvent(1));
            Assert.Equal(3, opCodes);
            events.OpCodeEvent -= onOpCode;
            Assert.Equal(0, component.SinkCount(typeof(_IWebSocketClientEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_IWebSocketClientEvents)));

            // After the release, this add starts over. Raise also calls OpCodeEvent on the close
            // handler's sink, and opCodes staying at 3 shows that the sink ignores it.
            events.CloseEvent += onClose;
            component.Raise<_IWebSocketClientEvents>(sink => sink.OpCodeEvent(1));
            component.Raise<_IWebSocketClientEvents>(sink => sink.CloseEvent());
            Assert.Equal(3, opCodes);
            Assert.Equal(1, closes);
        }
    }
}
