// The coclass interfaces and the event interface that the generated interop declarations above
// name (CServer, CPort, _IServerEvents_Event) and the CServerClass event members; written in
// tlbimp's form, the GUIDs being those of the coclasses and the source interface.
namespace SerialServer
{
    [System.Runtime.InteropServices.GuidAttribute("AD0C5899-443B-4284-BACF-B5289B301D87")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(CServerClass))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface CServer : IServer, _IServerEvents_Event
    {
    }

    [System.Runtime.InteropServices.GuidAttribute("A29054FA-5795-4248-8A86-0A20598BF844")]
    [System.Runtime.InteropServices.CoClassAttribute(typeof(CPortClass))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface CPort : IPort
    {
    }

    /// <summary>
    /// The event side of CServer. The members are written as the add_/remove_ methods that
    /// _IServerEvents_EventProvider implements.
    /// </summary>
    [System.Runtime.InteropServices.ComEventInterfaceAttribute(typeof(_IServerEvents), typeof(_IServerEvents_EventProvider))]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(16)))]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public interface _IServerEvents_Event
    {
        void add_Exit(_IServerEvents_ExitEventHandler handler);

        void remove_Exit(_IServerEvents_ExitEventHandler handler);

        void add_ClientConnected(_IServerEvents_ClientConnectedEventHandler handler);

        void remove_ClientConnected(_IServerEvents_ClientConnectedEventHandler handler);
    }

    public partial class CServerClass
    {
        public virtual extern void add_Exit(_IServerEvents_ExitEventHandler handler);

        public virtual extern void remove_Exit(_IServerEvents_ExitEventHandler handler);

        public virtual extern void add_ClientConnected(_IServerEvents_ClientConnectedEventHandler handler);

        public virtual extern void remove_ClientConnected(_IServerEvents_ClientConnectedEventHandler handler);
    }

    sealed partial class _IServerEvents_EventProvider
    {
        /// <summary>
        /// Unadvises every sink still attached and releases the connection point (called by Dispose).
        /// </summary>
        public void Finalize()
        {
            System.Threading.Monitor.Enter(this);
            try
            {
                if ((this.m_ConnectionPoint != null))
                {
                    int cnt = this.m_aEventSinkHelpers.Count;
                    for (int index = 0; (index < cnt); index = (index + 1))
                    {
                        _IServerEvents_SinkHelper helper = ((_IServerEvents_SinkHelper)(this.m_aEventSinkHelpers[index]));
                        this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                    this.m_ConnectionPoint = null;
                    this.m_aEventSinkHelpers = null;
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(this);
            }
        }
    }
}
