using System;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using TorsaVia.Stubs;

namespace TorsaVia.Tests
{
    /// <summary>
    /// The runtime's part, as for a COM object's event: it finds the event provider through
    /// [ComEventInterface] on the _Event interface and creates it on the component.
    /// </summary>
    internal static class Runtime
    {
        internal const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        /// <summary>
        /// A stand-in component with the connection point of the _Event interface's source.
        /// </summary>
        internal static NativeComponent Component<TEvent>()
        {
            return new NativeComponent(Attribute(typeof(TEvent)).SourceInterface);
        }

        internal static TEvent Provider<TEvent>(NativeComponent component)
        {
            return (TEvent)Provider(typeof(TEvent), component.Instance);
        }

        internal static object Provider(Type eventInterface, object component)
        {
            try
            {
                return Activator.CreateInstance(Attribute(eventInterface).EventProvider, component);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        private static ComEventInterfaceAttribute Attribute(Type eventInterface)
        {
            return (ComEventInterfaceAttribute)System.Attribute.GetCustomAttribute(eventInterface, typeof(ComEventInterfaceAttribute));
        }
    }
}
