using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.MR761;
using SYREDOR.MR761.Pages;
using SYREDOR.MR761.Version2.AlarmJournal.Structures;
using SYREDOR.MR761.Version300.Emulation;
using SYREDOR.MR761.Version300.Measuring.Structures;
using SYREDOR.Tests.Structures;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.MR761
{
    /// <summary>The МР761 (below 3.09) device and its pages against the device stand-in with images/MR761.txt (firmware 3.07).</summary>
    public class Mr761Tests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly SYREDOR.MR761.MR761 _device;

        public Mr761Tests()
        {
            this._slave = StandInLink.Slave("MR761.txt");
            StandInLink.Connect(this._slave, this._mb);
            // The device is addressed as unit 1 and marked connected before LoadVersion, which
            // fills DeviceType, DeviceVersion and DevicePlant from the image.
            this._device = new SYREDOR.MR761.MR761(this._mb) { DeviceNumber = 1, IsConnect = true, DeviceDlgInfo = new DeviceDlgInfo() };
            StandInLink.LoadVersion(this._device);
        }

        public void Dispose()
        {
            // The Modbus link is closed before the slave it talks to is disposed.
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        [Fact]
        public void IdentifiesItselfFromTheStandInImageAndPicksTheLayoutOfItsVersion()
        {
            Assert.Equal("MR761", this._device.DeviceType);
            Assert.Equal("3.07", this._device.DeviceVersion);
            Assert.Equal("T4N4D42R32", this._device.DevicePlant);
            // Forms is read before the V2 checks below, which expect the structures of the 3.07
            // layout to be in place.
            Type[] forms = this._device.Forms;

            // 3.07: the 3.07 configuration, the 3.04+ discrete base and, at 64 words a block, the journals read by record.
            Assert.Contains(typeof(Mr761ConfigurationForm307), forms);
            Assert.Contains(typeof(Mr761AlarmJournalFormV3), forms);
            Assert.Contains(typeof(SYREDOR.MR761.Version300.FilesSharing.FilesSharingForm), forms);
            // DiscretV304 is built while ConfigurationV304 stays null: 3.07 uses the 3.04+
            // discrete base but the 3.07 configuration.
            Assert.NotNull(this._device.V2.DiscretV304);
            Assert.Null(this._device.V2.ConfigurationV304);
            Assert.NotNull(this._device.V2.AllSystemJournal64);
        }

        [Fact]
        public void EachPageOfTheFormsListOpensWithTheDevice()
        {
            // As DllLoader does: every node type of the plug-in is made without the device for its name.
            foreach (Type type in typeof(SYREDOR.MR761.MR761).Assembly.GetTypes().Where(t => typeof(INodeView).IsAssignableFrom(t)))
            {
                // Every node type must construct without arguments and give a non-empty NodeName,
                // or the test fails before any page opens.
                Assert.False(string.IsNullOrEmpty(((INodeView)Activator.CreateInstance(type)).NodeName));
            }
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            foreach (string version in new[] { "3.07", "3.03", "2.04" })
            {
                // Only Info.Version changes between passes, so one image with firmware 3.07 drives
                // the page lists of 3.07, 3.03 and 2.04.
                this._device.Info.Version = version;
                foreach (Type type in this._device.Forms)
                {
                    // As FormManager does: the page gets the device through its constructor.
                    using (Form form = (Form)Activator.CreateInstance(type, this._device))
                    {
                        form.Show();
                        // FormDevice must report the MR761 type for every page of every list; the
                        // using block disposes each form before the next one is made.
                        Assert.Equal(typeof(SYREDOR.MR761.MR761), ((IFormView)form).FormDevice);
                    }
                }
            }
        }

        [Fact]
        public void MeasuringPageShowsTheDiscretBaseReadFromTheDevice()
        {
            Type[] forms = this._device.Forms;
            using (Mr761MeasuringForm form = new Mr761MeasuringForm(this._device))
            {
                form.Show();
                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                // The discrete base is shown in the grid of the last tab; Single fails if that tab
                // holds no grid or more than one.
                DataGridView grid = tabs.TabPages.Cast<TabPage>().Last().Controls.OfType<DataGridView>().Single();
                // Pump returns once the grid has rows, so the page's read of the discrete base has
                // finished before the asserts.
                StandInLink.Pump(() => grid.Rows.Count > 0);
                Assert.True(this._device.V2.DiscretV304.Value.DiscretInputs[2]);
                Assert.True(this._device.V2.DiscretV304.Value.Relays[0]);
            }
        }

        [Fact]
        public void SystemJournalIsReadByItsLoaderToTheEnd()
        {
            Type[] forms = this._device.Forms;
            using (Mr761SystemJournalForm form = new Mr761SystemJournalForm(this._device))
            {
                form.Show();
                StatusStrip status = form.Controls.OfType<StatusStrip>().Single();
                StandInLink.Pump(() => status.Items[0].Text == "Журнал пуст");
            }
        }

        [Fact]
        public void DiscretBase304DecodesInputsAndRelaysAndEncodesBack()
        {
            // 56 words hold 56 × 16 = 896 bits; every one of them must come back unchanged from
            // GetValues at the end.
            ushort[] words = new ushort[56];
            // 0x0005 sets bits 0 and 2, so inputs 0 and 2 are true and input 1 between them stays
            // false.
            words[0] = 0x0005;
            words[16] = 0x0002; // bit 257: the second of the two extra inputs
            words[19] = 0x0001; // bit 304: relay Р1
            DiscretDataBaseStruct304 discret = Words.Decode<DiscretDataBaseStruct304>(words);

            // Bit 257 decodes to DiscretInputs[41], the last of the 42 inputs, and bit 304 to
            // Relays[0].
            Assert.Equal(42, discret.DiscretInputs.Length);
            Assert.True(discret.DiscretInputs[0] && discret.DiscretInputs[2] && discret.DiscretInputs[41]);
            Assert.False(discret.DiscretInputs[1]);
            Assert.True(discret.Relays[0]);
            // Round trip: encoding the decoded struct must rebuild the exact 56 words, unset ones
            // included.
            Assert.Equal(words, discret.GetValues());
        }

        [Fact]
        public void AlarmRecordV2DecodesTimeAndInputsAndShowsUnknownCodesAsNumbers()
        {
            ushort[] words = new ushort[42];
            // Words 0 to 6 carry the time fields; with them and the message code set, the record
            // is not empty.
            words[0] = 24; words[1] = 3; words[2] = 5; words[3] = 14; words[4] = 7; words[5] = 9; words[6] = 3;
            words[7] = 12;     // message code: no text table in the first commit, so shown as its number
            words[36] = 0x0101; // D1 and D9
            AlarmJournalRecordStruct record = Words.Decode<AlarmJournalRecordStruct>(words);

            Assert.False(record.IsEmpty);
            Assert.Equal("12", record.Message);
            // 0x0101 sets bits 0 and 8 of word 36; each group string starts with its lowest input,
            // so D1 and D9 both show as "10000000".
            Assert.Equal("10000000", record.D1To8);
            Assert.Equal("10000000", record.D9To16);
            // An all-zero record of the same 42 words reports IsEmpty.
            Assert.True(Words.Decode<AlarmJournalRecordStruct>(new ushort[42]).IsEmpty);
            Assert.Equal(words, record.GetValues());
        }

        [Fact]
        public void EmulationPageShowsTheStatusReadAndWritesTheEmulationAtItsAddress()
        {
            Assert.Contains(typeof(EmulationForm), this._device.Forms);
            this._slave.Memory.Words[0x585A + 4] = 1; // status word after the two times
            // The status is preset before the form is made, so the page's first read already
            // returns status 1.
            using (EmulationForm form = new EmulationForm(this._device))
            {
                form.Show();
                Control Find(string name) => form.Controls.Find(name, true).Single();
                StandInLink.Pump(() => Find("_labelStatus").Text == "Эмуляция 1 без блокировки выходных сигналов запущена");

                ((CheckBox)Find("_startTime")).Checked = true;
                Find("_signal").Text = "7"; // no signal texts in the first commit: the code is typed
                ((CheckBox)Find("_writeEmulButton")).Checked = true;

                // The time-control word (StatusTime, bit 0) and the signal code arrive at 0x5800.
                StandInLink.Pump(() => this._slave.Memory.Words[0x5801] == 7);
                // Pump waited on the signal word alone; the word before it is checked afterwards
                // and must hold 1 from the checked _startTime box.
                Assert.Equal(1, this._slave.Memory.Words[0x5800]);
            }
        }
    }
}
