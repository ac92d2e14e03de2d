using DeviceStandIn;
using SYREDOR.Devices;
using Xunit;

namespace SYREDOR.Tests.Devices
{
    public class DeviceTests
    {
        [Fact]
        public void LoadVersionIdentifiesTheDeviceFromItsIdentificationWords()
        {
            // The identification text sits at word address 0x500. The expected type joins the
            // first two space-separated words of this text, and the version is its fifth word.
            Memory image = Memory.Parse("0500: \"MR 761 AB 1 3.08 X T4N5D18R19\"\n");
            using (Slave slave = new Slave(image, 0, 1))
            {
                MBServer.Modbus mb = new MBServer.Modbus();
                StandInLink.Connect(slave, mb);
                Device device = new Device(mb) { DeviceNumber = 1 };

                StandInLink.LoadVersion(device);

                // The Modbus is disposed before the asserts, so the values checked are those
                // LoadVersion left on the device.
                mb.Dispose();
                Assert.Equal("MR761", device.DeviceType);
                Assert.Equal("3.08", device.DeviceVersion);
                // D18 of an MR761 means an arc sensor: its 8 inputs are added to the plant.
                Assert.True(device.ArcSensor);
                Assert.Equal("T4N5D26R19", device.DevicePlant);
            }
        }

        [Fact]
        public void AReplyOfFourWordsIsIdentified()
        {
            DeviceInfo info = new DeviceInfo();
            // The reply is padded with spaces to 64 bytes. With only four words, the type is the
            // first word and the version the last.
            info.InitVersion(System.Text.Encoding.ASCII.GetBytes("LM65 A 0 1.02".PadRight(64)));
            Assert.Equal("LM65", info.Name);
            Assert.Equal("1.02", info.Version);
        }

        [Fact]
        public void CorrectPlantUndoesTheArcSensorAlias()
        {
            DeviceInfo info = new DeviceInfo { Name = "MR761", Version = "3.08", Plant = "T4N5D26R19", ArcSensor = true };
            info.Plant = info.PsevdoPlant;
            Assert.Equal("T4N5D18(O3)R19", info.Plant);
            info.CorrectPlant();
            Assert.Equal("T4N5D26R19", info.Plant);
        }
    }
}
