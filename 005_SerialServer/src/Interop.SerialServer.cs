#pragma warning disable CS1591

namespace SerialServer
{
    /// <summary>
    /// Every IManager member returns nothing. Kill and FireExit take no arguments, and the other
    /// two pick a port by a byte, so port numbers run from 0 to 255.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("0B5CBBA4-7E0C-48F2-B806-6C96B4462AC1")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IManager
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Kill();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void FireExit();
        
        /// <summary>
        /// SerializePort and DeserializePort take the same single byte, so a caller names the port
        /// identically for both.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void SerializePort([System.Runtime.InteropServices.In()] byte PortNum);
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void DeserializePort([System.Runtime.InteropServices.In()] byte PortNum);
    }
    
    /// <summary>
    /// Outgoing event interface. CServerClass lists it in ComSourceInterfacesAttribute, and
    /// _IServerEvents_SinkHelper implements it to receive these calls.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4096)))]
    [System.Runtime.InteropServices.GuidAttribute("58C95DA8-F6A4-440D-8836-C600D8CA1AAF")]
    [System.Runtime.InteropServices.InterfaceTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface _IServerEvents
    {
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Exit();
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void ClientConnected();
    }
    
    /// <summary>
    /// ComVisible(false) keeps these handler types out of what COM sees. They take no arguments,
    /// matching the parameterless Exit and ClientConnected methods they stand in for.
    /// </summary>
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IServerEvents_ExitEventHandler();
    
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public delegate void _IServerEvents_ClientConnectedEventHandler();
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("AD0C5899-443B-4284-BACF-B5289B301D87")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IServer
    {
        /// <summary>
        /// The returned COM pointer is marshalled as an interface and surfaced as CPort, so the
        /// caller gets a typed port object rather than a raw pointer.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        CPort GetPort([System.Runtime.InteropServices.In()] byte PortNum);
        
        /// <summary>
        /// Like GetPort, but it also passes a uint clientID alongside the port number.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        CPort GetNamedPort([System.Runtime.InteropServices.In()] byte PortNum, [System.Runtime.InteropServices.In()] uint clientID);
        
        /// <summary>
        /// The names come back through an out System.Array. The signature does not fix the element
        /// type, so callers must check or cast each element.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void GetClientNames([System.Runtime.InteropServices.In()] byte PortNum, out System.Array names);
    }
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("A29054FA-5795-4248-8A86-0A20598BF844")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IPort
    {
        
        /// <summary>
        /// limit is an int and the result is an untyped System.Array. Its length and element type
        /// are whatever the COM side returns.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        System.Array Read([System.Runtime.InteropServices.In()] int limit);
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        void Write([System.Runtime.InteropServices.In()] System.Array buffer);
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        void Open();
        
        /// <summary>
        /// Sends writeBuffer and returns a fresh array in one call. countIn is passed through as an
        /// int alongside the buffer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        System.Array WriteRead([System.Runtime.InteropServices.In()] System.Array writeBuffer, [System.Runtime.InteropServices.In()] int countIn);
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void Close();
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void SystemClose();
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        void Start();
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void Stop();
        
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        void PurgeCOM();
    }
    
    /// <summary>
    /// Each member addresses data by devNum, address and size as uint values. The reads return
    /// their data through out arrays, while WriteBit sends a single byte value.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(4160)))]
    [System.Runtime.InteropServices.GuidAttribute("1E51D0CD-E5C2-4E5F-894D-944CDBB7E63C")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    public interface IMB1Port
    {
        
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void ReadWords([System.Runtime.InteropServices.In()] uint devNum, [System.Runtime.InteropServices.In()] uint address, [System.Runtime.InteropServices.In()] uint size, out System.Array m);
        
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void WriteWords([System.Runtime.InteropServices.In()] uint devNum, [System.Runtime.InteropServices.In()] uint address, [System.Runtime.InteropServices.In()] uint size, [System.Runtime.InteropServices.In()] System.Array data);
        
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void ReadBits([System.Runtime.InteropServices.In()] uint devNum, [System.Runtime.InteropServices.In()] uint address, [System.Runtime.InteropServices.In()] uint size, out System.Array m);
        
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void WriteBit([System.Runtime.InteropServices.In()] uint devNum, [System.Runtime.InteropServices.In()] uint address, [System.Runtime.InteropServices.In()] byte byteValue);
    }
    
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.ComSourceInterfacesAttribute("SerialServer._IServerEvents\0\0")]
    [System.Runtime.InteropServices.GuidAttribute("99B57D37-B4FA-40AE-8CB0-A93C99D89292")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public partial class CServerClass : IServer, CServer, _IServerEvents_Event, IManager
    {
        /// <summary>
        /// extern members with no body are routed by the runtime through COM to the object created
        /// for this class's Guid. The DispIds repeat those on IServer, so late-bound callers reach
        /// the same members.
        /// </summary>
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        public virtual extern CPort GetPort([System.Runtime.InteropServices.In()] byte PortNum);
        
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        public virtual extern CPort GetNamedPort([System.Runtime.InteropServices.In()] byte PortNum, [System.Runtime.InteropServices.In()] uint clientID);
        
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        public virtual extern void GetClientNames([System.Runtime.InteropServices.In()] byte PortNum, out System.Array names);
        
        /// <summary>
        /// Kill, FireExit, SerializePort and DeserializePort fulfil IManager on the same COM object
        /// that serves IServer.
        /// </summary>
        public virtual extern void Kill();
        
        public virtual extern void FireExit();
        
        public virtual extern void SerializePort([System.Runtime.InteropServices.In()] byte PortNum);
        
        public virtual extern void DeserializePort([System.Runtime.InteropServices.In()] byte PortNum);
    }
    
    /// <summary>
    /// Coclass wrapper for a port: the same object answers both the IPort and the IMB1Port calls.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(((short)(2)))]
    [System.Runtime.InteropServices.GuidAttribute("AE5991A6-99FB-4F3D-A060-9812D6EBC515")]
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public class CPortClass : IPort, CPort, IMB1Port
    {
        /// <summary>
        /// Each IPort member here carries the DispId declared on IPort, keeping dispatch calls and
        /// vtable calls on the same member.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(7)]
        public virtual extern System.Array Read([System.Runtime.InteropServices.In()] int limit);
        
        [System.Runtime.InteropServices.DispIdAttribute(8)]
        public virtual extern void Write([System.Runtime.InteropServices.In()] System.Array buffer);
        
        [System.Runtime.InteropServices.DispIdAttribute(9)]
        public virtual extern void Open();
        
        [System.Runtime.InteropServices.DispIdAttribute(10)]
        public virtual extern System.Array WriteRead([System.Runtime.InteropServices.In()] System.Array writeBuffer, [System.Runtime.InteropServices.In()] int countIn);
        
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        public virtual extern void Close();
        
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        public virtual extern void SystemClose();
        
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        public virtual extern void Start();
        
        [System.Runtime.InteropServices.DispIdAttribute(16)]
        public virtual extern void Stop();
        
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        public virtual extern void PurgeCOM();
        
        /// <summary>
        /// These four IMB1Port members are extern as well, so every call goes straight through COM
        /// with the uint and array arguments marshalled as declared.
        /// </summary>
        public virtual extern void ReadWords([System.Runtime.InteropServices.In()] uint devNum, [System.Runtime.InteropServices.In()] uint address, [System.Runtime.InteropServices.In()] uint size, out System.Array m);
        
        public virtual extern void WriteWords([System.Runtime.InteropServices.In()] uint devNum, [System.Runtime.InteropServices.In()] uint address, [System.Runtime.InteropServices.In()] uint size, [System.Runtime.InteropServices.In()] System.Array data);
        
        public virtual extern void ReadBits([System.Runtime.InteropServices.In()] uint devNum, [System.Runtime.InteropServices.In()] uint address, [System.Runtime.InteropServices.In()] uint size, out System.Array m);
        
        public virtual extern void WriteBit([System.Runtime.InteropServices.In()] uint devNum, [System.Runtime.InteropServices.In()] uint address, [System.Runtime.InteropServices.In()] byte byteValue);
    }
    
    /// <summary>
    /// Receives the server's event calls and turns each one into a managed delegate invocation. Its
    /// type library flag marks it hidden.
    /// </summary>
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    public sealed class _IServerEvents_SinkHelper :  _IServerEvents
    {
        
        /// <summary>
        /// Public delegate field for Exit; null means no handler. A combined delegate runs every
        /// handler in its invocation list when Exit fires.
        /// </summary>
        public _IServerEvents_ExitEventHandler m_ExitDelegate;
        
        /// <summary>
        /// Same role as m_ExitDelegate, but for ClientConnected.
        /// </summary>
        public _IServerEvents_ClientConnectedEventHandler m_ClientConnectedDelegate;
        
        /// <summary>
        /// The constructor sets this int to 0; nothing else in this class reads or changes it.
        /// </summary>
        public int m_dwCookie;
        
        public void Exit()
        {
            // A null field means no handler is attached, so an Exit that arrives then is dropped
            // without an exception.
            if ((this.m_ExitDelegate != null))
            {
                // Runs on whatever thread the COM call arrives on; an exception thrown by a
                // handler propagates back out of Exit.
                this.m_ExitDelegate();
            }
            else
            {
                return;
            }
        }
        
        public void ClientConnected()
        {
            // Same null guard as Exit, so a ClientConnected with no handler attached does nothing.
            if ((this.m_ClientConnectedDelegate != null))
            {
                this.m_ClientConnectedDelegate();
            }
            else
            {
                return;
            }
        }
        
        /// <summary>
        /// The internal constructor means only code in this assembly can create a sink. Each one
        /// starts with no handlers and a zero cookie.
        /// </summary>
        internal _IServerEvents_SinkHelper()
        {
            this.m_dwCookie = 0;
            this.m_ExitDelegate = null;
            this.m_ClientConnectedDelegate = null;
        }
    }
}

#pragma warning restore CS1591
