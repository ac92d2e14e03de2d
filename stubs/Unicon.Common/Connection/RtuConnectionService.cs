// Stand-in for the outside library Unicon.Common (no registry serves it): settings of the serial ports
// already in use, resolved through DependencyInjection.StaticContainer.
using System.Collections.Generic;
using System.Linq;

namespace Unicon.Common.Connection
{
    public interface IRtuConnectionService
    {
        /// <summary>Raises the answer timeout of serial port portNum to timeout ms if it is lower.</summary>
        void SetMaxTimeoutIfLess(int portNum, int timeout);

        /// <summary>Reads the settings again for the open connections on the named ports.</summary>
        void TryUpdateExistingPortsConfiguration(List<string> portNames);
    }

    public class RtuConnectionService : IRtuConnectionService
    {
        public void SetMaxTimeoutIfLess(int portNum, int timeout)
        {
            foreach (RtuConnection connection in RtuConnectionResolver.Existing.Where(c => c.PortNum == portNum && c.Timeout < timeout))
            {
                connection.Timeout = timeout;
            }
        }

        public void TryUpdateExistingPortsConfiguration(List<string> portNames)
        {
            foreach (RtuConnection connection in RtuConnectionResolver.Existing.Where(c => portNames.Contains(c.PortName)))
            {
                connection.ApplySettings();
            }
        }
    }
}
