/*
 * Checks the event providers that Runtime.Provider builds from each _Event interface's
 * ComEventInterface attribute. Disposing them must unadvise every sink and release every
 * connection point. An add must fail with CONNECT_E_NOCONNECTION when the component lacks that
 * source, and a provider can't be created on an object that isn't a connection point container.
 * One NativeComponent offering all seven sources lets the first test drive seven providers at
 * once.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using TorsaVia.Stubs;
using Xunit;

namespace TorsaVia.Tests
{
    public class ProviderTests
    {
        [Fact]
        public void DisposeUnadvisesEverySinkAndReleasesTheConnectionPoint()
        {
            // These are all the sources the component offers. The final loop checks each one,
            // including the two whose providers never get a handler.
            Type[] sources = { typeof(_ISocketServerEvents), typeof(_ISocketFunctionEvents), typeof(_IWebSocketClientEvents),
                typeof(_IWebSocketEvents), typeof(_ISocketProxyEvents), typeof(_IFileToolEvents), typeof(_IWebSocketConnectEvents) };
            NativeComponent component = new NativeComponent(sources);
            // Server, function and web socket are driven through add_ methods, while client and
            // proxy use C# event syntax, so both routes reach the provider.
            _ISocketServerEvents_Event server = Runtime.Provider<_ISocketServerEvents_Event>(component);
            server.add_HttpPortEvent(port => { });
            server.add_CloseEvent((id, reason) => { });
            _ISocketFunctionEvents_Event function = Runtime.Provider<_ISocketFunctionEvents_Event>(component);
            function.add_ConnEvent(connected => { });
            function.add_CloseEvent(() => { });
            _IWebSocketClientEvents_Event client = Runtime.Provider<_IWebSocketClientEvents_Event>(component);
            client.ConnEvent += connected => { };
            client.CloseEvent += () => { };
            _IWebSocketEvents_Event webSocket = Runtime.Provider<_IWebSocketEvents_Event>(component);
            webSocket.add_onopen(() => { });
            webSocket.add_onerror(message => { });
            _ISocketProxyEvents_Event proxy = Runtime.Provider<_ISocketProxyEvents_Event>(component);
            proxy.NewConnEvent += id => { };
            proxy.HttpPortEvent += port => { };
            // Two adds on the proxy give two sinks, so each handler is advised as a sink of its
            // own.
            Assert.Equal(2, component.SinkCount(typeof(_ISocketProxyEvents)));

            // The file-tool and connect providers are disposed without any add, so Dispose must
            // also work when nothing was ever advised.
            foreach (object provider in new object[] { server, function, client, webSocket, proxy,
                Runtime.Provider<_IFileToolEvents_Event>(component), Runtime.Provider<_IWebSocketConnectEvents_Event>(component) })
            {
                ((IDisposable)provider).Dispose();
            }
            // After disposal no source may keep a sink or a held connection point, whether or not
            // its provider had handlers.
            foreach (Type source in sources)
            {
                Assert.Equal(0, component.SinkCount(source));
                Assert.False(component.IsConnectionPointHeld(source));
            }
        }

        [Theory]
        [InlineData(typeof(_ISocketServerEvents_Event), "add_CloseEvent")]
        [InlineData(typeof(_ISocketFunctionEvents_Event), "add_CloseEvent")]
        [InlineData(typeof(_IWebSocketClientEvents_Event), "add_CloseEvent")]
        [InlineData(typeof(_IWebSocketEvents_Event), "add_onclose")]
        [InlineData(typeof(_ISocketProxyEvents_Event), "add_ConnCloseEvent")]
        public void AnAddOnAComponentWithoutTheConnectionPointThrowsAndRecordsNothing(Type eventInterface, string add)
        {
            // The component offers only the file-tool source, so none of the tested interfaces'
            // connection points is there.
            object events = Runtime.Provider(eventInterface, new NativeComponent(typeof(_IFileToolEvents)).Instance);
            MethodInfo method = eventInterface.GetMethod(add);
            // The add is tried twice, and both tries must fail with the same code, so a failed add
            // may leave nothing behind.
            for (int attempt = 0; attempt < 2; attempt++)
            {
                // Invoking through reflection wraps whatever the add throws in a
                // TargetInvocationException, and the inner COMException carries the HRESULT.
                Exception thrown = Assert.Throws<TargetInvocationException>(() => method.Invoke(events, new object[] { null }));
                Assert.Equal(Runtime.CONNECT_E_NOCONNECTION, Assert.IsType<COMException>(thrown.InnerException).ErrorCode);
            }
            ((IDisposable)events).Dispose();
        }

        [Theory]
        [InlineData(typeof(_ISocketServerEvents_Event))]
        [InlineData(typeof(_ISocketFunctionEvents_Event))]
        [InlineData(typeof(_IWebSocketClientEvents_Event))]
        [InlineData(typeof(_IWebSocketEvents_Event))]
        [InlineData(typeof(_ISocketProxyEvents_Event))]
        [InlineData(typeof(_IFileToolEvents_Event))]
        [InlineData(typeof(_IWebSocketConnectEvents_Event))]
        public void AProviderOnAnObjectThatIsNoConnectionPointContainerCannotBeCreated(Type eventInterface)
        {
            // A plain object is no connection point container. Runtime.Provider rethrows the
            // constructor's inner exception, so the InvalidCastException arrives unwrapped.
            Assert.Throws<InvalidCastException>(() => Runtime.Provider(eventInterface, new object()));
        }
    }
}
