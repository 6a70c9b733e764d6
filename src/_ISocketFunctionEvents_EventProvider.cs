/*
 * Turns .NET event subscriptions for seven socket events into COM connection-point advisories on
 * the container given to the constructor. Each add call takes the lock on this instance and runs
 * Init on first use to find the connection point. It then advises a new sink helper that carries
 * only that handler and records the sink in one list shared by all event kinds. Each remove call
 * unadvises the first matching sink's cookie and releases the connection point once the list would
 * be empty, so the next add starts over. Dispose and Finalize tear down whatever is left under the
 * same lock.
 */
using System;
using System.Collections;
using System.Threading;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;


namespace TorsaVia
{
	internal sealed partial class _ISocketFunctionEvents_EventProvider : _ISocketFunctionEvents_Event, IDisposable
	{
		/// <summary>
		/// Each call advises its own sink, so adding the same handler twice yields two sinks and
		/// two cookies, and it takes two removes to undo.
		/// </summary>
		public void add_ConnEvent(_ISocketFunctionEvents_ConnEventEventHandler handler)
		{
			// lockTaken tells the finally block whether Monitor.Enter really acquired the lock, so
			// Exit runs only for a lock that is held.
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				// A null point means nothing was found yet, or the last sink was removed or torn
				// down. Init then finds the point and starts a fresh, empty list.
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_ISocketFunctionEvents_SinkHelper sinkHelper = 
					new _ISocketFunctionEvents_SinkHelper();
				int cookie = 0;
				// Advise hands the sink to the COM object and returns the cookie that Unadvise
				// needs later. If it throws, the sink is never added to the list.
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Only this delegate field is set. The other remove methods test their own field
				// for null, so they skip this sink.
				sinkHelper.m_ConnEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes only the first sink whose connection delegate equals handler; delegate equality
		/// compares target and method. Removing a handler never added, or removing after everything
		/// is gone, does nothing.
		/// </summary>
		public void remove_ConnEvent(_ISocketFunctionEvents_ConnEventEventHandler handler)
		{
			bool lockTaken = false;
			int index;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					// count is read before anything is removed. The loop breaks right after its
					// single RemoveAt, so the shifted list is never indexed again.
					int count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if (0 < count)
					{
						do
						{
							_ISocketFunctionEvents_SinkHelper sinkHelper = 
								(_ISocketFunctionEvents_SinkHelper)
								this.m_aEventSinkHelpers[index];
							// A null delegate marks a sink added for another event kind. Equals
							// against a null handler is false, so passing null removes nothing.
							if (sinkHelper.m_ConnEventDelegate != null && 
								sinkHelper.m_ConnEventDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								// The cookie saved by the matching add identifies this sink's own
								// advisory, and the other sinks' connections stay in place.
								this.m_ConnectionPoint.Unadvise(
									sinkHelper.m_dwCookie);
								// count is the list size before removal, taken over sinks of every
								// kind. With three sinks listed, count is 3 and the point is kept;
								// with one, the list is now empty and the point is released.
								if (count <= 1)
								{
									Marshal.ReleaseComObject(
										this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									// Both fields go back to null. Later removes then return at
									// the list check, and the next add runs Init again.
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}while (index < count);
					}
				}
			}
			finally
			{
				// Exit is called only if Enter succeeded, so an exception inside Enter does not
				// turn into a second exception here.
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Shares the list and connection point with every other event kind, so a point already
		/// found for another handler is reused here without calling Init.
		/// </summary>
		public void add_RecErrEvent(_ISocketFunctionEvents_RecErrEventEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_ISocketFunctionEvents_SinkHelper sinkHelper = 
					new _ISocketFunctionEvents_SinkHelper();
				int cookie = 0;
				// The cookie starts at 0 and is overwritten by Advise. That value, not 0, is what
				// the matching remove passes to Unadvise.
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_RecErrEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(this);
			}
		}

		public void remove_RecErrEvent(_ISocketFunctionEvents_RecErrEventEventHandler handler)
		{
			bool lockTaken = false;
			int index;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if (0 < count)
					{
						do
						{
							_ISocketFunctionEvents_SinkHelper sinkHelper = 
								(_ISocketFunctionEvents_SinkHelper)
								this.m_aEventSinkHelpers[index];
							// A receive-error handler that is still listed keeps the shared point
							// alive for handlers of every other kind.
							if (sinkHelper.m_RecErrEventDelegate != null && 
								sinkHelper.m_RecErrEventDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(
									sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(
										this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// The handler is stored only after Advise succeeds, and all of it happens under the same
		/// lock, so a concurrent remove never sees a half-filled sink.
		/// </summary>
		public void add_RecSuccessEvent(_ISocketFunctionEvents_RecSuccessEventEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_ISocketFunctionEvents_SinkHelper sinkHelper = 
					new _ISocketFunctionEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_RecSuccessEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(this);
			}
		}

		public void remove_RecSuccessEvent(_ISocketFunctionEvents_RecSuccessEventEventHandler handler)
		{
			bool lockTaken = false;
			int index;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if (0 < count)
					{
						do
						{
							_ISocketFunctionEvents_SinkHelper sinkHelper = 
								(_ISocketFunctionEvents_SinkHelper)
								this.m_aEventSinkHelpers[index];
							// Matching compares only the receive-success field. Handlers of other
							// kinds that happen to equal this one are left alone.
							if (sinkHelper.m_RecSuccessEventDelegate != null && 
								sinkHelper.m_RecSuccessEventDelegate.
								Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(
									sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(
										this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Every add of any kind grows the same list. Its size is what the remove methods compare
		/// against 1 before releasing the point.
		/// </summary>
		public void add_RecByteEvent(_ISocketFunctionEvents_RecByteEventEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_ISocketFunctionEvents_SinkHelper sinkHelper = 
					new _ISocketFunctionEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_RecByteEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(this);
			}
		}

		public void remove_RecByteEvent(_ISocketFunctionEvents_RecByteEventEventHandler handler)
		{
			bool lockTaken = false;
			int index;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if (0 < count)
					{
						do
						{
							_ISocketFunctionEvents_SinkHelper sinkHelper = 
								(_ISocketFunctionEvents_SinkHelper)
								this.m_aEventSinkHelpers[index];
							// Only the first equal byte handler is removed per call, which matters
							// when the same handler was added more than once.
							if (sinkHelper.m_RecByteEventDelegate != null && 
								sinkHelper.m_RecByteEventDelegate.
								Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(
									sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(
										this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		public void add_PushEvent(_ISocketFunctionEvents_PushEventEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_ISocketFunctionEvents_SinkHelper sinkHelper = 
					new _ISocketFunctionEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// Once listed, the sink stays advised until a matching remove, Dispose or Finalize
				// unadvises its cookie.
				sinkHelper.m_PushEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(this);
			}
		}

		public void remove_PushEvent(_ISocketFunctionEvents_PushEventEventHandler handler)
		{
			bool lockTaken = false;
			int index;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if (0 < count)
					{
						do
						{
							_ISocketFunctionEvents_SinkHelper sinkHelper = 
								(_ISocketFunctionEvents_SinkHelper)
								this.m_aEventSinkHelpers[index];
							// A push handler that was never added finds no match, so the loop runs
							// to count and changes nothing.
							if (sinkHelper.m_PushEventDelegate != null && 
								sinkHelper.m_PushEventDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(
									sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(
										this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		public void add_CloseEvent(_ISocketFunctionEvents_CloseEventEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_ISocketFunctionEvents_SinkHelper sinkHelper = 
					new _ISocketFunctionEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// If this is the first add since a full teardown, the list created by Init is
				// empty here and this sink becomes its only entry.
				sinkHelper.m_CloseEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(this);
			}
		}

		public void remove_CloseEvent(_ISocketFunctionEvents_CloseEventEventHandler handler)
		{
			bool lockTaken = false;
			int index;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if (0 < count)
					{
						do
						{
							_ISocketFunctionEvents_SinkHelper sinkHelper = 
								(_ISocketFunctionEvents_SinkHelper)
								this.m_aEventSinkHelpers[index];
							// Removing the last close handler while other kinds remain unadvises
							// only this cookie and keeps the point.
							if (sinkHelper.m_CloseEventDelegate != null && 
								sinkHelper.m_CloseEventDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(
									sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(
										this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		public void add_OpCodeEvent(_ISocketFunctionEvents_OpCodeEventEventHandler handler)
		{
			bool lockTaken = false;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				_ISocketFunctionEvents_SinkHelper sinkHelper = 
					new _ISocketFunctionEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				// The opcode field is the last of the seven delegate kinds that the sink helper
				// carries for this provider.
				sinkHelper.m_OpCodeEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(this);
			}
		}

		public void remove_OpCodeEvent(_ISocketFunctionEvents_OpCodeEventEventHandler handler)
		{
			bool lockTaken = false;
			int index;
			try
			{
				Monitor.Enter(this, ref lockTaken);
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if (0 < count)
					{
						do
						{
							_ISocketFunctionEvents_SinkHelper sinkHelper = 
								(_ISocketFunctionEvents_SinkHelper)
								this.m_aEventSinkHelpers[index];
							// As in the other removes, the list check above guards against calls
							// made before any add or after teardown.
							if (sinkHelper.m_OpCodeEventDelegate != null && 
								sinkHelper.m_OpCodeEventDelegate.Equals(handler))
							{
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(
									sinkHelper.m_dwCookie);
								if (count <= 1)
								{
									Marshal.ReleaseComObject(
										this.m_ConnectionPoint);
									this.m_ConnectionPoint = null;
									this.m_aEventSinkHelpers = null;
								}
								break;
							}
							index++;
						}while (index < count);
					}
				}
			}
			finally
			{
				if (lockTaken)
				{
					Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Runs only under the instance lock when the point is null. It replaces the list with a
		/// new empty one.
		/// </summary>
		private void Init()
		{
			IConnectionPoint connectionPoint = null;
			// Identifies the outgoing interface whose connection point the container is asked for.
			Guid guid = new Guid("9580B1B6-7302-4A11-AC52-0F591868D4C8");
			// The point found here carries every Advise and Unadvise call until it is released.
			this.m_ConnectionPointContainer.FindConnectionPoint(ref guid, out connectionPoint);
			this.m_ConnectionPoint = connectionPoint;
			this.m_aEventSinkHelpers = new ArrayList();
		}

		public _ISocketFunctionEvents_EventProvider(object pContainer)
		{
			// The cast throws if the object is not an IConnectionPointContainer, so a wrong
			// argument fails here and not on the first add.
			this.m_ConnectionPointContainer = 
				(IConnectionPointContainer)pContainer;
		}

		/// <summary>
		/// Calling it again is harmless, because the teardown returns early once the point is null.
		/// </summary>
		public void Dispose()
		{
            Finalize();
			// Finalize is a plain method, not a destructor, so there is no finalizer to repeat
			// the teardown.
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
				// A null point means Init never ran or everything was already released, so there
				// is nothing left to unadvise.
				if (this.m_ConnectionPoint == null)
				{
					return;
				}
				foreach (_ISocketFunctionEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers)
				{
					this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
				}
				Marshal.ReleaseComObject(this.m_ConnectionPoint);
				this.m_ConnectionPoint = null;
				// With both fields null the provider is back in its unused state, and a later add
				// would call Init again.
				this.m_aEventSinkHelpers = null;
			}
		}

		/// <summary>
		/// Set once by the constructor. Init may query it again after each full teardown.
		/// </summary>
		private IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink per successful add, across all seven event kinds. It is null before the
		/// first add and after the last removal or teardown.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Init sets it together with the list, and remove and teardown clear it together with the
		/// list, all under the lock on this instance.
		/// </summary>
		private IConnectionPoint m_ConnectionPoint;
	}
}
