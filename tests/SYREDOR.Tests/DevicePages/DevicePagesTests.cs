using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MBServer;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.DevicePages
{
    [XmlRoot("Тест")]
    public class SettingsStruct : StructBase
    {
        [Layout(0)] private ushort _time;
        [Layout(1)] private ushort _reserve;
        [Layout(2)] private ushort _mode;

        [XmlElement("Время")]
        public ushort Time { get => this._time; set => this._time = value; }

        [XmlElement("Режим")]
        public ushort Mode { get => this._mode; set => this._mode = value; }
    }

    /// <summary>A journal record whose first word is the record index written just before its read.</summary>
    public class RecordStruct : StructBase
    {
        [Layout(0)] private ushort _index;
        [Layout(1)] private ushort _code;

        public bool IsEmpty => this._index >= 3;

        public ushort Code => this._code;
    }

    public class TestJournalForm : JournalBaseForm<RecordStruct>
    {
        public TestJournalForm(Device device, MemoryEntity<OneWordStruct> index, MemoryEntity<RecordStruct> journal) : base(device, journal)
        {
            this.SetIndexEntity(index, (s, i) => s.Word = i);
        }

        public System.Data.DataTable Table => this._dataTable;

        public string Status => this._statusLabel.Text;
    }

    public class TestMeasuringForm : MeasuringBaseForm
    {
        public TestMeasuringForm(Device device, MemoryEntity<SettingsStruct> entity) : base(device)
        {
            this.Grid = this.AddEntity(entity, "Тест");
        }

        public DataGridView Grid { get; }
    }

    /// <summary>Device pages on the shared bases, talking to the device stand-in on 127.0.0.1.</summary>
    public class DevicePagesTests : IDisposable
    {
        private readonly Slave _slave = new Slave(new Memory(), 0, 1);
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly Device _device;

        public DevicePagesTests()
        {
            StandInLink.Connect(this._slave, this._mb);
            this._device = new Device(this._mb) { DeviceNumber = 1 };
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        [Fact]
        public void ConfigurationReadsSavesToXmlLoadsBackAndWrites()
        {
            new ushort[] { 120, 7, 2 }.CopyTo(this._slave.Memory.Words, 0x1000);
            MemoryEntity<SettingsStruct> entity = new MemoryEntity<SettingsStruct>("Конфигурация", this._device, 0x1000, 64);
            string file = Path.GetTempFileName();
            using (ConfigurationBaseForm<SettingsStruct> form = new ConfigurationBaseForm<SettingsStruct>(this._device, entity))
            {
                IntPtr handle = form.Handle;
                form.ReadConfiguration();
                StandInLink.Pump(() => entity.Value.Time == 120);

                form.SaveToFile(file);
                Assert.Contains("<Время>120</Время>", File.ReadAllText(file));
                entity.Value.Time = 5;
                form.LoadFromFile(file);
                Assert.Equal(120, entity.Value.Time);
                Assert.Equal(2, entity.Value.Mode);

                this._slave.Memory.Words[0x1000] = 0;
                bool written = false;
                entity.AllWriteOk += o => written = true;
                form.WriteConfiguration();
                StandInLink.Pump(() => written);
            }
            File.Delete(file);
            // The reserve word is not in the file, so it is written as 0.
            Assert.Equal(new ushort[] { 120, 0, 2 }, this._slave.Memory.Words.Skip(0x1000).Take(3).ToArray());
        }

        [Fact]
        public void JournalWritesEachIndexAndStopsAtTheEmptyRecord()
        {
            this._slave.Memory.Words[0x601] = 42;
            MemoryEntity<OneWordStruct> index = new MemoryEntity<OneWordStruct>("Номер записи", this._device, 0x600, 64);
            MemoryEntity<RecordStruct> journal = new MemoryEntity<RecordStruct>("Журнал", this._device, 0x600, 64);
            using (TestJournalForm form = new TestJournalForm(this._device, index, journal))
            {
                IntPtr handle = form.Handle;
                form.StartRead();
                StandInLink.Pump(() => form.Status.StartsWith("Прочитано"));

                Assert.Equal(3, form.Table.Rows.Count);
                Assert.Equal(new object[] { "3", "42" }, form.Table.Rows[2].ItemArray);
                Assert.Equal(3, this._slave.Memory.Words[0x600]);
            }
        }

        [Fact]
        public void MeasuringReadsInACycleWhileOpen()
        {
            this._device.IsConnect = true;
            this._slave.Memory.Words[0x0E00] = 10;
            MemoryEntity<SettingsStruct> entity = new MemoryEntity<SettingsStruct>("Измерения", this._device, 0x0E00, 64);
            using (TestMeasuringForm form = new TestMeasuringForm(this._device, entity))
            {
                form.Show();
                StandInLink.Pump(() => form.Grid.Rows.Count == 2 && (string)form.Grid.Rows[0].Cells[1].Value == "10");
                this._slave.Memory.Words[0x0E00] = 11;
                StandInLink.Pump(() => (string)form.Grid.Rows[0].Cells[1].Value == "11");
                form.Close();
            }
        }
    }
}
