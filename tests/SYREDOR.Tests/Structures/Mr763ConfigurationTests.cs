/*
 * Serializes an MR763 configuration to XML and checks that the output names the device type in its
 * own element, although the test sets only the device number.
 */
using System.IO;
using System.Xml.Serialization;
using SYREDOR.Mr763.Version1.Configuration.Structures;
using Xunit;

namespace SYREDOR.Tests.Structures
{
    public class Mr763ConfigurationTests
    {
        [Fact]
        public void ConfigurationFileCarriesDeviceType()
        {
            StringWriter file = new StringWriter();
            new XmlSerializer(typeof(ConfigurationStruct)).Serialize(file, new ConfigurationStruct { DeviceNumber = "1" });

            Assert.Contains("<Тип_устройства>МР763</Тип_устройства>", file.ToString());
        }
    }
}
