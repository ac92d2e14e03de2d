// Stand-in for the outside library Unicon.Common (no registry serves it): carries a device's data provider.
using System.Net;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Interfaces;
using Unicon.Common.Interfaces;

namespace Unicon.Common
{
    public class DataProviderContainer
    {
        public IDataProvider DataProvider { get; set; }
    }

    public class DataProviderFactory : IDataProviderFactory
    {
        public IDataProvider CreateDataProviderTcp(IPEndPoint endPoint, byte deviceNumber)
        {
            return new TcpDataProvider(endPoint, deviceNumber);
        }

        public IDataProvider CreateDataProviderRtu(IRTUConnection connection, byte deviceNumber)
        {
            return new RtuDataProvider(connection, deviceNumber);
        }
    }
}
