// Stand-in for the native TorsaVia component, a Windows binary that cannot be had here. To the
// runtime it is a COM object with one connection point for each event interface it was made
// for; on its own side it raises events on the sinks advised there, as the native one does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace TorsaVia.Stubs
{
    public sealed class NativeComponent
    {
        private const int CONNECT_E_NOCONNECTION = unchecked((int)0x80040200);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int FindConnectionPointMethod(IntPtr self, ref Guid iid, out IntPtr ppCP);

        private readonly Dictionary<Guid, ConnectionPoint> m_connectionPoints;

        public NativeComponent(params Type[] eventInterfaces)
        {
            m_connectionPoints = eventInterfaces.ToDictionary(type => type.GUID, type => new ConnectionPoint());
            Instance = Marshal.GetObjectForIUnknown(new Container(this).Pointer);
        }

        /// <summary>
        /// The component as the runtime hands it to callers: a runtime-callable wrapper.
        /// </summary>
        public object Instance { get; }

        /// <summary>
        /// Calls one method of the event interface on every sink advised on its connection point.
        /// </summary>
        public void Raise<TEvents>(Action<TEvents> call)
        {
            foreach (IntPtr sink in m_connectionPoints[typeof(TEvents).GUID].Sinks)
            {
                call((TEvents)Marshal.GetObjectForIUnknown(sink));
            }
        }

        public int SinkCount(Type eventInterface)
        {
            return m_connectionPoints[eventInterface.GUID].Sinks.Length;
        }

        /// <summary>
        /// Whether a caller still holds the connection point of the event interface.
        /// </summary>
        public bool IsConnectionPointHeld(Type eventInterface)
        {
            return m_connectionPoints[eventInterface.GUID].IsReferenced;
        }

        private int FindConnectionPoint(IntPtr self, ref Guid iid, out IntPtr ppCP)
        {
            ConnectionPoint connectionPoint;
            if (!m_connectionPoints.TryGetValue(iid, out connectionPoint))
            {
                ppCP = IntPtr.Zero;
                return CONNECT_E_NOCONNECTION;
            }
            Marshal.AddRef(connectionPoint.Pointer);
            ppCP = connectionPoint.Pointer;
            return 0;
        }

        private sealed class Container : UnmanagedComObject
        {
            internal Container(NativeComponent component)
                : base(typeof(IConnectionPointContainer).GUID)
            {
                // EnumConnectionPoints, FindConnectionPoint
                Layout((NotImplementedMethod)NotImplemented, (FindConnectionPointMethod)component.FindConnectionPoint);
            }
        }

        private sealed class ConnectionPoint : UnmanagedComObject
        {
            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int AdviseMethod(IntPtr self, IntPtr pUnkSink, out int pdwCookie);

            [UnmanagedFunctionPointer(CallingConvention.StdCall)]
            private delegate int UnadviseMethod(IntPtr self, int dwCookie);

            private readonly SortedDictionary<int, IntPtr> m_sinks = new SortedDictionary<int, IntPtr>();
            private int m_lastCookie;

            internal ConnectionPoint()
                : base(typeof(IConnectionPoint).GUID)
            {
                // GetConnectionInterface, GetConnectionPointContainer, Advise, Unadvise, EnumConnections
                Layout((NotImplementedMethod)NotImplemented, (NotImplementedMethod)NotImplemented,
                    (AdviseMethod)Advise, (UnadviseMethod)Unadvise, (NotImplementedMethod)NotImplemented);
            }

            /// <summary>
            /// The advised sinks in the order they were advised, copied so that a sink may be
            /// unadvised while an event is raised.
            /// </summary>
            internal IntPtr[] Sinks
            {
                get { lock (m_sinks) return m_sinks.Values.ToArray(); }
            }

            private int Advise(IntPtr self, IntPtr pUnkSink, out int pdwCookie)
            {
                Marshal.AddRef(pUnkSink);
                lock (m_sinks)
                {
                    pdwCookie = ++m_lastCookie;
                    m_sinks.Add(pdwCookie, pUnkSink);
                }
                return 0;
            }

            private int Unadvise(IntPtr self, int dwCookie)
            {
                IntPtr sink;
                lock (m_sinks)
                {
                    if (!m_sinks.TryGetValue(dwCookie, out sink))
                    {
                        return CONNECT_E_NOCONNECTION;
                    }
                    m_sinks.Remove(dwCookie);
                }
                Marshal.Release(sink);
                return 0;
            }
        }
    }
}
