// Stand-in for the outside library Unicon.Common (no registry serves it): a Modbus RTU connection on a
// serial port, as SYREDOR.MBServer.Modbus uses it.
using Unicon.Common.Connection.Queries;

namespace Unicon.Common.Connection
{
    public interface IRTUConnection
    {
        /// <summary>Set by the user of the connection when the port could not be opened.</summary>
        bool Invalid { get; set; }
        bool Opened { get; }
        int PortNum { get; }
        uint BaudeRate { get; }
        void Open();
        void Close();
        /// <summary>Drops whatever bytes wait in the port's buffers.</summary>
        void PurgeCOM();
        /// <summary>Sends the query's frame and gives the answer, or null when nothing came in time.</summary>
        void ProcessQuery(Query query, out byte[] answer);
    }
}
