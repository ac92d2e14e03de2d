/*
 * Tests of the МР600 device object, its configuration, journal and oscilloscope pages, and its
 * oscillogram files. Each test instance builds a Slave from MR600.txt, links it to its own Modbus
 * and creates a device with number 1 and IsConnect true on that link. Dispose closes the link and
 * then disposes the slave. Page tests show the form, then use StandInLink.Pump to wait until the
 * status strip or a device event reports that the exchange has ended, and finally compare the
 * decoded values. Two helpers read the first status item and the DataTable behind a page's only
 * grid.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR600;
using SYREDOR.MR600.New.Configuration.ConfigStruct;
using SYREDOR.MR600.New.Forms;
using SYREDOR.MR600.New.HelpClasses.Osc;
using SYREDOR.MR600.New.Structs.JournalStructs;
using SYREDOR.MR600.Old.Forms;
using SYREDOR.MR600.Old.Osc;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.MR600
{
    /// <summary>The МР600 device and its pages against the device stand-in with images/MR600.txt (firmware 3.05).</summary>
    public class Mr600Tests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly SYREDOR.MR600.MR600 _device;

        public Mr600Tests()
        {
            // The slave is built from the named image, and Connect joins it to _mb before the
            // device is created on that link.
            this._slave = StandInLink.Slave("MR600.txt");
            StandInLink.Connect(this._slave, this._mb);
            // The slave answers number 1, and IsConnect true lets the device exchange at once.
            this._device = new SYREDOR.MR600.MR600(this._mb) { DeviceNumber = 1, IsConnect = true };
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        /// <summary>
        /// Single throws unless the form has exactly one StatusStrip. Its first item carries the
        /// text the page tests poll.
        /// </summary>
        private static string Status(Form form) => ((StatusStrip)form.Controls.OfType<StatusStrip>().Single()).Items[0].Text;

        /// <summary>
        /// The page's only DataGridView is bound to a DataTable whose rows are the records shown.
        /// </summary>
        private static System.Data.DataTable Table(Form form) => (System.Data.DataTable)form.Controls.OfType<DataGridView>().Single().DataSource;

        [Fact]
        public void IdentifiesItselfFromTheStandInImageAndTakesTheV2Pages()
        {
            // LoadVersion reads the identity from the slave. At 3.05 the device lists the V2
            // oscilloscope page.
            StandInLink.LoadVersion(this._device);

            Assert.Equal("MR600", this._device.DeviceType);
            Assert.Equal("3.05", this._device.DeviceVersion);
            Assert.Contains(typeof(Mr600OscilloscopeFormV2), this._device.Forms);
        }

        [Theory]
        // The range entries map to 2.02 and 2.11; below 2.06 the discrete base moves to 0x1800.
        [InlineData("до 2.03", "2.02", 0x1800)]
        [InlineData("с 2.03 по 2.11", "2.11", 0x1900)]
        public void OldVersionsTakeTheOldPages(string chosen, string version, int discretAddress)
        {
            this._device.Info.Version = chosen;
            Type[] forms = this._device.Forms;
            Assert.Equal(version, this._device.DeviceVersion);
            Assert.Contains(typeof(Mr600OscilloscopeForm), forms);
            // For example, "до 2.03" maps to 2.02, which is below 2.06, so the discrete block
            // starts at 0x1800; 2.11 keeps 0x1900.
            Assert.Equal(discretAddress, this._device.DiscretDataBase.StartAddress);
        }

        [Fact]
        public void EachPageOfBothFormsListsOpensWithTheDevice()
        {
            // Offline, as a device added without connection: the pages open without exchanges.
            this._device.IsConnect = false;
            // Connection mode off in the dialog info matches a device added without a connection.
            this._device.DeviceDlgInfo = new DeviceDlgInfo { IsConnectionMode = false };
            // One V2 version and one old version are walked, so both forms lists are covered.
            foreach (string version in new[] { "3.05", "2.11" })
            {
                this._device.Info.Version = version;
                foreach (Type type in this._device.Forms)
                {
                    // As DllLoader does: the tree reads NodeName from an instance made without the device.
                    using (Form blank = (Form)Activator.CreateInstance(type))
                    {
                        Assert.False(string.IsNullOrEmpty(((IFormView)blank).NodeName));
                    }
                    // As FormManager does: the page gets the device through its constructor.
                    using (Form form = (Form)Activator.CreateInstance(type, this._device))
                    {
                        // Show creates the handle and raises Load, so constructor and load errors
                        // of each page fail the test.
                        form.Show();
                        Assert.Equal(typeof(SYREDOR.MR600.MR600), ((IFormView)form).FormDevice);
                    }
                }
            }
        }

        [Fact]
        public void SystemJournalListsTheRecordsBeforeTheEmptyOne()
        {
            using (Mr600SystemJournalFormV2 form = new Mr600SystemJournalFormV2(this._device))
            {
                form.Show();
                // The wait ends once the page reports the journal as read.
                StandInLink.Pump(() => Status(form).StartsWith("Прочитано"));

                // The image holds two records before the empty one. Each row holds the number, the
                // message and the time as the page formats them.
                Assert.Equal(2, Table(form).Rows.Count);
                Assert.Equal(new object[] { "1", "Неисправность вн. шины", "07-03-24 09:05:02:40" }, Table(form).Rows[0].ItemArray);
            }
        }

        [Fact]
        public void AlarmJournalDecodesTheRecordBeforeTheEmptyOne()
        {
            using (AlarmJournalForm form = new AlarmJournalForm(this._device))
            {
                form.Show();
                StandInLink.Pump(() => Status(form).StartsWith("Прочитано"));

                Assert.Equal(1, Table(form).Rows.Count);
                SYREDOR.MR600.MR600.AlarmRecord record = this._device.AlarmJournal[0];
                Assert.Equal("Авария", record.msg);
                Assert.Equal("07-03-24 09:05:02:40", record.time);
                Assert.Equal("U> основная  ABC", record.code);
                // The values are taken from the device's AlarmJournal rather than the grid.
                // Replace makes the decimal sign a comma whatever separator the culture uses.
                Assert.Equal("Ua = 32,00", record.type_value.Replace('.', ','));
                Assert.Equal("50,00", record.F.Replace('.', ','));
            }
        }

        [Fact]
        public void ConfigurationReadsWritesAndKeepsTheSettingsFile()
        {
            using (ConfigurationForm form = new ConfigurationForm(this._device))
            {
                form.Show();
                form.ReadConfiguration();
                // Each part read shows the status, so the wait is for the parts asserted below.
                StandInLink.Pump(() => Status(form) == "Уставки прочитаны" && this._device.TN == 100 && this._device.OutputDispepairTime == 1000UL);
                Assert.Equal("Д1", this._device.ConstraintGroup);
                Assert.Equal(1000UL, this._device.OutputDispepairTime);

                // Serialize writes the settings to a temp file while TN is still 100, so
                // Deserialize can bring that value back.
                string file = Path.GetTempFileName();
                this._device.Serialize(file);
                this._device.TN = 50;
                this._device.SaveInputSignals();
                // The wait ends when word 0x1180 reads 0x3200, which is 50 in the high byte. This
                // shows the new TN reached the slave before the file is loaded.
                StandInLink.Pump(() => this._slave.Memory.Words[0x1180] == 0x3200);
                this._device.Deserialize(file);
                File.Delete(file);
                // TN back at 100 shows that Deserialize restored the file over the written value.
                Assert.Equal(100, this._device.TN);
            }
        }

        [Fact]
        public void CountingListSavesAndLoadsTheComtradeFiles()
        {
            // A hand-made oscillogram of 20 words with Len 4 and SizeReference 5, that is four
            // samples of five words, with factors for the voltages.
            OscJournalStruct journal = new OscJournalStruct { Len = 4, After = 1, SizeReference = 5, Stage = "U>", GetDate = "07/03/2024", GetTime = "09:05:02.040" };
            RomMeasuringStruct factors = new RomMeasuringStruct { RomFactorU = 100, RomFactorUo = 50 };
            ushort[] words = { 0x8000, 0xC000, 0x4000, 0x8000, 0x0005, 0x8000, 0x8000, 0x8000, 0xC000, 0x0000, 0, 0, 0, 0, 1, 0xFFFF, 0x8000, 0x8000, 0x8000, 0x0080 };
            CountingList list = new CountingList(words, journal, factors);
            string file = Path.Combine(Path.GetTempPath(), "mr600osc.cfg");

            list.Save(file);
            CountingList loaded = CountingList.Load(file);

            // The test expects Alarm 3 for Len 4 and After 1, and the date and time joined by a
            // space.
            Assert.Equal(3, loaded.Alarm);
            Assert.Equal("07/03/2024 09:05:02.040", loaded.DateAndTime);
            for (int i = 0; i < 4; i++)
            {
                // Each of the four voltage channels is rounded to six places and compared within
                // 1e-3.
                Assert.Equal(list.Voltage[i], loaded.Voltage[i].Select(v => Math.Round(v, 6)).ToArray(), new ToleranceComparer());
            }
            Assert.Equal(list.Discrets.Select(d => d.ToArray()).ToArray(), loaded.Discrets);
        }

        [Fact]
        public void OscillogramThatCannotBeReadIsReportedOnItsPage()
        {
            // A second МР600 on the link, which nothing answers.
            SYREDOR.MR600.MR600 silent = new SYREDOR.MR600.MR600(this._mb) { DeviceNumber = 2, IsConnect = true };
            using (Mr600OscilloscopeFormV2 form = new Mr600OscilloscopeFormV2(silent))
            {
                form.Show();
                // LoadOscillogram is private and is invoked by reflection with index 0 and a
                // journal entry of four samples.
                typeof(Mr600OscilloscopeFormV2).GetMethod("LoadOscillogram", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(form, new object[] { 0, new OscJournalStruct { Len = 4, SizeReference = 5 } });

                // Device 2 gets no answer, so the wait ends only when the page shows the failure
                // text.
                StandInLink.Pump(() => Status(form) == "Невозможно прочитать осциллограмму");
            }
        }

        private class ToleranceComparer : System.Collections.Generic.IEqualityComparer<double>
        {
            /// <summary>
            /// Equals uses an absolute tolerance of 1e-3.
            /// </summary>
            public bool Equals(double a, double b) => Math.Abs(a - b) < 1e-3;

            /// <summary>
            /// Every value hashes to 0, so values within the tolerance never land in different
            /// buckets and only Equals decides.
            /// </summary>
            public int GetHashCode(double d) => 0;
        }

        [Fact]
        public void AlarmRelayTypedOnThePageIsWritten()
        {
            using (ConfigurationForm form = new ConfigurationForm(this._device))
            {
                // Reading Handle creates the form and its property grid without showing it.
                IntPtr handle = form.Handle;
                GridItem item = form.Controls.OfType<PropertyGrid>().Single().SelectedGridItem;
                // The loop walks up from the selected item to the root, from which the category
                // and the relay are found by label.
                for (; item.Parent != null; item = item.Parent) { }
                item = item.GridItems.Cast<GridItem>().Single(i => i.Label == "Выходные сигналы").GridItems.Cast<GridItem>().Single(i => i.Label == "Реле авария");
                // Typed in as the grid takes it (Mono's grid entry).
                Assert.True((bool)item.GetType().GetMethod("SetValue").Invoke(item, new object[] { "Резерв", null }));
                bool written = false;
                // The flag is set when the device reports the output signals written, and Pump
                // waits for it.
                this._device.OutputSignalsSaveOK += o => written = true;
                this._device.SaveOutputSignals();
                StandInLink.Pump(() => written);
            }
            // The relay entry is word 4 after 0x1198 and must hold the index of the typed name in
            // Strings.All.
            Assert.Equal(SYREDOR.MR600.Old.HelpClasses.Strings.All.IndexOf("Резерв"), this._slave.Memory.Words[0x1198 + 4]);
        }

        [Fact]
        public void OutOfRangeSignalsReadAsTheLastEntryOfTheirList()
        {
            // TN fault 20 is past the discrete list; relay signal 202 is one past the list of all signals.
            this._slave.Memory.Words[0x1187] = 20;
            // The flag is set when the input signals have been loaded, so the asserts read values
            // decoded from the changed word.
            bool read = false;
            this._device.InputSignalsLoadOK += o => read = true;
            this._device.LoadInputSignals();
            StandInLink.Pump(() => read);

            Assert.Equal("XXXXX", this._device.TN_Dispepair);
            // A relay signal equal to Strings.All.Count, one past the last index, must read the
            // same last entry as the TN fault.
            Assert.Equal("XXXXX", new SYREDOR.MR600.MR600.OutputReleItem((ushort)SYREDOR.MR600.Old.HelpClasses.Strings.All.Count, 0).SignalString);
        }
    }
}
