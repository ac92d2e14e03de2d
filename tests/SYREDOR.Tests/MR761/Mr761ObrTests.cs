using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Devices.StructHelperClasses.Interfaces;
using SYREDOR.Devices.Structures;
using SYREDOR.Interfaces;
using SYREDOR.MR761Obr;
using SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.RelayInd;
using SYREDOR.MR761Obr.OldClasses;
using SYREDOR.MR761Obr.SystemJournal;
using SYREDOR.MR761Obr.SystemJournal.Structures;
using SYREDOR.Tests.Structures;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.MR761
{
    /// <summary>The МР761ОБР (below 3.10) device and its pages against the device stand-in with images/MR761OBR.txt (firmware 3.00).</summary>
    public class Mr761ObrTests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly Mr761ObrDevice _device;

        public Mr761ObrTests()
        {
            this._slave = StandInLink.Slave("MR761OBR.txt");
            StandInLink.Connect(this._slave, this._mb);
            this._device = new Mr761ObrDevice(this._mb) { DeviceNumber = 1, IsConnect = true, DeviceDlgInfo = new DeviceDlgInfo() };
            ManualResetEventSlim done = new ManualResetEventSlim();
            this._device._versionOk += o => done.Set();
            this._device.LoadVersion(this._device);
            Assert.True(done.Wait(10000));
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        [Fact]
        public void IdentifiesItselfFromTheStandInImageAndOffersTheNewPages()
        {
            Assert.Equal("MR761OBR", this._device.DeviceType);
            Assert.Equal("3.00", this._device.DeviceVersion);
            Type[] forms = this._device.Forms;

            Assert.Contains(typeof(SYREDOR.MR761OBR.OBRNEW.Emulation.EmulationFormNew), forms);
            Assert.NotNull(this._device.FullSysJournal64);
            // Forms now sets the relay count of the plant (unknown plants count 34 relays).
            Assert.Equal(34, AllReleOutputStruct.CurrentCount);
        }

        [Fact]
        public void EachPageOfTheFormsListOpensWithTheDevice()
        {
            // As DllLoader does: every node type of the plug-in is made without the device for its name.
            foreach (Type type in typeof(Mr761ObrDevice).Assembly.GetTypes().Where(t => typeof(INodeView).IsAssignableFrom(t)))
            {
                // Each INodeView type needs a parameterless constructor and a non-empty NodeName;
                // a type without such a constructor makes CreateInstance throw and fails the test.
                Assert.False(string.IsNullOrEmpty(((INodeView)Activator.CreateInstance(type)).NodeName));
            }
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            foreach (Type type in this._device.Forms)
            {
                // Each page is made through a constructor that takes the device, then shown and
                // disposed by the using block before the next page; FormDevice must name the
                // device class.
                using (Form form = (Form)Activator.CreateInstance(type, this._device))
                {
                    form.Show();
                    Assert.Equal(typeof(Mr761ObrDevice), ((IFormView)form).FormDevice);
                }
            }
        }

        [Fact]
        public void SystemJournalRecordDecodesTimeAndMessageAndEncodesBack()
        {
            // Words in order are year, month, day, hour, minute, second and hundredths, then two
            // message words; the expected time puts day.month.year first and the hundredths after
            // the comma.
            ushort[] words = { 24, 3, 5, 14, 7, 9, 3, 0, 503 };
            SystemJournalStruct record = Words.Decode<SystemJournalStruct>(words);
            // MessagesList is set after decoding because the message text is taken from it; with
            // these words the expected message is its fourth entry.
            record.MessagesList = new List<string> { "a", "b", "c", "СПЛ 4" };

            Assert.Equal("05.03.24 14:07:09,03", record.GetRecordTime);
            Assert.Equal("СПЛ 4", record.GetRecordMessage);
            Assert.False(record.IsEmpty);
            // GetValues must return the same nine words, so a decode followed by an encode loses
            // nothing.
            Assert.Equal(words, record.GetValues());
        }

        [Fact]
        public void Firmware1SystemJournalShowsModuleErrorsAndLogicMessagesByTheirCodes()
        {
            // Setting the version after the load switches Forms to the firmware 1 system journal
            // page.
            this._device.Info.Version = "1.00";
            Assert.Contains(typeof(SystemJournalForm), this._device.Forms);
            using (JournalForm form = new JournalForm(this._device))
            {
                // The first record carries 0x1A in its eighth word and 7 in its ninth; the second
                // record carries 0 and 500.
                form.Show(Words.Decode<SystemJournalStruct>(new ushort[] { 24, 3, 5, 14, 7, 9, 3, 0x1A, 7 }),
                    Words.Decode<SystemJournalStruct>(new ushort[] { 24, 3, 5, 14, 7, 10, 0, 0, 500 }));

                // A row holds number, time and message. The ninth word shown in decimal with the
                // eighth in hex in parentheses gives 7 (1A), while a zero eighth word leaves just
                // 500.
                Assert.Equal(new object[] { "1", "05.03.24 14:07:09,03", "7 (1A)" }, form.Table.Rows[0].ItemArray);
                Assert.Equal("500", form.Table.Rows[1][2]);
                Assert.Equal("Прочитано записей: 2", form.Status);
            }
        }

        /// <summary>
        /// Subclass that exposes the journal page's protected table, status label and ShowRecords,
        /// so records can be shown without a device read.
        /// </summary>
        private class JournalForm : SystemJournalForm
        {
            public JournalForm(Mr761ObrDevice device) : base(device) { }

            public System.Data.DataTable Table => this._dataTable;

            public string Status => this._statusLabel.Text;

            public void Show(params SystemJournalStruct[] records) => this.ShowRecords(records);
        }

        /// <summary>
        /// Invokes a non-public StObj handler by name, with the object itself as its only argument,
        /// as if an exchange on one slot had just ended.
        /// </summary>
        private static void Raise(StObj obj, string handler) =>
            typeof(StObj).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(obj, new object[] { obj });

        [Fact]
        public void StObjReportsAFailedSlotOnceAndStartsTheNextReadAtTheFirstWord()
        {
            // Two consecutive one-word slots fill a two-word Values, which is decoded into
            // OneWordStruct once the whole group has read well.
            StObj obj = new StObj("test", null)
            {
                Slots = new List<Device.slot> { new Device.slot(0x100, 0x101), new Device.slot(0x101, 0x102) },
                Values = new ushort[2],
                StructObj = new OneWordStruct()
            };
            int ok = 0, fail = 0;
            obj.AllReadOk += o => ok++;
            obj.AllReadFail += () => fail++;

            obj.Slots[1].Value[0] = 7;
            // Slot 0 fails and then slot 1 reads: its 7 still lands at word 1, the failure is
            // reported once, and no success follows for this group.
            Raise(obj, "StObj_ReadFail");
            Raise(obj, "StObj_ReadOk");
            Assert.Equal(new ushort[] { 0, 7 }, obj.Values);
            Assert.Equal(1, fail);

            // The next read starts over: slot 0 lands at word 0 and the group reads well.
            obj.Slots[0].Value[0] = 5;
            // Two good reads in a row make a full cycle. It raises one AllReadOk, and StructObj is
            // decoded from Values, so Word becomes 5.
            Raise(obj, "StObj_ReadOk");
            Raise(obj, "StObj_ReadOk");
            Assert.Equal(new ushort[] { 5, 7 }, obj.Values);
            Assert.Equal(1, ok);
            Assert.Equal(5, ((OneWordStruct)obj.StructObj).Word);
        }

        [Fact]
        public void StObjReportsAWriteThatFailedMidCycleAsFailed()
        {
            StObj obj = new StObj("test", null) { Slots = new List<Device.slot> { new Device.slot(0x100, 0x101), new Device.slot(0x101, 0x102) } };
            int ok = 0, fail = 0;
            obj.AllWriteOk += () => ok++;
            obj.AllWriteFail += () => fail++;

            // A failure on the first slot makes the whole two-slot write report AllWriteFail once,
            // even though the second slot then succeeds.
            Raise(obj, "StObj_WriteFail");
            Raise(obj, "StObj_WriteOk");
            Assert.Equal((0, 1), (ok, fail));

            // The next clean pair of writes is a new cycle and counts one AllWriteOk.
            Raise(obj, "StObj_WriteOk");
            Raise(obj, "StObj_WriteOk");
            Assert.Equal((1, 1), (ok, fail));

            // A written group leaves the object out of writing: a later read of its slot (a cyclic load's) is no write.
            typeof(StObj).GetField("_slotNames", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(obj, new List<string> { "test_0", "test_1" });
            typeof(StObj).GetField("status", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(obj, RW.Write);
            Raise(obj, "StObj_WriteOk");
            Raise(obj, "StObj_WriteOk");
            // Completed exchanges named after both slots arrive after the write cycle has ended.
            // They must raise neither event, so the counts stay at two and one.
            MethodInfo complete = typeof(StObj).GetMethod("_mb_CompleteExchange", BindingFlags.NonPublic | BindingFlags.Instance);
            complete.Invoke(obj, new object[] { null, new Unicon.Common.Connection.Queries.Query { name = "test_0" } });
            complete.Invoke(obj, new object[] { null, new Unicon.Common.Connection.Queries.Query { name = "test_1" } });
            Assert.Equal((2, 1), (ok, fail));
        }
    }
}
