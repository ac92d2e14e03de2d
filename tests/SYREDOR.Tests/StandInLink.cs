using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests
{
    public static class StandInLink
    {
        /// <summary>The stand-in over a memory image of stubs/DeviceStandIn/images, not started yet</summary>
        public static Slave Slave(string image) =>
            new Slave(Memory.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/DeviceStandIn/images/" + image)), 0, 1);

        /// <summary>Starts the stand-in and links the Modbus to it over Modbus TCP, as the connection dialog does</summary>
        public static void Connect(Slave slave, Modbus mb)
        {
            slave.Start();
            TcpConnection tcp = new TcpConnection("127.0.0.1", slave.Port, 1000);
            tcp.SocketConnection();
            mb.SetNetworkConnection(tcp.Socket, ModbusType.ModbusTcp);
        }

        /// <summary>Reads the identification of the device, as the tree does when the device is added</summary>
        public static void LoadVersion(Device device)
        {
            ManualResetEventSlim done = new ManualResetEventSlim();
            device._versionOk += o =>
            {
                device.InitVersion();
                done.Set();
            };
            device.LoadVersion(device);
            Assert.True(done.Wait(10000));
        }

        /// <summary>Pumps the form messages until done holds (20 s at most)</summary>
        public static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(done());
        }

        /// <summary>
        /// Removes the queries left in the queue and lets the exchange drain before the link is
        /// closed: a query that fails after the stand-in stops makes the exchange thread reconnect
        /// and show a message box, which Mono's WinForms does not survive off the UI thread.
        /// </summary>
        public static void Close(Modbus mb)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!mb.IsQueryListEmpty && watch.ElapsedMilliseconds < 5000)
            {
                try
                {
                    foreach (var query in mb.GetQueryByExpression(".*"))
                    {
                        mb.RemoveQuery(query.name);
                    }
                }
                catch (System.InvalidOperationException)
                {
                    // The exchange thread changed the queue meanwhile: look again.
                }
                Thread.Sleep(50);
            }
            // The exchange thread ends once it finds the queue empty; the link closes after it.
            ((Thread)typeof(Modbus).GetField("exchange", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(mb))?.Join(5000);
            mb.Dispose();
        }
    }
}
