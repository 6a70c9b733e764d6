/*
 * Drives the _IWebSocketEvents provider against a component offering that source, through its add_
 * and remove_ methods. The first test raises all six events, including onbyte, whose ref byte is
 * read by the handler and overwritten back into the raiser's variable. It then checks that the
 * connection point stays held until the last handler goes. The second test checks the rules for
 * early, duplicate and unknown removes, and that an add after release starts with no old handlers.
 */
using System.Collections.Generic;
using TorsaVia.Stubs;
using Xunit;

namespace TorsaVia.Tests
{
    public class WebSocketEventsTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the component starts with no sinks.
        /// </summary>
        private readonly NativeComponent component = Runtime.Component<_IWebSocketEvents_Event>();

        [Fact]
        public void EveryEventReachesItsHandlerAndTheLastRemoveReleasesTheConnectionPoint()
        {
            _IWebSocketEvents_Event events = Runtime.Provider<_IWebSocketEvents_Event>(component);
            List<string> log = new List<string>();
            void Log(params object[] values) => log.Add(string.Join(" ", values));
            object data = new byte[] { 1, 2 };
            _IWebSocketEvents_onopenEventHandler onOpen = () => Log("open");
            _IWebSocketEvents_oncloseEventHandler onClose = (code, message, clean) => Log("close", code, message, clean);
            _IWebSocketEvents_onmessageEventHandler onMessage = received => Log("message", received == data);
            _IWebSocketEvents_onerrorEventHandler onError = message => Log("error", message);
            // The handler logs the byte it receives and writes 0x42 through the ref, which must
            // reach the raiser's buffer.
            _IWebSocketEvents_onbyteEventHandler onByte = (ref byte first, uint length, bool fin) =>
            {
                Log("byte", first, length, fin);
                first = 0x42;
            };
            _IWebSocketEvents_onopcodeEventHandler onOpCode = opCode => Log("opcode", opCode);
            events.add_onopen(onOpen);
            events.add_onclose(onClose);
            events.add_onmessage(onMessage);
            events.add_onerror(onError);
            events.add_onbyte(onByte);
            events.add_onopcode(onOpCode);

            // 0x41 is logged as 65 by the handler, and afterwards buffer must hold 0x42.
            byte buffer = 0x41;
            component.Raise<_IWebSocketEvents>(sink => sink.onopen());
            component.Raise<_IWebSocketEvents>(sink => sink.onclose(1000, "normal", true));
            component.Raise<_IWebSocketEvents>(sink => sink.onmessage(data));
            component.Raise<_IWebSocketEvents>(sink => sink.onerror("failed"));
            component.Raise<_IWebSocketEvents>(sink => sink.onbyte(ref buffer, 1, false));
            component.Raise<_IWebSocketEvents>(sink => sink.onopcode(9));
            // One line per raise, in order. True in message means the same array object arrived.
            Assert.Equal(new[] { "open", "close 1000 normal True", "message True", "error failed", "byte 65 1 False", "opcode 9" }, log);
            Assert.Equal(0x42, buffer);

            // Five removes leave the onopcode sink, so the connection point is still held.
            events.remove_onopen(onOpen);
            events.remove_onclose(onClose);
            events.remove_onmessage(onMessage);
            events.remove_onerror(onError);
            events.remove_onbyte(onByte);
            Assert.Equal(1, component.SinkCount(typeof(_IWebSocketEvents)));
            Assert.True(component.IsConnectionPointHeld(typeof(_IWebSocketEvents)));
            // Removing the last handler must release the connection point.
            events.remove_onopcode(onOpCode);
            Assert.Equal(0, component.SinkCount(typeof(_IWebSocketEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_IWebSocketEvents)));
        }

        /// <summary>
        /// Repeated, unknown and early removes; one delegate a sink; a fresh start after release.
        /// </summary>
        [Fact]
        public void RemovesMatchOneSinkOfTheirKindAndAnAddAfterReleaseStartsAfresh()
        {
            _IWebSocketEvents_Event events = Runtime.Provider<_IWebSocketEvents_Event>(component);
            int opens = 0, errors = 0;
            _IWebSocketEvents_onopenEventHandler onOpen = () => opens++;
            _IWebSocketEvents_onerrorEventHandler onError = message => errors++;
            // A remove before any add must be a no-op.
            events.remove_onopen(onOpen);
            events.add_onopen(onOpen);
            // The second add of the same delegate is a second sink, so one onopen raise counts 2.
            events.add_onopen(onOpen);
            events.remove_onerror(onError);
            component.Raise<_IWebSocketEvents>(sink => sink.onopen());
            Assert.Equal(2, opens);
            // One remove drops only one sink, so the next raise brings opens from 2 to 3.
            events.remove_onopen(onOpen);
            Assert.Equal(1, component.SinkCount(typeof(_IWebSocketEvents)));
            component.Raise<_IWebSocketEvents>(sink => sink.onopen());
            Assert.Equal(3, opens);
            events.remove_onopen(onOpen);
            Assert.Equal(0, component.SinkCount(typeof(_IWebSocketEvents)));
            Assert.False(component.IsConnectionPointHeld(typeof(_IWebSocketEvents)));

            // Adding after release starts afresh: onopen no longer counts, and onerror counts
            // once.
            events.add_onerror(onError);
            component.Raise<_IWebSocketEvents>(sink => sink.onopen());
            component.Raise<_IWebSocketEvents>(sink => sink.onerror("failed"));
            Assert.Equal(3, opens);
            Assert.Equal(1, errors);
        }
    }
}
