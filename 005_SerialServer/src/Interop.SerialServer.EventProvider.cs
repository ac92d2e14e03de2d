/*
 * Bridges COM connection-point events to .NET delegates for the Exit and ClientConnected events.
 * The constructor stores the event source's connection point container. The first add looks up one
 * shared connection point and creates the helper list. Each add registers a new sink helper
 * holding one delegate and its advise cookie. Each remove unadvises the first matching helper, and
 * when the last helper goes, the connection point is released so a later add must look it up
 * again. All add and remove calls lock on this instance.
 */
namespace SerialServer {
    using System;

    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    sealed partial class _IServerEvents_EventProvider : _IServerEvents_Event, IDisposable {
        
        /// <summary>
        /// Set by the constructor and used only to look up the event connection point.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// One sink helper per subscription, whichever event it is for. This is null before the
        /// first add and again after the last remove.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Null means not yet connected, or released after the last remove. The add methods test
        /// this field to decide whether to call Init.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pICP = null;
            // The GUID built from these bytes identifies the event interface whose connection
            // point is requested.
            System.Guid tmp = new System.Guid(new byte[] {
                        168,
                        93,
                        201,
                        88,
                        164,
                        246,
                        13,
                        68,
                        136,
                        54,
                        198,
                        0,
                        216,
                        202,
                        26,
                        175});
            m_ConnectionPointContainer.FindConnectionPoint(ref (tmp), out (pICP));
            m_ConnectionPoint = ((System.Runtime.InteropServices.ComTypes.IConnectionPoint)(pICP));
            // A new empty list is made here, so subscriptions from before a release are never
            // carried over.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        public void add_Exit(_IServerEvents_ExitEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    Init();
                }
                _IServerEvents_SinkHelper helper = new _IServerEvents_SinkHelper();
                int cookie = 0;
                // Advise registers the helper as a sink and returns a cookie. Unadvise needs that
                // cookie later to detach this one helper.
                this.m_ConnectionPoint.Advise(helper, out (cookie));
                helper.m_dwCookie = cookie;
                helper.m_ExitDelegate = handler;
                // The same handler added twice gets two helpers and two cookies, so it needs two
                // removes.
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_Exit(_IServerEvents_ExitEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                // A null list means nothing is subscribed, so the call does nothing.
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    for (
                    ; (index < cnt); 
                    index = (index + 1)) {
                        _IServerEvents_SinkHelper helper = ((_IServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        // Only the first matching helper is removed; the break stops the loop. A
                        // handler that is not found leaves everything unchanged.
                        if (((helper.m_ExitDelegate != null) 
                                    && helper.m_ExitDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // cnt is the count before RemoveAt, so 1 means the list is now empty.
                            // For example, after adding Exit and then ClientConnected, removing
                            // Exit sees cnt 2 and keeps the connection point. Removing
                            // ClientConnected then sees cnt 1 and releases it.
                            if ((cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// Shares the connection point, helper list and lock with the Exit methods. It differs only
        /// in which helper delegate field is set.
        /// </summary>
        public void add_ClientConnected(_IServerEvents_ClientConnectedEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_ConnectionPoint == null)) {
                    Init();
                }
                _IServerEvents_SinkHelper helper = new _IServerEvents_SinkHelper();
                int cookie = 0;
                this.m_ConnectionPoint.Advise(helper, out (cookie));
                helper.m_dwCookie = cookie;
                helper.m_ClientConnectedDelegate = handler;
                this.m_aEventSinkHelpers.Add(helper);
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        public void remove_ClientConnected(_IServerEvents_ClientConnectedEventHandler handler) {
            System.Threading.Monitor.Enter(this);
            try {
                if ((this.m_aEventSinkHelpers != null)) {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    int index = 0;
                    for (
                    ; (index < cnt); 
                    index = (index + 1)) {
                        _IServerEvents_SinkHelper helper = ((_IServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        if (((helper.m_ClientConnectedDelegate != null) 
                                    && helper.m_ClientConnectedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(index);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // The list may still hold helpers for Exit, so release happens only
                            // when none of either kind remain.
                            if ((cnt == 1)) {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                this.m_ConnectionPoint = null;
                                this.m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
            finally {
                System.Threading.Monitor.Exit(this);
            }
        }
        
        /// <summary>
        /// The cast fails if the container lacks IConnectionPointContainer. No connection is made
        /// until the first add.
        /// </summary>
        public _IServerEvents_EventProvider(object container) {
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(container));
        }
        
        public void Dispose() {
            Finalize();
            // Suppressing finalization after the explicit call keeps the garbage collector from
            // running it a second time.
            System.GC.SuppressFinalize(this);
        }
    }
}
