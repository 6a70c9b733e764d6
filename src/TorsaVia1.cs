using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace TorsaVia
{
	[ClassInterface(ClassInterfaceType.None)]
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	public sealed class _IFileToolEvents_SinkHelper : _IFileToolEvents
	{
		/// <summary>
		/// The cookie stays 0 until Advise assigns the real one.
		/// </summary>
		internal _IFileToolEvents_SinkHelper()
		{
			this.m_dwCookie = 0;
		}

		public int m_dwCookie;
	}

	internal sealed partial class _IFileToolEvents_EventProvider : _IFileToolEvents_Event, 
		IDisposable
	{
		/// <summary>
		/// Same lazy lookup as the socket provider, using the file-tool events' GUID. It also
		/// starts a new sink list.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			Guid guid = new Guid("2DF78B07-E536-43D0-92D2-C56CD551B590");
			this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out 
				connectionPoint);
			this.m_ConnectionPoint = (IConnectionPoint)connectionPoint;
			this.m_aEventSinkHelpers = new ArrayList();
		}

		public _IFileToolEvents_EventProvider(object pContainer)
		{
			this.m_ConnectionPointContainer = (IConnectionPointContainer)pContainer;
		}

		public void Dispose()
		{
            Finalize();
			GC.SuppressFinalize(this);
		}

		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;
	}
}
