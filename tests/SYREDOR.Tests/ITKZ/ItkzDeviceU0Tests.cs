using System;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Interfaces;
using SYREDOR.ITKZ_3U0;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.ITKZ
{
    public class ItkzDeviceU0Tests
    {
        private static ItkzDeviceU0 Connect(Slave slave)
        {
            TcpConnection tcp = new TcpConnection("127.0.0.1", slave.Port, 1000);
            tcp.SocketConnection();
            MBServer.Modbus mb = new MBServer.Modbus();
            mb.SetNetworkConnection(tcp.Socket, ModbusType.ModbusTcp);
            return new ItkzDeviceU0(mb) { DeviceNumber = 1 };
        }

        [Theory]
        [InlineData("003F: 0531", "5.3.1")]
        // A version word of 0 is the oldest firmware, the first entry of Versions.
        [InlineData("003F: 0000", "до 5.2.5")]
        public void LoadVersionReadsTheVersionWordAsHexDigits(string image, string version)
        {
            using (Slave slave = new Slave(Memory.Parse(image + "\n"), 0, 1))
            {
                slave.Start();
                ItkzDeviceU0 device = Connect(slave);
                ManualResetEventSlim done = new ManualResetEventSlim();
                // The event is raised once the version has been read. The test blocks on it, up to
                // 10 s, before it checks anything.
                device._versionOk += o => done.Set();

                device.LoadVersion(device);

                Assert.True(done.Wait(10000));
                // The link is disposed before the asserts, so a failed assert does not leave it
                // open.
                device.MB.Dispose();
                Assert.Equal("ITKZ_3U0", device.Info.Name);
                // The word's hex digits become the version, so 0x0531 reads as "5.3.1".
                Assert.Equal(version, device.DeviceVersion);
            }
        }

        [Fact]
        public void EachPageOfFormsOpensWithTheDevice()
        {
            // The Modbus object is never connected. Here each page only needs the device object in
            // its constructor.
            ItkzDeviceU0 device = new ItkzDeviceU0(new MBServer.Modbus()) { DeviceNumber = 1 };
            foreach (Type type in device.Forms)
            {
                // As FormManager does: the page gets the device through its constructor.
                using (Form form = (Form)Activator.CreateInstance(type, device))
                {
                    // Reading Handle creates the window handle without showing the form, so code
                    // that runs when the handle is made is exercised too.
                    IntPtr handle = form.Handle;
                    Assert.Equal(typeof(ItkzDeviceU0), ((IFormView)form).FormDevice);
                }
            }
        }
    }
}
