/*
 * Tests the client functions' event interface, whose handlers are attached with add_ calls and
 * detached with remove_ calls, against a component with one connection point for those events. One
 * test raises every method once, then checks each handler's arguments and the release on the last
 * remove. The other test covers early, repeated and unmatched removes and an add after release.
 * Each test runs on its own class instance and so has its own component.
 */
using System.Collections.Generic;
using TorsaVia.Stubs;
using Xunit;

namespace TorsaVia.Tests
{
    public class FunctionEventsTests
    {
        private readonly NativeComponent component = Runtime.Component<_ISocketFunctionEvents_Event>();

        [Fact]
        public void EveryEventReachesItsHandlerAndTheLastRemoveReleasesTheConnectionPoint()
        {
            _ISocketFunctionEvents_Event events = Runtime.Provider<_ISocketFunctionEvents_Event>(component);
            List<string> log = new List<string>();
            // Bools print as True or False and a ushort prints as its number. So
            // RecSuccessEvent(2, 200, "ok", data) logs "RecSuccess 2 200 ok True".
            void Log(params object[] values) => log.Add(string.Join(" ", values));
            // As an object, data makes == test reference identity, so True in the log means the
            // same array reached the handler.
            object data = new byte[] { 1, 2 };
            _ISocketFunctionEvents_ConnEventEventHandler onConn = connected => Log("Conn", connected);
            _ISocketFunctionEvents_RecErrEventEventHandler onRecErr = (code, message) => Log("RecErr", code, message);
            _ISocketFunctionEvents_RecSuccessEventEventHandler onRecSuccess = (id, status, message, received) => Log("RecSuccess", id, status, message, received == data);
            _ISocketFunctionEvents_RecByteEventEventHandler onRecByte = (id, received, length, isFinal) => Log("RecByte", id, received == data, length, isFinal);
            _ISocketFunctionEvents_PushEventEventHandler onPush = (topic, id, message, received) => Log("Push", topic, id, message, received == data);
            _ISocketFunctionEvents_CloseEventEventHandler onClose = () => Log("Close");
            _ISocketFunctionEvents_OpCodeEventEventHandler onOpCode = opCode => Log("OpCode", opCode);
            events.add_ConnEvent(onConn);
            events.add_RecErrEvent(onRecErr);
            events.add_RecSuccessEvent(onRecSuccess);
            events.add_RecByteEvent(onRecByte);
            events.add_PushEvent(onPush);
            events.add_CloseEvent(onClose);
            events.add_OpCodeEvent(onOpCode);

            component.Raise<_ISocketFunctionEvents>(sink => sink.ConnEvent(true));
            component.Raise<_ISocketFunctionEvents>(sink => sink.RecErrEvent(1, "error"));
            component.Raise<_ISocketFunctionEvents>(sink => sink.RecSuccessEvent(2, 200, "ok", data));
            component.Raise<_ISocketFunctionEvents>(sink => sink.RecByteEvent(3, data, 4, false));
            component.Raise<_ISocketFunctionEvents>(sink => sink.PushEvent("topic", 5, "pushed", data));
            component.Raise<_ISocketFunctionEvents>(sink => sink.CloseEvent());
            component.Raise<_ISocketFunctionEvents>(sink => sink.OpCodeEvent(9));
            // The log order is the raise order. For example, RecByteEvent(3, data, 4, false) gives
            // "RecByte 3 True 4 False".
            Assert.Equal(new[] { "Conn True", "RecErr 1 error", "RecSuccess 2 200 ok True", "RecByte 3 True 4 False",
                "Push topic 5 pushed True", "Close", "OpCode 9" }, log);

            events.remove_ConnEvent(onConn);
            events.remove_RecErrEvent(onRecErr);
            events.remove_RecSuccessEvent(onRecSuccess);
            events.remove_RecByteEvent(onRecByte);
            events.remove_PushEvent(onPush);
            events.remove_CloseEvent(onClose);
            // Seven adds made seven sinks, and six removes leave one, which still holds the
            // connection point.
            Assert.Equal(1, component.SinkCount(typeof(_ISocketFunctionEvents)));
            Assert.True(component.IsConnectionPointHeld(typeof(_ISocketFunctionEvents)));
            events.remove_OpCodeEvent(onOpCode);
            // The seventh remove unadvises the last sink, so the count is 0 and the connection
            // point's references are gone.
            Assert.Equal(0, component.SinkCount(typeof(_ISocketFunctionEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_ISocketFunctionEvents)));
        }

        /// <summary>
        /// Repeated, unknown and early removes; one delegate a sink; a fresh start after release.
        /// </summary>
        [Fact]
        public void RemovesMatchOneSinkOfTheirKindAndAnAddAfterReleaseStartsAfresh()
        {
            _ISocketFunctionEvents_Event events = Runtime.Provider<_ISocketFunctionEvents_Event>(component);
            int opCodes = 0, closes = 0;
            _ISocketFunctionEvents_OpCodeEventEventHandler onOpCode = opCode => opCodes++;
            _ISocketFunctionEvents_CloseEventEventHandler onClose = () => closes++;
            // A remove before any add has nothing to match and must not throw or change the
            // counts.
            events.remove_OpCodeEvent(onOpCode);
            events.add_OpCodeEvent(onOpCode);
            // Two adds of one delegate give two sinks, so the raise below runs it twice and
            // opCodes is 2.
            events.add_OpCodeEvent(onOpCode);
            events.remove_CloseEvent(onClose);
            component.Raise<_ISocketFunctionEvents>(sink => sink.OpCodeEvent(1));
            Assert.Equal(2, opCodes);
            // Each call removes only one matching sink. One sink remains, and the next raise takes
            // opCodes from 2 to 3.
            events.remove_OpCodeEvent(onOpCode);
            Assert.Equal(1, component.SinkCount(typeof(_ISocketFunctionEvents)));
            component.Raise<_ISocketFunctionEvents>(sink => sink.OpCodeEvent(1));
            Assert.Equal(3, opCodes);
            // The second remove takes the last sink, and with no sinks left the connection point
            // is no longer held.
            events.remove_OpCodeEvent(onOpCode);
            Assert.Equal(0, component.SinkCount(typeof(_ISocketFunctionEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_ISocketFunctionEvents)));

            // This is a fresh add after the release. The OpCodeEvent raise reaches only the close
            // handler's sink, which ignores it, so opCodes stays at 3 while closes becomes 1.
            events.add_CloseEvent(onClose);
            component.Raise<_ISocketFunctionEvents>(sink => sink.OpCodeEvent(1));
            component.Raise<_ISocketFunctionEvents>(sink => sink.CloseEvent());
            Assert.Equal(3, opCodes);
            Assert.Equal(1, closes);
        }
    }
}
