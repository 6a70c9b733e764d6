/*
 * Receives calls made through the web-socket outgoing interface and passes each one to its
 * matching delegate field. A call whose field is null does nothing. The constructor leaves all six
 * delegates null and the cookie at 0, so whoever uses the sink sets the delegate it wants and the
 * cookie field.
 */
using System.Runtime.InteropServices;
namespace TorsaVia
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IWebSocketEvents_SinkHelper : _IWebSocketEvents
	{
		internal _IWebSocketEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
			this.m_onopenDelegate = null;
			this.m_oncloseDelegate = null;
			this.m_onmessageDelegate = null;
			this.m_onerrorDelegate = null;
			this.m_onbyteDelegate = null;
			this.m_onopcodeDelegate = null;
		}

		public _IWebSocketEvents_onopenEventHandler m_onopenDelegate;
		public _IWebSocketEvents_oncloseEventHandler m_oncloseDelegate;
		public _IWebSocketEvents_onmessageEventHandler m_onmessageDelegate;
		public _IWebSocketEvents_onerrorEventHandler m_onerrorDelegate;
		public _IWebSocketEvents_onbyteEventHandler m_onbyteDelegate;
		public _IWebSocketEvents_onopcodeEventHandler m_onopcodeDelegate;
		public int m_dwCookie;

		public void onopen()
		{
			if (this.m_onopenDelegate != null)
			{
				this.m_onopenDelegate();
			}
		}

		public void onclose(uint num, string msg, bool clean)
		{
			if (this.m_oncloseDelegate != null)
			{
				this.m_oncloseDelegate(num, msg, clean);
			}
		}

		public void onmessage(object objData)
		{
			if (this.m_onmessageDelegate != null)
			{
				this.m_onmessageDelegate(objData);
			}
		}

		public void onerror(string errMessage)
		{
			if (this.m_onerrorDelegate != null)
			{
				this.m_onerrorDelegate(errMessage);
			}
		}

		/// <summary>
		/// bData is passed on by reference, together with uLen and fin, so the handler works on the
		/// same location the caller supplied.
		/// </summary>
		public void onbyte(ref byte bData, uint uLen, bool fin)
		{
			if (this.m_onbyteDelegate != null)
			{
				this.m_onbyteDelegate(ref bData, uLen, fin);
			}
		}

		public void onopcode(ushort uOpCode)
		{
			if (this.m_onopcodeDelegate != null)
			{
				this.m_onopcodeDelegate(uOpCode);
			}
		}
	}
}
