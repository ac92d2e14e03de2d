// Stand-in for the outside library Unicon.Common (no registry serves it): the way to one device's data, on
// a TCP end point or a serial RTU connection, at a Modbus address.
using System.Net;

namespace Unicon.Common.Connection.Interfaces
{
    public interface IDataProvider
    {
        byte DeviceNumber { get; }
    }

    public class TcpDataProvider : IDataProvider
    {
        public TcpDataProvider(IPEndPoint endPoint, byte deviceNumber)
        {
            this.EndPoint = endPoint;
            this.DeviceNumber = deviceNumber;
        }

        public IPEndPoint EndPoint { get; }
        public byte DeviceNumber { get; }
    }

    public class RtuDataProvider : IDataProvider
    {
        public RtuDataProvider(IRTUConnection connection, byte deviceNumber)
        {
            this.Connection = connection;
            this.DeviceNumber = deviceNumber;
        }

        public IRTUConnection Connection { get; }
        public byte DeviceNumber { get; }
    }
}
