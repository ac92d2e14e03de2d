// Stand-in for the outside library Unicon.Common (no registry serves it): makes the data provider of a device
// from its Modbus TCP end point or its serial RTU connection (see SYREDOR.Devices.Device.ToDataProviderContainer).
using System.Net;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Interfaces;

namespace Unicon.Common.Interfaces
{
    public interface IDataProviderFactory
    {
        IDataProvider CreateDataProviderTcp(IPEndPoint endPoint, byte deviceNumber);
        IDataProvider CreateDataProviderRtu(IRTUConnection connection, byte deviceNumber);
    }
}
