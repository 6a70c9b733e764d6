/*
 * Bridges COM connection-point events from a socket object to .NET delegates.
 * _ISocketServerEvents_EventProvider backs the add and remove accessors of nine server events.
 * Each add connects lazily through Init, builds a fresh sink helper that holds only the new
 * handler, registers it with Advise, and keeps the sink and its cookie in a list. Each remove
 * unadvises the first sink whose delegate for that event equals the handler, and after the last
 * sink goes it releases the connection point so that the next add starts over. Sink helpers
 * receive the calls from the COM source and hand them to their delegate; a second sink helper does
 * the same for seven function events. Provider state is guarded by a monitor on the provider
 * instance, which add, remove and Finalize all take.
 */
namespace TorsaVia {
	
	
	/// <summary>
	/// Sink object that the COM source calls back on. ClassInterfaceType.None gives it no generated
	/// class interface, so COM reaches it only through _ISocketServerEvents, and FHidden keeps the
	/// type out of type-library browsers.
	/// </summary>
	[global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
	[global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
	public sealed class _ISocketServerEvents_SinkHelper : _ISocketServerEvents {
		
		/// <summary>
		/// The provider sets just one of these nine delegate fields on each sink it creates and
		/// leaves the other eight null, so a sink answers only the event it was added for.
		/// </summary>
		public _ISocketServerEvents_NewConnEventEventHandler m_NewConnEventDelegate;
		
		public _ISocketServerEvents_RecMsgEventEventHandler m_RecMsgEventDelegate;
		
		public _ISocketServerEvents_RecTextEventEventHandler m_RecTextEventDelegate;
		
		public _ISocketServerEvents_RecByteEventEventHandler m_RecByteEventDelegate;
		
		public _ISocketServerEvents_HttpReqEventEventHandler m_HttpReqEventDelegate;
		
		public _ISocketServerEvents_HttpPortEventEventHandler m_HttpPortEventDelegate;
		
		public _ISocketServerEvents_OpCodeEventEventHandler m_OpCodeEventDelegate;
		
		public _ISocketServerEvents_RecErrEventEventHandler m_RecErrEventDelegate;
		
		public _ISocketServerEvents_CloseEventEventHandler m_CloseEventDelegate;
		
		/// <summary>
		/// Cookie returned by IConnectionPoint.Advise for this sink. It is 0 until the add accessor
		/// stores it, and remove and Finalize pass it back to Unadvise to disconnect exactly this
		/// sink.
		/// </summary>
		public int m_dwCookie;
		
		/// <summary>
		/// Invoked by the COM source. The null check makes the call a no-op on every sink that was
		/// registered for a different event, because each of those sinks is also advised on the
		/// same connection point.
		/// </summary>
		public void NewConnEvent(global::TorsaVia.WebSocketConnect connection) {
			if ((this.m_NewConnEventDelegate != null)) {
				this.m_NewConnEventDelegate(connection);
			}
		}
		
		/// <summary>
		/// Same forwarding rule as NewConnEvent: the four arguments go to the handler unchanged, or
		/// nowhere if this sink holds no handler for this event.
		/// </summary>
		public void RecMsgEvent(uint connectionId, uint messageType, string name, string message) {
			if ((this.m_RecMsgEventDelegate != null)) {
				this.m_RecMsgEventDelegate(connectionId, messageType, name, message);
			}
		}
		
		public void RecTextEvent(uint connectionId, string text) {
			if ((this.m_RecTextEventDelegate != null)) {
				this.m_RecTextEventDelegate(connectionId, text);
			}
		}
		
		/// <summary>
		/// The payload arrives as object, the usual interop form of a COM VARIANT argument, and is
		/// handed on uncast together with its length and final flag.
		/// </summary>
		public void RecByteEvent(uint connectionId, object data, uint length, bool isFinal) {
			if ((this.m_RecByteEventDelegate != null)) {
				this.m_RecByteEventDelegate(connectionId, data, length, isFinal);
			}
		}
		
		/// <summary>
		/// The source's incoming response is kept as it was when this sink has no handler. When a
		/// handler is present, passing the ref as out means the handler must assign it, and that
		/// assigned value is what flows back to the COM caller.
		/// </summary>
		public void HttpReqEvent(string method, string path, string body, ref string response) {
            if ((this.m_HttpReqEventDelegate != null)) {
				this.m_HttpReqEventDelegate(method, path, body, out response);
			}
		}
		
		/// <summary>
		/// Forwards the port number to the handler, if one is stored on this sink.
		/// </summary>
		public void HttpPortEvent(ushort port) {
			if ((this.m_HttpPortEventDelegate != null)) {
				this.m_HttpPortEventDelegate(port);
			}
		}
		
		/// <summary>
		/// Forwards the connection ID and opcode, and is a no-op when no opcode handler is set.
		/// </summary>
		public void OpCodeEvent(uint connectionId, ushort opCode) {
			if ((this.m_OpCodeEventDelegate != null)) {
				this.m_OpCodeEventDelegate(connectionId, opCode);
			}
		}
		
		/// <summary>
		/// Forwards the error code and text for the given connection to the handler, if present.
		/// </summary>
		public void RecErrEvent(uint connectionId, uint errorCode, string message) {
			if ((this.m_RecErrEventDelegate != null)) {
				this.m_RecErrEventDelegate(connectionId, errorCode, message);
			}
		}
		
		/// <summary>
		/// Forwards the close reason for the given connection to the handler, if present.
		/// </summary>
		public void CloseEvent(uint connectionId, string reason) {
			if ((this.m_CloseEventDelegate != null)) {
                this.m_CloseEventDelegate(connectionId, reason);
			}
		}
		
		/// <summary>
		/// Internal, so sinks are created only inside this assembly, in practice by the provider's
		/// add accessors. The explicit nulls match the field defaults; the cookie stays 0 until
		/// Advise succeeds.
		/// </summary>
		internal _ISocketServerEvents_SinkHelper() {
			this.m_dwCookie = 0;
			this.m_NewConnEventDelegate = null;
			this.m_RecMsgEventDelegate = null;
			this.m_RecTextEventDelegate = null;
			this.m_RecByteEventDelegate = null;
			this.m_HttpReqEventDelegate = null;
			this.m_HttpPortEventDelegate = null;
			this.m_OpCodeEventDelegate = null;
			this.m_RecErrEventDelegate = null;
			this.m_CloseEventDelegate = null;
		}
	}
	
	
	internal sealed partial class _ISocketServerEvents_EventProvider : global::TorsaVia._ISocketServerEvents_Event, global::System.IDisposable {
		
		/// <summary>
		/// Set once by the constructor. Init queries it for the event connection point each time
		/// the provider has to reconnect.
		/// </summary>
		private global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		
		/// <summary>
		/// One sink per successful add. It is null before the first add and again after the last
		/// remove or after Finalize, and Init creates a fresh one whenever it reconnects.
		/// </summary>
		private global::System.Collections.ArrayList m_aEventSinkHelpers;
		
		/// <summary>
		/// Null means not connected. Add accessors test it to decide whether to call Init, and it
		/// is non-null whenever the sink list is non-null, which is what lets remove call Unadvise
		/// on it without a check.
		/// </summary>
		private global::System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		
		/// <summary>
		/// Called only from the add accessors while the monitor is held and the connection point is
		/// null.
		/// </summary>
		private void Init() {
			global::System.Runtime.InteropServices.ComTypes.IConnectionPoint connectionPoint;
			connectionPoint = null;
			global::System.Guid interfaceId;
			// The 16 bytes form the interface ID of the event interface that the connection point
			// is looked up by. The Guid(byte[]) constructor requires exactly 16 bytes.
			byte[] guidBytes = new byte[16];
            guidBytes[0] = ((byte)(128));
            guidBytes[1] = ((byte)(227));
            guidBytes[2] = ((byte)(65));
            guidBytes[3] = ((byte)(222));
            guidBytes[4] = ((byte)(14));
            guidBytes[5] = ((byte)(221));
            guidBytes[6] = ((byte)(235));
            guidBytes[7] = ((byte)(71));
            guidBytes[8] = ((byte)(187));
            guidBytes[9] = ((byte)(128));
            guidBytes[10] = ((byte)(67));
            guidBytes[11] = ((byte)(100));
            guidBytes[12] = ((byte)(183));
            guidBytes[13] = ((byte)(205));
            guidBytes[14] = ((byte)(167));
            guidBytes[15] = ((byte)(207));
            interfaceId = new global::System.Guid(guidBytes);
            // A failing HRESULT surfaces as an exception before either field is assigned, so the
            // provider stays unconnected and the add that called Init propagates it.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref interfaceId, out connectionPoint);
            this.m_ConnectionPoint = connectionPoint;
			// Replacing the list is safe here because Init runs only when no connection point is
			// held, and every path that nulls the connection point also nulls this list.
			this.m_aEventSinkHelpers = new global::System.Collections.ArrayList();
		}
		
		/// <summary>
		/// Registers one handler for NewConnEvent. Every add follows the same steps: lock, connect
		/// if needed, make a sink, Advise, then store the cookie, the delegate and the sink.
		/// </summary>
		public void add_NewConnEvent(global::TorsaVia._ISocketServerEvents_NewConnEventEventHandler handler) {
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			int cookie;
			bool lockTaken;
            lockTaken = false;
            try {
                // The lockTaken overload of Monitor.Enter lets the finally block release the
                // monitor only if it was really acquired. Finalize's lock(this) uses the same
                // monitor, so teardown cannot interleave with an add or remove.
                global::System.Threading.Monitor.Enter(this, ref lockTaken);
                if ((this.m_ConnectionPoint == null)) {
                    // The first add, and the first add after a full teardown, finds and caches the
                    // connection point and a new empty sink list.
                    this.Init();
                }
                // A new sink is made for every call. Adding the same handler twice gives two sinks
                // and two Advise registrations, so that handler runs twice per event until it is
                // removed twice.
                sinkHelper = new global::TorsaVia._ISocketServerEvents_SinkHelper();
                cookie = 0;
                // Advise runs before anything is stored. If it throws, no sink is listed and the
                // provider keeps whatever connection it had.
                this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
                // The cookie has to be stored on the sink, because Unadvise needs it later and the
                // list keeps no other record of it.
                sinkHelper.m_dwCookie = cookie;
                // Setting the delegate after Advise is fine because the lock is held; the null
                // check in NewConnEvent covers any callback arriving in between.
                sinkHelper.m_NewConnEventDelegate = handler;
                this.m_aEventSinkHelpers.Add(sinkHelper);
            }
            finally {
                if (lockTaken) {
                    global::System.Threading.Monitor.Exit(this);
                }
            }
		}
		
		/// <summary>
		/// Unregisters one handler for NewConnEvent. Every remove follows the same steps: under the
		/// monitor, find the first sink whose delegate for this event equals the handler, drop it,
		/// and unadvise it.
		/// </summary>
		public void remove_NewConnEvent(global::TorsaVia._ISocketServerEvents_NewConnEventEventHandler handler) {
			int count;
			int index;
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			bool lockTaken;
            lockTaken = false;
            try {
                global::System.Threading.Monitor.Enter(this, ref lockTaken);
                // A null list means nothing is advised, so removing before any add or after
                // teardown does nothing.
                if ((this.m_aEventSinkHelpers != null)) {
                    // Count is taken before any removal, and the later test against 1 depends on
                    // this value rather than on the list's current size.
                    count = this.m_aEventSinkHelpers.Count;
                    index = 0;
                    if ((0 < count)) {
                        for (
                        ; (index < count); 
                        index = (index + 1)) {
                            sinkHelper = ((global::TorsaVia._ISocketServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                            // Delegate Equals compares target and method, so a different lambda
                            // with the same body does not match. A handler that was never added
                            // matches nothing and the call has no effect.
                            if (((sinkHelper.m_NewConnEventDelegate != null) && sinkHelper.m_NewConnEventDelegate.Equals(handler))) {
                                // The list entry is removed before Unadvise, and the loop breaks
                                // straight after, so the indexes shifted by RemoveAt are never
                                // visited and at most one sink goes per call.
                                this.m_aEventSinkHelpers.RemoveAt(index);
                                this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
                                // Count is the size before removal. For example, with count 3, two
                                // sinks remain and the connection is kept; with count 1 the list
                                // is now empty and the code falls through.
                                if ((count > 1)) {
                                    break;
                                }
                                // The last sink is gone, so the connection point's runtime
                                // callable wrapper is released. Both fields are nulled so the next
                                // add runs Init and reconnects from scratch.
                                global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                                break;
                            }
                        }
                    }
                }
            }
            finally {
                if (lockTaken) {
                    global::System.Threading.Monitor.Exit(this);
                }
            }
		}

		/// <summary>
		/// Same steps as add_NewConnEvent, but the handler goes into m_RecMsgEventDelegate, so only
		/// RecMsgEvent callbacks reach it.
		/// </summary>
		public void add_RecMsgEvent(global::TorsaVia._ISocketServerEvents_RecMsgEventEventHandler handler) {
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			int cookie;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				sinkHelper = new global::TorsaVia._ISocketServerEvents_SinkHelper();
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_RecMsgEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as remove_NewConnEvent, matching on each sink's m_RecMsgEventDelegate.
		/// </summary>
		public void remove_RecMsgEvent(global::TorsaVia._ISocketServerEvents_RecMsgEventEventHandler handler) {
			int count;
			int index;
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null)) {
					count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if ((0 < count)) {
						for (
						; (index < count); 
						index = (index + 1)) {
							sinkHelper = ((global::TorsaVia._ISocketServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
							// Sinks added for other events have a null RecMsg delegate and are
							// skipped, even if the same object's methods back them.
							if (((sinkHelper.m_RecMsgEventDelegate != null) && sinkHelper.m_RecMsgEventDelegate.Equals(handler))) {
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if ((count > 1)) {
									break;
								}
								global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
						}
					}
				}
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_NewConnEvent, storing the handler as this sink's text-message
		/// delegate.
		/// </summary>
		public void add_RecTextEvent(global::TorsaVia._ISocketServerEvents_RecTextEventEventHandler handler) {
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			int cookie;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				sinkHelper = new global::TorsaVia._ISocketServerEvents_SinkHelper();
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_RecTextEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as remove_NewConnEvent, matching on m_RecTextEventDelegate; removing the last
		/// listed sink of any kind tears the connection down.
		/// </summary>
		public void remove_RecTextEvent(global::TorsaVia._ISocketServerEvents_RecTextEventEventHandler handler) {
			int count;
			int index;
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null)) {
					count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if ((0 < count)) {
						for (
						; (index < count); 
						index = (index + 1)) {
							sinkHelper = ((global::TorsaVia._ISocketServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
							if (((sinkHelper.m_RecTextEventDelegate != null) && sinkHelper.m_RecTextEventDelegate.Equals(handler))) {
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if ((count > 1)) {
									break;
								}
								global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
						}
					}
				}
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}

		/// <summary>
		/// Same steps as add_NewConnEvent, storing the handler as this sink's byte-message
		/// delegate.
		/// </summary>
		public void add_RecByteEvent(global::TorsaVia._ISocketServerEvents_RecByteEventEventHandler handler) {
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			int cookie;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				sinkHelper = new global::TorsaVia._ISocketServerEvents_SinkHelper();
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_RecByteEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as remove_NewConnEvent, matching on m_RecByteEventDelegate.
		/// </summary>
		public void remove_RecByteEvent(global::TorsaVia._ISocketServerEvents_RecByteEventEventHandler handler) {
			int count;
			int index;
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null)) {
					count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if ((0 < count)) {
						for (
						; (index < count); 
						index = (index + 1)) {
							sinkHelper = ((global::TorsaVia._ISocketServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
							if (((sinkHelper.m_RecByteEventDelegate != null) && sinkHelper.m_RecByteEventDelegate.Equals(handler))) {
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if ((count > 1)) {
									break;
								}
								global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
						}
					}
				}
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_NewConnEvent. The stored handler is the one whose out value becomes
		/// the HTTP response in HttpReqEvent.
		/// </summary>
		public void add_HttpReqEvent(global::TorsaVia._ISocketServerEvents_HttpReqEventEventHandler handler) {
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			int cookie;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				sinkHelper = new global::TorsaVia._ISocketServerEvents_SinkHelper();
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_HttpReqEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as remove_NewConnEvent, matching on m_HttpReqEventDelegate.
		/// </summary>
		public void remove_HttpReqEvent(global::TorsaVia._ISocketServerEvents_HttpReqEventEventHandler handler) {
			int count;
			int index;
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null)) {
					count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if ((0 < count)) {
						for (
						; (index < count); 
						index = (index + 1)) {
							sinkHelper = ((global::TorsaVia._ISocketServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
							if (((sinkHelper.m_HttpReqEventDelegate != null) && sinkHelper.m_HttpReqEventDelegate.Equals(handler))) {
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if ((count > 1)) {
									break;
								}
								global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
						}
					}
				}
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_NewConnEvent, storing the handler as this sink's port delegate.
		/// </summary>
		public void add_HttpPortEvent(global::TorsaVia._ISocketServerEvents_HttpPortEventEventHandler handler) {
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			int cookie;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				sinkHelper = new global::TorsaVia._ISocketServerEvents_SinkHelper();
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_HttpPortEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as remove_NewConnEvent, matching on m_HttpPortEventDelegate.
		/// </summary>
		public void remove_HttpPortEvent(global::TorsaVia._ISocketServerEvents_HttpPortEventEventHandler handler) {
			int count;
			int index;
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null)) {
					count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if ((0 < count)) {
						for (
						; (index < count); 
						index = (index + 1)) {
							sinkHelper = ((global::TorsaVia._ISocketServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
							if (((sinkHelper.m_HttpPortEventDelegate != null) && sinkHelper.m_HttpPortEventDelegate.Equals(handler))) {
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if ((count > 1)) {
									break;
								}
								global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
						}
					}
				}
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_NewConnEvent, storing the handler as this sink's opcode delegate.
		/// </summary>
		public void add_OpCodeEvent(global::TorsaVia._ISocketServerEvents_OpCodeEventEventHandler handler) {
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			int cookie;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				sinkHelper = new global::TorsaVia._ISocketServerEvents_SinkHelper();
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_OpCodeEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as remove_NewConnEvent, matching on m_OpCodeEventDelegate.
		/// </summary>
		public void remove_OpCodeEvent(global::TorsaVia._ISocketServerEvents_OpCodeEventEventHandler handler) {
			int count;
			int index;
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null)) {
					count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if ((0 < count)) {
						for (
						; (index < count); 
						index = (index + 1)) {
							sinkHelper = ((global::TorsaVia._ISocketServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
							if (((sinkHelper.m_OpCodeEventDelegate != null) && sinkHelper.m_OpCodeEventDelegate.Equals(handler))) {
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if ((count > 1)) {
									break;
								}
								global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
						}
					}
				}
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_NewConnEvent, storing the handler as this sink's error delegate.
		/// </summary>
		public void add_RecErrEvent(global::TorsaVia._ISocketServerEvents_RecErrEventEventHandler handler) {
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			int cookie;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				sinkHelper = new global::TorsaVia._ISocketServerEvents_SinkHelper();
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_RecErrEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as remove_NewConnEvent, matching on m_RecErrEventDelegate.
		/// </summary>
		public void remove_RecErrEvent(global::TorsaVia._ISocketServerEvents_RecErrEventEventHandler handler) {
			int count;
			int index;
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null)) {
					count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if ((0 < count)) {
						for (
						; (index < count); 
						index = (index + 1)) {
							sinkHelper = ((global::TorsaVia._ISocketServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
							if (((sinkHelper.m_RecErrEventDelegate != null) && sinkHelper.m_RecErrEventDelegate.Equals(handler))) {
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if ((count > 1)) {
									break;
								}
								global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
						}
					}
				}
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as add_NewConnEvent, storing the handler as this sink's close delegate.
		/// </summary>
		public void add_CloseEvent(global::TorsaVia._ISocketServerEvents_CloseEventEventHandler handler) {
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			int cookie;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_ConnectionPoint == null)) {
					this.Init();
				}
				sinkHelper = new global::TorsaVia._ISocketServerEvents_SinkHelper();
				cookie = 0;
				this.m_ConnectionPoint.Advise(sinkHelper, out cookie);
				sinkHelper.m_dwCookie = cookie;
				sinkHelper.m_CloseEventDelegate = handler;
				this.m_aEventSinkHelpers.Add(sinkHelper);
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Same steps as remove_NewConnEvent, matching on m_CloseEventDelegate. It is the last
		/// remove accessor, and like the others it may end with the connection released.
		/// </summary>
		public void remove_CloseEvent(global::TorsaVia._ISocketServerEvents_CloseEventEventHandler handler) {
			int count;
			int index;
			global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper;
			bool lockTaken;
			lockTaken = false;
			try {
				global::System.Threading.Monitor.Enter(this, ref lockTaken);
				if ((this.m_aEventSinkHelpers != null)) {
					count = this.m_aEventSinkHelpers.Count;
					index = 0;
					if ((0 < count)) {
						for (
						; (index < count); 
						index = (index + 1)) {
							sinkHelper = ((global::TorsaVia._ISocketServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
							if (((sinkHelper.m_CloseEventDelegate != null) && sinkHelper.m_CloseEventDelegate.Equals(handler))) {
								this.m_aEventSinkHelpers.RemoveAt(index);
								this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
								if ((count > 1)) {
									break;
								}
								global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
								break;
							}
						}
					}
				}
			}
			finally {
				if (lockTaken) {
					global::System.Threading.Monitor.Exit(this);
				}
			}
		}
		
		/// <summary>
		/// Only stores the container; no connection is made until the first add. The cast throws
		/// InvalidCastException if the object does not implement IConnectionPointContainer.
		/// </summary>
		public _ISocketServerEvents_EventProvider(object connectionPointContainer) {
			this.m_ConnectionPointContainer = ((global::System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(connectionPointContainer));
        }

        /// <summary>
        /// Finalize is a plain method here, not a destructor, so Dispose runs the teardown and
        /// SuppressFinalize finds no finalizer to stop.
        /// </summary>
        public void Dispose() {
            Finalize();
            global::System.GC.SuppressFinalize(this);
        }

		/// <summary>
		/// Under the lock that add and remove take: unadvises every sink still listed and releases
		/// the connection point, if one is held. A plain method, as C# lets no code call a
		/// destructor.
		/// </summary>
		public void Finalize() {
			lock (this) {
				// The early return covers a provider that was never connected or was already torn
				// down, so a second Dispose does nothing.
				if ((this.m_ConnectionPoint == null)) {
					return;
				}
				// Every listed sink is unadvised by its own cookie. The list is not cleared, only
				// dropped a few lines below.
				foreach (global::TorsaVia._ISocketServerEvents_SinkHelper sinkHelper in this.m_aEventSinkHelpers) {
					this.m_ConnectionPoint.Unadvise(sinkHelper.m_dwCookie);
				}
				// Releases the runtime callable wrapper for the connection point, after which the
				// provider holds no COM reference to it.
				global::System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
				this.m_ConnectionPoint = null;
				this.m_aEventSinkHelpers = null;
			}
		}
	}

    /// <summary>
    /// Sink for _ISocketFunctionEvents, with the same attributes and the same forward-if-set rule
    /// as the server sink above.
    /// </summary>
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(global::System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [global::System.Runtime.InteropServices.ClassInterfaceAttribute(global::System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _ISocketFunctionEvents_SinkHelper : _ISocketFunctionEvents {
		
		/// <summary>
		/// As in the server sink, each of these seven delegate fields is null unless a handler for
		/// that event was stored on this sink.
		/// </summary>
		public _ISocketFunctionEvents_ConnEventEventHandler m_ConnEventDelegate;
		
		public _ISocketFunctionEvents_RecErrEventEventHandler m_RecErrEventDelegate;
		
		public _ISocketFunctionEvents_RecSuccessEventEventHandler m_RecSuccessEventDelegate;
		
		public _ISocketFunctionEvents_RecByteEventEventHandler m_RecByteEventDelegate;
		
		public _ISocketFunctionEvents_PushEventEventHandler m_PushEventDelegate;
		
		public _ISocketFunctionEvents_CloseEventEventHandler m_CloseEventDelegate;
		
		public _ISocketFunctionEvents_OpCodeEventEventHandler m_OpCodeEventDelegate;
		
		/// <summary>
		/// The cookie from Advise for this sink, 0 until stored, and needed later by Unadvise.
		/// </summary>
		public int m_dwCookie;
		
		/// <summary>
		/// Forwards the connected flag to the handler, or does nothing if this sink has none.
		/// </summary>
		public void ConnEvent(bool connected) {
			if ((this.m_ConnEventDelegate != null)) {
				this.m_ConnEventDelegate(connected);
			}
		}
		
		/// <summary>
		/// Unlike the server sink's RecErrEvent, there is no connection ID; only the code and text
		/// are forwarded.
		/// </summary>
		public void RecErrEvent(uint errorCode, string message) {
			if ((this.m_RecErrEventDelegate != null)) {
				this.m_RecErrEventDelegate(errorCode, message);
			}
		}
		
		/// <summary>
		/// The data argument is passed on as an uncast object, along with the request ID, status
		/// and message.
		/// </summary>
		public void RecSuccessEvent(uint requestId, ushort status, string message, object data) {
			if ((this.m_RecSuccessEventDelegate != null)) {
				this.m_RecSuccessEventDelegate(requestId, status, message, data);
			}
		}
		
		/// <summary>
		/// Forwards a byte payload keyed by request ID rather than connection ID, together with its
		/// length and final flag.
		/// </summary>
		public void RecByteEvent(uint requestId, object data, uint length, bool isFinal) {
			if ((this.m_RecByteEventDelegate != null)) {
				this.m_RecByteEventDelegate(requestId, data, length, isFinal);
			}
		}
		
		/// <summary>
		/// Forwards a push's topic, ID, text and object payload to the handler, if present.
		/// </summary>
		public void PushEvent(string topic, uint pushId, string message, object data) {
			if ((this.m_PushEventDelegate != null)) {
				this.m_PushEventDelegate(topic, pushId, message, data);
			}
		}
		
		/// <summary>
		/// Takes no arguments, so the handler learns only that the close happened.
		/// </summary>
		public void CloseEvent() {
			if ((this.m_CloseEventDelegate != null)) {
				this.m_CloseEventDelegate();
			}
		}
		
		/// <summary>
		/// Forwards the opcode alone, as no connection ID is part of this interface's callback.
		/// </summary>
		public void OpCodeEvent(ushort opCode) {
			if ((this.m_OpCodeEventDelegate != null)) {
				this.m_OpCodeEventDelegate(opCode);
			}
		}
		
		/// <summary>
		/// Internal constructor, matching the server sink: all seven delegates start null and the
		/// cookie starts at 0 until set after Advise.
		/// </summary>
		internal _ISocketFunctionEvents_SinkHelper() {
			this.m_dwCookie = 0;
			this.m_ConnEventDelegate = null;
			this.m_RecErrEventDelegate = null;
			this.m_RecSuccessEventDelegate = null;
			this.m_RecByteEventDelegate = null;
			this.m_PushEventDelegate = null;
			this.m_CloseEventDelegate = null;
			this.m_OpCodeEventDelegate = null;
		}
	}
}
