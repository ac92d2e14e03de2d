/*
 * Every test runs against a slave loaded from the MR7.txt image, with a file service in a
 * per-instance temp folder, and an Mr7 device whose version is read in the constructor. As a
 * result, every test starts with firmware 3.05 and plant T12N6D58R51. Several tests read
 * device.Forms before building a page, because that call sets up device-wide lists and structures
 * the pages use. The tests cover a number of areas: opening every page, the measuring grids, the
 * menu editor's file, the logic page's paged program write and sheet handling, typed block
 * captions, discrete decoding, configuration XML round trips, and oscillogram building, saving and
 * loading.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using DeviceStandIn;
using SchemeEditorSystem;
using SchemeEditorSystem.descriptors;
using SchemeEditorSystem.ResourceLibs;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.Forms.BinFileGraphics;
using SYREDOR.MR7;
using SYREDOR.MR7.BSBGL;
using SYREDOR.MR7.GraphSchemeEditor;
using SYREDOR.MR7.Configuration;
using SYREDOR.MR7.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7.Configuration.Structures.Oscope;
using SYREDOR.MR7.Measuring;
using SYREDOR.MR7.Measuring.Structures;
using SYREDOR.MR7.Osc.HelpClasses;
using SYREDOR.MR7.Osc.Structures;
using SYREDOR.Tests.Logic;
using SYREDOR.Tests.Structures;
using Unicon.Common.Connection;
using VELLATEC.MR771;
using Xunit;

namespace SYREDOR.Tests.MR7
{
    /// <summary>The МР801 (в.3.xx) device and its pages against the device stand-in with images/MR7.txt (firmware 3.05).</summary>
    public class Mr7Tests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly Mr7 _device;
        /// <summary>
        /// The GUID makes the folder unique, so instances never share files; Dispose deletes it
        /// recursively.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "mr801_files_" + Guid.NewGuid().ToString("N"));

        public Mr7Tests()
        {
            this._slave = StandInLink.Slave("MR7.txt");
            // The file-sharing page talks to the stand-in's file service.
            this._slave.Files = new FileService(this._folder);
            StandInLink.Connect(this._slave, this._mb);
            // DeviceDlgInfo is set here because the page test changes its IsConnectionMode.
            this._device = new Mr7(this._mb) { DeviceNumber = 1, IsConnect = true, DeviceDlgInfo = new DeviceDlgInfo() };
            StandInLink.LoadVersion(this._device);
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
            Directory.Delete(this._folder, true);
        }

        [Fact]
        public void IdentifiesItselfFromTheStandInImageAndFillsItsSignalLists()
        {
            Assert.Equal("MR801", this._device.DeviceType);
            Assert.Equal("3.05", this._device.DeviceVersion);
            Assert.Equal("T12N6D58R51", this._device.DevicePlant);
            // Forms is read before the checks below because reading it fills the device's signal
            // data.
            Type[] forms = this._device.Forms;

            Assert.Equal(3.05, StringsConfig.DeviceVersion);
            // Forms now calls InitDefaultList, so the signal dictionary exists.
            Assert.NotNull(this._device.DictionarySignatures);
            Assert.NotNull(this._device.MeasureTransV305);
            Assert.Contains(typeof(SYREDOR.MR7.Emulation.EmulationFormIncludeRele), forms);
        }

        [Fact]
        public void EachPageOfTheFormsListOpensWithTheDevice()
        {
            // Both values of HaveGraphicEditor are tried, since the page list depends on it.
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            foreach (bool graphicEditor in new[] { false, true })
            {
                this._device.Info.HaveGraphicEditor = graphicEditor;
                foreach (Type type in this._device.Forms)
                {
                    // As FormManager does: the page gets the device through its constructor.
                    using (Form form = (Form)Activator.CreateInstance(type, this._device))
                    {
                        form.Show();
                        // FormDevice is a Type, so it is compared with typeof(Mr7) rather than
                        // with the instance.
                        Assert.Equal(typeof(Mr7), ((IFormView)form).FormDevice);
                        form.Close();
                    }
                }
            }
        }

        [Fact]
        public void MeasuringPageShowsTheBasesReadFromTheDevice()
        {
            // Forms is read first so the measuring structures exist before the page is built.
            Type[] forms = this._device.Forms;
            using (Mr7MeasuringForm form = new Mr7MeasuringForm(this._device))
            {
                form.Show();
                // The page is expected to hold exactly one TabControl, with exactly one grid on
                // each tab page.
                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                Func<int, DataGridView> grid = i => tabs.TabPages[i].Controls.OfType<DataGridView>().Single();
                // The pump waits until the first three grids all have rows, then checks the
                // frequency row and a base of 1000.
                StandInLink.Pump(() => grid(0).Rows.Count > 0 && grid(1).Rows.Count > 0 && grid(2).Rows.Count > 0);

                Assert.Equal("F", grid(0).Rows[0].Cells[0].Value);
                Assert.StartsWith("50", (string)grid(0).Rows[0].Cells[1].Value);
                Assert.Contains(grid(2).Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == "1000");
            }
        }

        [Fact]
        public void GraphicMenuEditorBuildsTheMenuFileFromItsElements()
        {
            using (DiagramDesignerMainForm form = new DiagramDesignerMainForm(this._device))
            {
                form.Show();
                Button text = form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == "Текст");
                // FlowLayoutPanel derives from Panel, so it is excluded to find the other panel,
                // the one that holds the property grid.
                PropertyGrid grid = form.Controls.OfType<Panel>().Single(p => !(p is FlowLayoutPanel)).Controls.OfType<PropertyGrid>().Single();
                foreach (string caption in new[] { "Ia", "Ib" })
                {
                    // Each new element is selected for editing; texts sit at their own positions.
                    text.PerformClick();
                    ((SYREDOR.NShape.TextBase)grid.SelectedObject).Text = caption;
                }

                // When Build returns null, the first status strip item carries the reason and is
                // used as the assertion message.
                BinFileStruct file = form.Build();

                Assert.True(file != null, form.Controls.OfType<StatusStrip>().Single().Items[0].Text);
                // Two clicks on "Текст" must yield exactly two text elements in the built file.
                Assert.Equal(2, file.Info.TextBase.Count);
            }
        }

        /// <summary>A scheme project of the test scheme on each named sheet</summary>
        private static string Project(params string[] sheets)
        {
            // The caller owns the temp file and deletes it.
            string path = Path.GetTempFileName();
            using (XmlTextWriter writer = new XmlTextWriter(path, Encoding.UTF8))
            {
                writer.WriteStartElement("BSBGL_ProjectFile");
                foreach (string sheet in sheets)
                {
                    writer.WriteStartElement("Source");
                    writer.WriteAttributeString("name", sheet);
                    // Every sheet gets the same test scheme, written for the MR801 device.
                    SchemeBuilder.Build().WriteXml(writer, "MR801");
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
            return path;
        }

        [Fact]
        public void LogicPageWritesTheCompiledProgramPageByPageAndStartsIt()
        {
            string project = Project("Схема");
            // The compiler's image for MR801 at version 3.05 is the expected result, to be
            // compared with the pages as they are written.
            NewLogicCompiler compiler = new NewLogicCompiler("MR801");
            compiler.AddSource("Схема", SchemeBuilder.Build());
            ushort[] image = compiler.Make("MR801", 3.05);
            // The entities are made by Forms, which the tree reads before any page opens.
            Assert.Contains(typeof(BSBGLEF), this._device.Forms);
            // Each page lands at 0x4300 after its number is written at 0x4000.
            List<ushort[]> pages = new List<ushort[]>();
            // Each completed page write takes a snapshot of 1024 words from 0x4300.
            this._device.SourceProgramStruct.AllWriteOk += o => pages.Add(this._slave.Memory.Words.Skip(0x4300).Take(1024).ToArray());

            using (BSBGLEF form = new BSBGLEF(this._device))
            {
                IntPtr handle = form.Handle;
                form.OpenProject(project);
                form.WriteProgram();
                // The test waits until the coil at 0x0E00 is set, which it takes as the program
                // having been started.
                StandInLink.Pump(() => this._slave.Memory.GetBit(0x0E00));
            }

            // The snapshots laid end to end must equal the image, so the image length is a whole
            // number of 1024-word pages.
            Assert.Equal(image, pages.SelectMany(p => p));
            // After the last page, the word at 0x4000 must hold 3.
            Assert.Equal(3, this._slave.Memory.Words[0x4000]);
            File.Delete(project);
        }

        [Fact]
        public void TheCloseButtonOfTheSheetTabsClosesTheSelectedSheet()
        {
            string project = Project("Лист1", "Лист2");
            Type[] forms = this._device.Forms;
            using (BSBGLEF form = new BSBGLEF(this._device))
            {
                form.Show();
                form.OpenProject(project);
                // The form is expected to hold exactly one Crownwood tab control, the sheet strip.
                Crownwood.Magic.Controls.TabControl sheets = form.Controls.OfType<Crownwood.Magic.Controls.TabControl>().Single();
                // A click on the cross at the right end of the tab strip.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(sheets, new object[] { new MouseEventArgs(MouseButtons.Left, 1, sheets.Width - 10, 10, 0) });

                // After opening, the second sheet is the selected one, so only Лист1 remains.
                Assert.Equal(new[] { "Лист1" }, sheets.TabPages.OfType<BSBGLTab>().Select(t => t.TabName));
            }
            File.Delete(project);
        }

        [Fact]
        public void JournalCaptionTypedIntoTheBlockDialogIsSavedWithTheProject()
        {
            string project = Project("Схема");
            Type[] forms = this._device.Forms;
            string typed = null;
            BlockDesc desc;
            using (BSBGLEF form = new BSBGLEF(this._device))
            {
                IntPtr handle = form.Handle;
                form.OpenProject(project);
                BSBGLTab sheet = form.Controls.OfType<Crownwood.Magic.Controls.TabControl>().Single().TabPages.OfType<BSBGLTab>().Single();
                // A journal block dropped below the test scheme's blocks.
                BlockDesc journal = LibraryBox.ReadBlocks(null).First(b => b.TypeElem == "journal");
                journal.posX = 20;
                journal.posY = 300;
                // The block count before adding is the index the new block will have, and that
                // index is passed to OpenProperties.
                int index = sheet.Schematic.BlockManager.GetBlockList().Count;
                sheet.Schematic.BlockManager.AddInOutBlock(journal);
                desc = LibraryTests.OpenProperties(sheet, dialog =>
                {
                    // The caption box is found by its control name, "captionOfSygnal".
                    Control box = dialog.Controls["captionOfSygnal"];
                    KeyIn(box, "Пуск 1");
                    typed = box.Text;
                    ((Button)dialog.Controls["Ok"]).PerformClick();
                }, index);
                // Saving over the same project file lets the caption be checked in the file
                // afterwards.
                form.SaveProject(project);
            }

            Assert.Equal("Пуск 1", typed);
            // The block's name gets the caption appended in the form "[ Пуск 1]".
            Assert.EndsWith("[ Пуск 1]", desc.name);
            Assert.Contains("Пуск 1", File.ReadAllText(project));
            File.Delete(project);
        }

        /// <summary>
        /// Each character goes to the box's KeyPress handlers as a key press does, and the box takes
        /// it when they leave it unhandled (Mono's masked box does not raise KeyPress itself).
        /// </summary>
        private static void KeyIn(Control box, string text)
        {
            // Component.Events is protected, so reflection reads the handler list.
            var handlers = (System.ComponentModel.EventHandlerList)typeof(System.ComponentModel.Component)
                .GetProperty("Events", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
            // The static KeyPressEvent field is the key under which Control stores KeyPress
            // handlers.
            object keyPress = typeof(Control).GetField("KeyPressEvent", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
            string kept = box.Text;
            foreach (char c in text)
            {
                var e = new KeyPressEventArgs(c);
                ((KeyPressEventHandler)handlers[keyPress])(box, e);
                // Unhandled characters are appended to a running copy that is then written back,
                // so typing "Пу" into an empty box sets "П" and then "Пу".
                if (!e.Handled) box.Text = kept += c;
            }
        }

        [Fact]
        public void DiscretBaseDecodesInputsAndRelays()
        {
            ushort[] words = new ushort[64];
            // 0x0005 sets bits 0 and 2, so discretes 0 and 2 are on and discrete 1 is off.
            words[0] = 0x0005;
            // 0x0080 in word 0x17 (23) is bit 23·16+7 = 375, relay 1.
            words[0x17] = 0x0080;
            // 0x0008 in word 20 is bit 20·16+3 = 323, which decodes as Diskrets[56].
            words[20] = 0x0008; // bit 323: the first of the two extra inputs
            DiscretDataBaseStruct discret = Words.Decode<DiscretDataBaseStruct>(words);

            Assert.Equal(58, discret.Diskrets.Length);
            Assert.True(discret.Diskrets[0] && discret.Diskrets[2] && discret.Diskrets[56]);
            Assert.False(discret.Diskrets[1]);
            // From 3.05 there are 64 relays; relay 1 is base bit 375.
            StringsConfig.InitDeviceInfo(this._device.Info);
            Assert.Equal(64, discret.Relays.Length);
            Assert.True(discret.Relays[0]);
            // Encoding the decoded struct back must reproduce all 64 words.
            Assert.Equal(words, discret.GetValues());
        }

        [Fact]
        public void ConfigurationIsWrittenReadAndKeptInXml()
        {
            // Forms is read first so ConfigurationV305 exists before the page uses it.
            Type[] forms = this._device.Forms;
            using (Mr7ConfigurationForm form = new Mr7ConfigurationForm(this._device))
            {
                form.Show();
                this._device.ConfigurationV305.Value.DeviceVersion = 3.05;
                this._device.ConfigurationV305.Value.Group = 2;
                string path = Path.Combine(Path.GetTempPath(), "mr801_" + Guid.NewGuid().ToString("N") + ".xml");
                try
                {
                    // The XML root element is named after the device, МР801.
                    form.SaveToFile(path);
                    Assert.Contains("<МР801", File.ReadAllText(path));
                    // Group is reset to 0, so the load below has to bring back 2 from the file.
                    this._device.ConfigurationV305.Value.Group = 0;
                    form.LoadFromFile(path);
                    Assert.Equal(2, this._device.ConfigurationV305.Value.Group);
                }
                finally
                {
                    File.Delete(path);
                }

                bool read = false;
                this._device.ConfigurationV305.AllReadOk += o => read = true;
                form.ReadConfiguration();
                StandInLink.Pump(() => read);
                // The image holds only its 112-word reserve gap until the parts' words are known.
                Assert.Equal(112, this._device.ConfigurationV305.Value.GetValues().Length);
            }
        }

        /// <summary>
        /// An oscillogram of the T12N6D58R51 plant: 2 currents, 1 voltage, 56 discretes and 40 channels
        /// in 9 words per sample (56 discretes end half way through word 6, whose high byte starts the channels).
        /// </summary>
        private CountingList Build(int samples)
        {
            // Nine words per sample: Ia, Ib and Ua take words 0 to 2, the 56 discretes take words
            // 3 to 5 and the low byte of 6, and the 40 channels start at bit 8 of word 6.
            this._device.OscOptions.Value = new OscSettintsStruct { SizeCounting = 9, CurrentsCount = 2, VoltagesCount = 1, DiscretsCount = 56, ChannelsCount = 40 };
            // Channels are numbered 1 to 40 and named К0 to К39.
            this._device.AllChannels.Value.Rows = Enumerable.Range(0, 40).Select(i => new ChannelWithBaseStruct { Channel = (ushort)(i + 1), ChannelStr = "К" + i }).ToArray();
            // Side 1 reads Ia from input 2 and Ib from input 1 with Ittl 100, and Ua comes from
            // input 1 with Kth 10.
            MeasureTransStructV305 measure = new MeasureTransStructV305
            {
                Sides = new[] { new SideStruct { InpIa = 2, InpIb = 1, Ittl = 100 } },
                Uabc = new[] { new KanalTransUStruct { InpUa = 1, KthValue = 10, KanalUType = StringsConfig.KanalUtype[0] } }
            };
            // Word i is i·7919+13, cut to 16 bits, so each position in a sample has its own known
            // value.
            ushort[] pages = Enumerable.Range(0, samples * 9).Select(i => (ushort)(i * 7919 + 13)).ToArray();
            OscJournalStruct journal = new OscJournalStruct { Len = samples, After = 2, Stage = "Iд>", GetDate = "05.03.2024", GetTime = "14:07:09.450" };
            return new CountingList(this._device, pages, journal, measure);
        }

        [Fact]
        public void OscillogramIsBuiltFromPagesSavedAndLoaded()
        {
            CountingList saved = Build(5);
            // Word 6 of sample 0 is 6·7919+13 = 47527 (0xB9A7), whose high byte 0xB9 has bit 0
            // set, so channel 0 reads 1.
            ushort word6 = unchecked((ushort)(6 * 7919 + 13));
            Assert.Equal(5, saved._count);
            Assert.Equal(2, saved._currents.Length);
            // Ia of side 1 is input 2; the scale is Ittl*40*2*√2/65536.
            Assert.Equal(100 * 40 * 2 * Math.Sqrt(2) / 65536 * (short)(1 * 7919 + 13), saved._currents[0][0], 9);
            Assert.Equal(56, saved._discrets.Length);
            Assert.Equal(40, saved._channels.Length);
            Assert.Equal((word6 >> 8) & 1, saved._channels[0][0]);

            string path = Path.Combine(Path.GetTempPath(), "mr801_" + Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                // Save writes three files, .cfg, .hdr and .dat, and the finally block deletes all
                // of them.
                saved.Save(path);
                // The discrete and channel counts of a fresh list come from the device plant.
                CountingList loaded = new CountingList(0).Load(path, this._device);

                Assert.True(loaded.IsLoad);
                Assert.Equal(saved._count, loaded._count);
                Assert.Equal(saved._discrets, loaded._discrets);
                Assert.Equal(saved._channels, loaded._channels);
                for (int i = 0; i < saved._currents.Length; i++)
                {
                    // Currents are compared after rounding to six places.
                    Assert.Equal(saved._currents[i].Select(v => Math.Round(v, 6)), loaded._currents[i].Select(v => Math.Round(v, 6)));
                }
            }
            finally
            {
                // Only the extension changes, so the three deleted names share the .cfg path's
                // stem.
                foreach (string ext in new[] { "cfg", "hdr", "dat" }) File.Delete(Path.ChangeExtension(path, ext));
            }
        }

        [Fact]
        public void ChannelsEndingInAHalfWordTakeTheLowByteOfTheLastWordOnly()
        {
            // 48 discretes fill 3 words, so 40 channels take words 3 and 4 whole and the low byte of word 5.
            this._device.OscOptions.Value = new OscSettintsStruct { SizeCounting = 6, DiscretsCount = 48, ChannelsCount = 40 };
            // Word 3 = 0x0001 gives channel 0, and word 4 = 0x0002 gives channel 17. Word 5 =
            // 0x8004 gives channel 34 from bit 2, while its bit 15 lies in the ignored high byte.
            ushort[] pages = { 0, 0, 0, 0x0001, 0x0002, 0x8004 };
            OscJournalStruct journal = new OscJournalStruct { Len = 1 };
            CountingList list = new CountingList(this._device, pages, journal, new MeasureTransStruct());

            Assert.Equal(40, list._channels.Length);
            ushort[] channels = list._channels.Select(c => c[0]).ToArray();
            // Exactly channels 0, 17 and 34 read 1, which proves the high byte of word 5 adds no
            // channel.
            Assert.Equal(new[] { 0, 16 + 1, 32 + 2 }, Enumerable.Range(0, 40).Where(i => channels[i] == 1));
        }
    }
}
