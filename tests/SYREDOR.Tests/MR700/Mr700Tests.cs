/*
 * Tests of the MR700 and MR730 devices, each against a slave loaded from the named image, with
 * Connect making a fresh slave and device for each test. A local Pump drives the WinForms message
 * loop until a condition holds or 20 seconds pass. On failure, it reports every open form's title
 * and status text. The tests check version identification, that every page opens both with and
 * without a device, journal reading and decoding, and configuration read, write and file round
 * trips.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Forms.Structures;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.MR700
{
    /// <summary>МР700 and МР730 and their pages against the device stand-in with images/MR700.txt and MR730.txt.</summary>
    public class Mr700Tests : IDisposable
    {
        private Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();

        private T Connect<T>(string image) where T : global::SYREDOR.Devices.Device
        {
            // The image path is resolved from the test binary's folder, and _slave is replaced on
            // every call, so Dispose frees only the last one.
            this._slave = new Slave(Memory.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../stubs/DeviceStandIn/images/" + image)), 0, 1);
            StandInLink.Connect(this._slave, this._mb);
            // The device type must have a constructor that takes the Modbus link.
            T device = (T)Activator.CreateInstance(typeof(T), this._mb);
            device.DeviceNumber = 1;
            device.IsConnect = true;
            return device;
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            // The null check covers a test that never called Connect.
            this._slave?.Dispose();
        }

        private static void Pump(Func<bool> done)
        {
            Stopwatch watch = Stopwatch.StartNew();
            // Messages are pumped every 10 ms, for 20 seconds at most.
            while (!done() && watch.ElapsedMilliseconds < 20000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            // The condition is checked once more after the loop, so a timeout fails with each open
            // form's title and status.
            Assert.True(done(), string.Join("; ", Application.OpenForms.Cast<Form>().Select(f => f.Text + ": " + Status(f))));
        }

        /// <summary>
        /// Every form passed in must hold exactly one StatusStrip, or Single throws.
        /// </summary>
        private static string Status(Form form) => form.Controls.OfType<StatusStrip>().Single().Items[0].Text;

        private static void OpenEach(global::SYREDOR.Devices.Device device, Type[] forms)
        {
            foreach (Type type in forms)
            {
                // Each page must also build with no device and still report a non-empty node name.
                using (Form blank = (Form)Activator.CreateInstance(type))
                {
                    Assert.False(string.IsNullOrEmpty(((IFormView)blank).NodeName));
                }
                using (Form form = (Form)Activator.CreateInstance(type, device))
                {
                    form.Show();
                    // One DoEvents pass lets the shown page handle its first messages before the
                    // check.
                    Application.DoEvents();
                    Assert.Equal(device.GetType(), ((IFormView)form).FormDevice);
                }
            }
        }

        [Fact]
        public void Mr700IdentifiesItselfAndEachPageOfBothVersionsOpens()
        {
            var device = this.Connect<SYREDOR.MR700.MR700>("MR700.txt");
            StandInLink.LoadVersion(device);
            Assert.Equal("MR700", device.DeviceType);
            Assert.Equal("1.17", device.DeviceVersion);
            Assert.Contains(typeof(SYREDOR.MR700.Version1.ConfigurationForm), device.Forms);

            // The pages are opened with the device marked disconnected.
            device.IsConnect = false;
            OpenEach(device, device.Forms);
            // Moving to version 2.05 switches Forms to the Version2 pages, and they are opened
            // too.
            device.Info.Version = "2.05";
            Assert.Contains(typeof(SYREDOR.MR700.Version2.AlarmJournal.Mr700AlarmJournalForm), device.Forms);
            OpenEach(device, device.Forms);
        }

        [Fact]
        public void Mr700JournalsListTheRecordsBeforeTheEmptyOne()
        {
            var device = this.Connect<SYREDOR.MR700.MR700>("MR700.txt");
            using (var form = new SYREDOR.MR700.Version1.SystemJournalForm(device))
            {
                form.Show();
                Pump(() => Status(form).StartsWith("Прочитано"));
                Assert.Equal(2, form.Table.Rows.Count);
                // The journal shows its date as year-month-day, "24-03-07".
                Assert.Equal(new object[] { "1", "Рестарт устройства", "24-03-07 09:05:02:40" }, form.Table.Rows[0].ItemArray);
            }
            // The alarm chain is answered by the branch the handler lacked (LoadALRecord).
            using (var form = new SYREDOR.MR700.Version1.AlarmJournal.Mr700OldAlarmJournalForm(device))
            {
                form.Show();
                Pump(() => Status(form).StartsWith("Прочитано"));
                AlarmRecord record = device.AlarmJournal[0];
                Assert.Equal("Авария", record.msg);
                Assert.Equal("07-03-24 09:05:02:40", record.time);
                Assert.Equal("5 основная  ABC", record.code);
                // Swapping '.' for ',' makes the check work whatever the current culture's decimal
                // separator.
                Assert.Equal("Ia = 5,00", record.type_value.Replace('.', ','));
                Assert.Equal("50,00", record.F.Replace('.', ','));
            }
        }

        [Fact]
        public void Mr700V2AlarmJournalStructDecodesTheSameRecords()
        {
            var device = this.Connect<SYREDOR.MR700.MR700>("MR700.txt");
            device.Info.Version = "2.05";
            using (var form = new SYREDOR.MR700.Version2.AlarmJournal.Mr700AlarmJournalForm(device))
            {
                form.Show();
                Pump(() => Status(form).StartsWith("Прочитано"));
                var record = device.Mr700DeviceV2Prop.AlarmRecord.Value.Records[0];
                Assert.Equal("Авария", record.Message);
                Assert.Equal("ABC", record.TypeDamage);
                // The second record is the empty one that ends the journal.
                Assert.True(device.Mr700DeviceV2Prop.AlarmRecord.Value.Records[1].IsEmpty);
            }
        }

        [Fact]
        public void Mr700ConfigurationReadsWritesAndKeepsTheWholeSettingsFile()
        {
            var device = this.Connect<SYREDOR.MR700.MR700>("MR700.txt");
            using (var form = new SYREDOR.MR700.Version1.ConfigurationForm(device))
            {
                bool engine = false, tok = false;
                device.EngineDefensesLoadOk += o => engine = true;
                device.TokDefensesLoadOK += o => tok = true;
                form.Show();
                // The test waits for both defense loads and for AVR_Blocking to have been read as
                // "Д1".
                Pump(() => engine && tok && device.AVR_Blocking == "Д1");
                Assert.Equal((ushort)60, device.EngineHeatingTime);
                Assert.Equal((ushort)0x11, device.TokDefensesMain.ToUshort2()[0]);
                Assert.Equal("Д1", device.OutputRele[0].SignalString);

                device.AVR_Blocking = "Д3";
                device.SaveAutomaticsPage();
                // The write of the automatics page is known to have arrived once word 0x12A9 holds
                // 6.
                Pump(() => this._slave.Memory.Words[0x12A9] == 6);

                // Deserialize puts the whole second current-defense block back (it took only half).
                string file = Path.GetTempFileName();
                // Word 79 is the last of the 80, in the half the comment says was once lost.
                device.TokDefensesMain.Values[79] = 7;
                device.Serialize(file);
                // Zeroing the buffer means only Deserialize can bring back the 7.
                device.TokDefensesMain.SetBuffer(new ushort[80]);
                device.Deserialize(file);
                File.Delete(file);
                Assert.Equal((ushort)7, device.TokDefensesMain.Values[79]);
                Assert.Equal("Д3", device.AVR_Blocking);
            }
        }

        [Fact]
        public void Mr730JournalsConfigurationAndPagesWorkAgainstTheStandIn()
        {
            var device = this.Connect<SYREDOR.MR730.MR730>("MR730.txt");
            StandInLink.LoadVersion(device);
            Assert.Equal("MR730", device.DeviceType);
            using (var form = new SYREDOR.MR730.SystemJournalForm(device))
            {
                form.Show();
                Pump(() => Status(form).StartsWith("Прочитано"));
                Assert.Equal(2, form.Table.Rows.Count);
            }
            using (var form = new SYREDOR.MR730.AlarmJournalForm(device))
            {
                form.Show();
                Pump(() => Status(form).StartsWith("Прочитано"));
                Assert.Equal("Авария", device.AlarmJournal[0].msg);
            }
            bool engine = false;
            device.EngineDefensesLoadOk += o => engine = true;
            using (var form = new SYREDOR.MR730.ConfigurationForm(device))
            {
                form.Show();
                Pump(() => engine && Status(form) == "Уставки прочитаны");
            }
            string file = Path.GetTempFileName();
            device.Serialize(file);
            // EngineDefenses is zeroed, so the 60 checked below can only come from the file.
            device.EngineDefenses.SetBuffer(new ushort[19]);
            device.Deserialize(file);
            File.Delete(file);
            // A companion .xml file with the same stem is deleted as well.
            File.Delete(Path.ChangeExtension(file, ".xml"));
            Assert.Equal((ushort)60, device.EngineDefenses.Values[0]);

            device.IsConnect = false;
            // Every non-abstract IFormView type in the MR730 assembly that has a constructor
            // taking MR730 is opened.
            OpenEach(device, typeof(SYREDOR.MR730.MR730).Assembly.GetTypes().Where(t => typeof(IFormView).IsAssignableFrom(t) && !t.IsAbstract && t.GetConstructor(new[] { typeof(SYREDOR.MR730.MR730) }) != null).ToArray());
        }
    }
}
