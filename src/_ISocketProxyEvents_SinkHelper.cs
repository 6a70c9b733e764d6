/*
 * Forwards callbacks of the socket proxy events interface to delegate fields: each interface
 * method calls its matching m_...Delegate with the same arguments, and does nothing when that
 * field is null. An instance starts with every delegate null and a cookie of 0. The code that
 * creates it sets the delegates it needs and stores in m_dwCookie the number it got when
 * registering the instance, so the same registration can be undone later.
 */
namespace TorsaVia
{
    using System.Runtime.InteropServices;
    
    
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ClassInterfaceAttribute(ClassInterfaceType.None)]
    public sealed class _ISocketProxyEvents_SinkHelper : _ISocketProxyEvents
    {
        
        /// <summary>
        /// Each delegate field backs exactly one interface method below. A null field makes that
        /// callback a silent no-op, so an instance can carry one handler or several.
        /// </summary>
        public _ISocketProxyEvents_NewConnEventEventHandler m_NewConnEventDelegate;
        
        public _ISocketProxyEvents_RecMsgEventEventHandler m_RecMsgEventDelegate;
        
        public _ISocketProxyEvents_RecTextEventEventHandler m_RecTextEventDelegate;
        
        public _ISocketProxyEvents_RecByteEventEventHandler m_RecByteEventDelegate;
        
        public _ISocketProxyEvents_ConnCloseEventEventHandler m_ConnCloseEventDelegate;
        
        public _ISocketProxyEvents_HttpReqEventEventHandler m_HttpReqEventDelegate;
        
        public _ISocketProxyEvents_RecErrEventEventHandler m_RecErrEventDelegate;
        
        public _ISocketProxyEvents_HttpPortEventEventHandler m_HttpPortEventDelegate;
        
        public _ISocketProxyEvents_OpCodeEventEventHandler m_OpCodeEventDelegate;
        
        /// <summary>
        /// Registration cookie for this sink. It is 0 until a caller stores the value it received
        /// on registering the instance, and it is needed again to unregister it.
        /// </summary>
        public int m_dwCookie;
        
        public void NewConnEvent(string Id)
        {
            if ((this.m_NewConnEventDelegate != null))
            {
                this.m_NewConnEventDelegate(Id);
            }
        }
        
        public void RecMsgEvent(string Id, uint OpCode, string data, string Err)
        {
            if ((this.m_RecMsgEventDelegate != null))
            {
                this.m_RecMsgEventDelegate(Id, OpCode, data, Err);
            }
        }
        
        public void RecTextEvent(string Id, string data)
        {
            if ((this.m_RecTextEventDelegate != null))
            {
                this.m_RecTextEventDelegate(Id, data);
            }
        }
        
        /// <summary>
        /// data is typed object, and length and final are handed on unchanged; nothing here checks
        /// length against data.
        /// </summary>
        public void RecByteEvent(string Id, object data, uint length, bool final)
        {
            if ((this.m_RecByteEventDelegate != null))
            {
                this.m_RecByteEventDelegate(Id, data, length, final);
            }
        }
        
        public void ConnCloseEvent(string Id, string Err)
        {
            if ((this.m_ConnCloseEventDelegate != null))
            {
                this.m_ConnCloseEventDelegate(Id, Err);
            }
        }
        
        /// <summary>
        /// HttpBody is a ref parameter on the interface but is passed as out to the delegate, so an
        /// installed handler must assign it before returning. With no handler set, the caller's
        /// value comes back untouched.
        /// </summary>
        public void HttpReqEvent(string Id, string method, string resource, string protocol, ref string HttpBody)
        {
            if ((this.m_HttpReqEventDelegate != null))
            {
                this.m_HttpReqEventDelegate(Id, method, resource, protocol, out HttpBody);
            }
        }
        
        public void RecErrEvent(string Id, uint Line, string Err)
        {
            if ((this.m_RecErrEventDelegate != null))
            {
                this.m_RecErrEventDelegate(Id, Line, Err);
            }
        }
        
        /// <summary>
        /// The only callback without an Id argument; it passes just the port number.
        /// </summary>
        public void HttpPortEvent(ushort InPort)
        {
            if ((this.m_HttpPortEventDelegate != null))
            {
                this.m_HttpPortEventDelegate(InPort);
            }
        }
        
        public void OpCodeEvent(string Id, ushort OpCode)
        {
            if ((this.m_OpCodeEventDelegate != null))
            {
                this.m_OpCodeEventDelegate(Id, OpCode);
            }
        }
        
        /// <summary>
        /// Internal, so only code in this assembly can create sinks. The assignments set the same
        /// values the fields would hold by default: no handlers and cookie 0.
        /// </summary>
        internal _ISocketProxyEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_NewConnEventDelegate = null;
            this.m_RecMsgEventDelegate = null;
            this.m_RecTextEventDelegate = null;
            this.m_RecByteEventDelegate = null;
            this.m_ConnCloseEventDelegate = null;
            this.m_HttpReqEventDelegate = null;
            this.m_RecErrEventDelegate = null;
            this.m_HttpPortEventDelegate = null;
            this.m_OpCodeEventDelegate = null;
        }
    }
}
