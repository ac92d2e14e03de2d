/*
 * Each test runs against a Modbus slave loaded from the MR550.txt image and a Mr550Device numbered
 * 1 that talks to it over one Modbus link. xUnit builds a fresh instance per test, so the
 * constructor and Dispose bracket every test with their own slave memory. The tests cover several
 * things: picking the page set from the firmware version, reading the system journal through a
 * subclass that exposes protected members, decoding record messages by code, and writing and
 * starting a logic program whose variables are then seeded in the slave and read back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DeviceStandIn;
using SYREDOR.MBServer;
using SYREDOR.MR550;
using SYREDOR.MR550.BSBGL;
using SYREDOR.MR550.Version2.SystemJournal;
using SYREDOR.MR550.Version2.SystemJournal.Structures;
using SYREDOR.Tests.Logic;
using Unicon.Common.Connection;
using VELLATEC.СompilationScheme.Compilers;
using Xunit;

namespace SYREDOR.Tests.MR550
{
    /// <summary>The МР550 device and its pages against the device stand-in with images/MR550.txt (firmware 1.03).</summary>
    public class Mr550Tests : IDisposable
    {
        /// <summary>
        /// The slave's memory is both seeded before a test runs and inspected after it.
        /// </summary>
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly Mr550Device _device;

        public Mr550Tests()
        {
            this._slave = StandInLink.Slave("MR550.txt");
            StandInLink.Connect(this._slave, this._mb);
            this._device = new Mr550Device(this._mb) { DeviceNumber = 1, IsConnect = true };
        }

        public void Dispose()
        {
            // The link is closed before the slave it points at is disposed.
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        [Fact]
        public void IdentifiesItselfFromTheStandInImageAndTakesTheV2Pages()
        {
            // DeviceType and DeviceVersion are only filled once the version has been read from the
            // image.
            StandInLink.LoadVersion(this._device);

            Assert.Equal("MR550", this._device.DeviceType);
            Assert.Equal("1.03", this._device.DeviceVersion);
            Assert.Contains(typeof(SYREDOR.MR550.Version2.Configuration.Mr550ConfigurationFormV2), this._device.Forms);
        }

        [Fact]
        public void Version10TakesTheV1Pages()
        {
            // Setting the version directly, with no read, is enough for Forms, which picks its
            // pages from Info.Version when it is accessed.
            this._device.Info.Version = "1.0";
            Assert.Contains(typeof(SYREDOR.MR550.Version1.Configuration.Mr550ConfigurationFormV1), this._device.Forms);
            Assert.Contains(typeof(SYREDOR.MR550.Version1.Osc.Mr550OscilloscopeFormV1), this._device.Forms);
        }

        [Fact]
        public void SystemJournalListsTheRecordsBeforeTheEmptyOne()
        {
            using (JournalForm form = new JournalForm(this._device))
            {
                // Reading Handle creates the window handle, so the form can run its asynchronous
                // read without being shown.
                IntPtr handle = form.Handle;
                form.StartRead();
                StandInLink.Pump(() => form.Status.StartsWith("Прочитано"));

                // The image's journal has two records followed by an empty one, and the list stops
                // at the empty record.
                Assert.Equal(2, form.Table.Rows.Count);
                Assert.Equal(new object[] { "1", "07.03.24 09:05:02,40", "НЕИСПРАВНОСТЬ ВН. ШИНЫ" }, form.Table.Rows[0].ItemArray);
                Assert.Equal(new object[] { "2", "07.03.24 10:00:00,123", "СООБЩЕНИЕ СПЛ N 2" }, form.Table.Rows[1].ItemArray);
            }
        }

        /// <summary>
        /// Exposes the form's protected table and status label so the test can check what the read
        /// produced.
        /// </summary>
        private class JournalForm : Mr550SystemJournalForm
        {
            public JournalForm(Mr550Device device) : base(device) { }

            public System.Data.DataTable Table => this._dataTable;

            public string Status => this._statusLabel.Text;
        }

        /// <summary>
        /// Codes 149 to 213 map to "СООБЩЕНИЕ СПЛ N k" with k = code − 148, so 149 gives 1 and 213
        /// gives 65. Codes 148 and 214 fall back to the raw number, and 147 (null here) comes from
        /// the text table.
        /// </summary>
        [Theory]
        [InlineData(147, null)]
        [InlineData(148, "148")]
        [InlineData(149, "СООБЩЕНИЕ СПЛ N 1")]
        [InlineData(213, "СООБЩЕНИЕ СПЛ N 65")]
        [InlineData(214, "214")]
        public void RecordMessageComesFromTheTextsTheLogicRangeOrTheRawCode(ushort code, string expected)
        {
            SystemJournalRecordStruct record = new SystemJournalRecordStruct();
            // The record is eight words with only the message code set.
            record.InitStruct(Common.TOBYTES(new ushort[] { code, 0, 0, 0, 0, 0, 0, 0 }, false));
            // A null expected value means the text is taken from StringsSj.SystemJournalMessages
            // at that code.
            Assert.Equal(expected ?? StringsSj.SystemJournalMessages[code], record.GetRecordMessage);
            // A nonzero code alone is enough to make the record non-empty, even when every other
            // word is zero.
            Assert.False(record.IsEmpty);
        }

        [Fact]
        public void LogicPageOpensAProjectWritesAndStartsTheProgramThenReadsItsVariables()
        {
            string project = Path.GetTempFileName(), saved = Path.GetTempFileName();
            using (XmlTextWriter writer = new XmlTextWriter(project, Encoding.UTF8))
            {
                // The project holds a single sheet named "Схема", built from the same scheme that
                // is compiled below.
                writer.WriteStartElement("BSBGL_ProjectFile");
                writer.WriteStartElement("Source");
                writer.WriteAttributeString("name", "Схема");
                SchemeBuilder.Build("1,5").WriteXml(writer, "MR550");
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            // The same scheme is compiled directly to get the image the form is expected to write.
            Compiler compiler = new Compiler("MR550");
            compiler.AddSource("Схема", SchemeBuilder.Build("1,5"));
            ushort[] image = compiler.Make();
            // The program's six variables, as the device holds them at 0xA000.
            new ushort[] { 128, 0, 1, 0, 128, 1 }.CopyTo(this._slave.Memory.Words, 0xA000);
            bool read = false;
            // The variables have been read once AllReadOk fires, and the pump waits for that.
            this._device.ProgramSignalsStruct.AllReadOk += o => read = true;

            using (BSBGLEF form = new BSBGLEF(this._device))
            {
                IntPtr handle = form.Handle;
                form.OpenProject(project);
                form.WriteProgram();
                StandInLink.Pump(() => read);
                form.SaveProject(saved);
            }

            // The whole 1024-word area at 0xB000 must equal the compiled image, so the image is
            // exactly 1024 words long.
            Assert.Equal(image, this._slave.Memory.Words.Skip(0xB000).Take(1024).ToArray());
            // The coil at address 1 is checked as the program's start flag.
            Assert.True(this._slave.Memory.GetBit(1));
            // The saved project must keep as many Block elements as the opened one had.
            Assert.Equal(File.ReadAllText(project).Split('<').Count(s => s.StartsWith("Block ")), File.ReadAllText(saved).Split('<').Count(s => s.StartsWith("Block ")));
            Assert.Contains("name=\"Схема\"", File.ReadAllText(saved));
            File.Delete(project);
            File.Delete(saved);
        }
    }
}
