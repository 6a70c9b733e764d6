using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
namespace TorsaVia
{
	/// <summary>
	/// Outgoing interface of the file tool, found on the component by this GUID. Its sink helper
	/// and provider handle no event, so it declares none.
	/// </summary>
	[Guid("2DF78B07-E536-43D0-92D2-C56CD551B590")]
	public interface _IFileToolEvents
	{
	}

	[ComEventInterface(typeof(_IFileToolEvents), typeof(_IFileToolEvents_EventProvider))]
	public interface _IFileToolEvents_Event
	{
	}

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
			this.m_ConnectionPoint = connectionPoint;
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

		/// <summary>
		/// Under the lock that add and remove take: unadvises every sink still listed and releases
		/// the connection point, if one is held. A plain method, as C# lets no code call a
		/// destructor.
		/// </summary>
		public void Finalize()
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					return;
				}
				foreach (_IFileToolEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
				{
					this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
				}
				Marshal.ReleaseComObject(this.m_ConnectionPoint);
				this.m_ConnectionPoint = null;
				this.m_aEventSinkHelpers = null;
			}
		}

		private IConnectionPointContainer m_ConnectionPointContainer;
		private ArrayList m_aEventSinkHelpers;
		private IConnectionPoint m_ConnectionPoint;
	}
}
