// Stand-in for the native TorsaVia component, a Windows binary that cannot be had here: a COM
// object laid out in unmanaged memory, its vtable slots pointing at managed delegates, so that
// the runtime wraps it in a real runtime-callable wrapper as it wraps the native one.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace TorsaVia.Stubs
{
    internal abstract class UnmanagedComObject
    {
        private const int E_NOTIMPL = unchecked((int)0x80004001);
        private const int E_NOINTERFACE = unchecked((int)0x80004002);
        private static readonly Guid IID_IUnknown = new Guid("00000000-0000-0000-C000-000000000046");

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int QueryInterfaceMethod(IntPtr self, ref Guid iid, out IntPtr ppv);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate int RefCountMethod(IntPtr self);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        protected delegate int NotImplementedMethod(IntPtr self);

        private readonly Guid m_iid;

        // The vtable's delegates stay referenced for as long as the object lives.
        private readonly List<Delegate> m_slots;

        // While a caller holds a reference, the handle keeps the object, and so its vtable's
        // delegates, from being collected.
        private int m_refCount;
        private GCHandle m_root;

        internal IntPtr Pointer { get; private set; }

        protected UnmanagedComObject(Guid iid)
        {
            m_iid = iid;
            m_slots = new List<Delegate> { (QueryInterfaceMethod)QueryInterface, (RefCountMethod)AddRef, (RefCountMethod)Release };
        }

        /// <summary>
        /// Lays out the object: IUnknown's three slots, then the interface's own, in vtable order.
        /// </summary>
        protected void Layout(params Delegate[] methods)
        {
            m_slots.AddRange(methods);
            IntPtr vtable = Marshal.AllocHGlobal(IntPtr.Size * m_slots.Count);
            for (int i = 0; i < m_slots.Count; i++)
            {
                Marshal.WriteIntPtr(vtable, i * IntPtr.Size, Marshal.GetFunctionPointerForDelegate(m_slots[i]));
            }
            Pointer = Marshal.AllocHGlobal(IntPtr.Size);
            Marshal.WriteIntPtr(Pointer, vtable);
        }

        internal bool IsReferenced
        {
            get { return m_refCount > 0; }
        }

        protected static int NotImplemented(IntPtr self)
        {
            return E_NOTIMPL;
        }

        private int QueryInterface(IntPtr self, ref Guid iid, out IntPtr ppv)
        {
            if (iid != IID_IUnknown && iid != m_iid)
            {
                ppv = IntPtr.Zero;
                return E_NOINTERFACE;
            }
            AddRef(self);
            ppv = self;
            return 0;
        }

        private int AddRef(IntPtr self)
        {
            lock (this)
            {
                if (m_refCount++ == 0)
                {
                    m_root = GCHandle.Alloc(this);
                }
                return m_refCount;
            }
        }

        private int Release(IntPtr self)
        {
            lock (this)
            {
                if (--m_refCount == 0)
                {
                    m_root.Free();
                }
                return m_refCount;
            }
        }
    }
}
