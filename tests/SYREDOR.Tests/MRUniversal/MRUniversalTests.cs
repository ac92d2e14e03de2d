using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using DeviceStandIn;
using SchemeEditorSystem;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MRUNIVERSAL;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MRUNIVERSAL.BSBGL;
using SYREDOR.MRUNIVERSAL.Configuration;
using SYREDOR.MRUNIVERSAL.Configuration.Structures;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Ls;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Oscope;
using SYREDOR.MRUNIVERSAL.Emulation;
using SYREDOR.MRUNIVERSAL.Emulation.Structures;
using SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures;
using SYREDOR.MRUNIVERSAL.Osc.HelpClasses;
using SYREDOR.MRUNIVERSAL.Osc.Structures;
using SYREDOR.NShape.WinFormsUI;
using SYREDOR.Tests.Logic;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.MRUniversalDevice
{
    /// <summary>The universal MR7xx device and its pages against the device stand-in with images/MR771.txt (MR771 1.21).</summary>
    public class MRUniversalTests : IDisposable
    {
        /// <summary>
        /// Unique per instance, so files written by one test never reach another.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), "MRUniversalTests" + Guid.NewGuid().ToString("N"));
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly MRUniversal _device;

        public MRUniversalTests()
        {
            this._slave = StandInLink.Slave("MR771.txt");
            this._slave.Files = new FileService(this._folder);
            StandInLink.Connect(this._slave, this._mb);
            this._device = new MRUniversal(this._mb) { DeviceNumber = 1, IsConnect = true, DeviceDlgInfo = new DeviceDlgInfo() };
            StandInLink.LoadVersion(this._device);
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
            // Deletes the folder and everything in it when it exists.
            if (Directory.Exists(this._folder)) Directory.Delete(this._folder, true);
        }

        [Fact]
        public void IdentifiesItselfFromTheStandInImage()
        {
            Assert.Equal("MR771", this._device.DeviceType);
            Assert.Equal("1.21", this._device.DeviceVersion);
            // Registers the class once in the shared static list, so GetDeviceType can find it.
            if (!DllLoader.DeviceTypes.Contains(typeof(MRUniversal))) DllLoader.DeviceTypes.Add(typeof(MRUniversal));
            Assert.Equal(typeof(MRUniversal), this._device.Info.GetDeviceType());
            // Forms is read before the address check and the XML round trip. Its first seven pages
            // are compared with those of the reopened device.
            Type[] forms = this._device.Forms;
            // From MR771 1.21 the measuring-transformer block sits at 0x131C for every group.
            Assert.Equal((ushort)0x131C, this._device.GetStartAddrMeasTrans(2));

            // Saved in a project and opened again, as the tree does with the project file.
            XmlDocument doc = new XmlDocument();
            // A device built without a link gets its type, version and plant only from the XML.
            MRUniversal opened = new MRUniversal();
            opened.FromXml(this._device.ToXml(doc));
            Assert.Equal(new[] { "MR771", "1.21", "T4N4D42R32" }, new[] { opened.DeviceType, opened.DeviceVersion, opened.DevicePlant });
            Assert.Equal(forms.Take(7), opened.Forms.Take(7));
        }

        [Fact]
        public void EmulationPageOfAnArcSensorPlantNamesTheArcSensorDiscrets()
        {
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            using (SYREDOR.MRUNIVERSAL.Emulation.EmulationForm form = new SYREDOR.MRUNIVERSAL.Emulation.EmulationForm(this._device))
            {
                // The page builds its discrete boxes again for the plant with an arc sensor (its constructor would
                // show a failure in a message box, which no test can close).
                this._device.Info.ArcSensor = true;
                Type page = typeof(SYREDOR.MRUNIVERSAL.Emulation.EmulationForm);
                List<CheckBox> discrets = (List<CheckBox>)page.GetField("_listDiscretsControls", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                discrets.Clear();
                // The list is cleared first, so the rebuilt boxes start at index 0; 42 is passed
                // as the discrete count.
                page.GetMethod("InitCheckBoxDiskrets", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { 42 });
                Assert.Equal(new[] { "ДОК1", "Неис.ДОК1" }, discrets.Take(2).Select(c => c.Text));
            }
        }

        [Fact]
        public void EmulationPageOfTwentyFourCurrentsStepsAValueInTheCultureItShows()
        {
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            this._device.Info.Plant = "T24N0D40R35";
            using (SYREDOR.MRUNIVERSAL.Emulation.EmulationForm form = new SYREDOR.MRUNIVERSAL.Emulation.EmulationForm(this._device))
            {
                form.Show();
                Type page = typeof(SYREDOR.MRUNIVERSAL.Emulation.EmulationForm);
                List<MaskedTextBox> boxes = (List<MaskedTextBox>)page.GetField("_listTextBoxesControls", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                List<Button> buttons = (List<Button>)page.GetField("_listButtons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // The 24-current plant, set before the page is made, gives three boxes per
                // current, 72 in all.
                Assert.Equal(24 * 3, boxes.Count);

                ((NumericUpDown)page.GetField("_stepNumeric", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form)).Value = 0.01m;
                boxes[0].Text = 1.5.ToString(CultureInfo.CurrentCulture);
                buttons[0].PerformClick();

                Assert.Equal(1.51.ToString(CultureInfo.CurrentCulture), boxes[0].Text);
            }
        }

        [Fact]
        public void ScenePlaybackEndsWithItsPage()
        {
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            EmulationForm form = new EmulationForm(this._device);
            form.Show();
            Func<string, object> field = name => typeof(EmulationForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
            // Pumps messages for about a second, so the page's timers and link replies can run.
            Action settle = () => { Stopwatch watch = Stopwatch.StartNew(); StandInLink.Pump(() => watch.ElapsedMilliseconds > 1000); };
            int boxes = ((List<MaskedTextBox>)field("_listTextBoxesControls")).Count, discrets = ((List<CheckBox>)field("_listDiscretsControls")).Count;
            ((List<EmulScene>)field("_emulationScene")).Add(new EmulScene("1", 50, new double[boxes].ToList(), new CheckState[discrets].ToList()));
            // Starts playback through the start button's click handler, without a real click.
            typeof(EmulationForm).GetMethod("_startSceneButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
            settle();

            form.Close();
            settle();
            // Word 0x5800 holds the emulation structure, the same place the last test reads it
            // from. Once the page has closed, no scene step may overwrite this marker, so it must
            // still read 0xAAAA.
            this._slave.Memory.Words[0x5800] = 0xAAAA;
            settle();

            Assert.Equal(0xAAAA, this._slave.Memory.Words[0x5800]);
        }

        [Fact]
        public void EachPageOfTheFormsListOpensWithTheDevice()
        {
            // As DllLoader does: every node type of the plug-in is made without the device for its name and image.
            foreach (Type type in typeof(MRUniversal).Assembly.GetTypes().Where(t => typeof(INodeView).IsAssignableFrom(t) && !t.IsAbstract))
            {
                INodeView node = (INodeView)Activator.CreateInstance(type);
                Assert.False(string.IsNullOrEmpty(node.NodeName), type.Name);
                Assert.NotNull(node.NodeImage);
            }
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            // Forms is read again for each HaveGraphicEditor value, so the pages listed with and
            // without the graphic editor are all opened.
            foreach (bool graphicEditor in new[] { false, true })
            {
                this._device.Info.HaveGraphicEditor = graphicEditor;
                foreach (Type type in this._device.Forms)
                {
                    // As FormManager does: the page gets the device through its constructor.
                    using (Form form = (Form)Activator.CreateInstance(type, this._device))
                    {
                        form.Show();
                        // Lets the messages queued while the page loaded run before the page is
                        // checked and disposed.
                        Application.DoEvents();
                        Assert.Equal(typeof(MRUniversal), ((IFormView)form).FormDevice);
                    }
                }
            }
        }

        [Fact]
        public void LogicPageCompilesASchemeAndWritesItWithItsArchive()
        {
            using (BSBGLEF form = new BSBGLEF(this._device))
            {
                form.Show();
                // The page's tab container is reached through its non-public field, and a new
                // sheet tab is added to it.
                Crownwood.Magic.Controls.TabControl filler = (Crownwood.Magic.Controls.TabControl)Field("_filler").GetValue(form);
                BSBGLTab tab = new BSBGLTab();
                tab.InitializeBSBGLSheet("Схема1", SheetFormat.New, this._device, null);
                filler.TabPages.Add(tab);
                SchematicSystem built = SchemeBuilder.Build();
                // The blocks of the built scheme are copied by description into the tab's
                // schematic in their order, so the Link calls below can name them by index.
                foreach (var block in built.BlockManager.GetBlockList()) tab.Schematic.BlockManager.AddBlock(block.GetDescription());
                SchemeBuilder.Link(tab.Schematic, 0, 3, 1);
                SchemeBuilder.Link(tab.Schematic, 1, 3, 2);
                SchemeBuilder.Link(tab.Schematic, 3, 4, 1);
                SchemeBuilder.Link(tab.Schematic, 2, 4, 2);
                SchemeBuilder.Link(tab.Schematic, 4, 5, 1);
                SchemeBuilder.Link(tab.Schematic, 5, 6, 1);

                // As StartWriteToDeviceMainArchive does, without its questions.
                Field("_isCompileScheme").SetValue(form, true);
                // The packed project is stored before compiling; the archive written later is
                // compared with it.
                Field("_compressedZip").SetValue(form, Call(form, "CompresseProject"));
                Assert.True((bool)Call(form, "CompileProject"));
                // The compiled program, which is written to the device in pages of 1024 words.
                ushort[] bin = (ushort[])Field("_binFile").GetValue(form);
                Call(form, "SaveCompiledProject");
                string archive = Path.Combine(this._folder, "logarch.zip");
                // Waits until the file service holds a non-empty archive, which ends the write.
                StandInLink.Pump(() => File.Exists(archive) && new FileInfo(archive).Length > 0);

                // Page 3 was the last page written to 0x4300, then the start word 0xFF (0xE00).
                Assert.Equal(3, this._slave.Memory.Words[0x4000]);
                // Page 3 of the program starts at word 3 × 1024 = 3072 of the binary, and its 1024
                // words must equal those from 0x4300.
                Assert.Equal(bin.Skip(3 * 1024).Take(1024), this._slave.Memory.Words.Skip(0x4300).Take(1024));
                // The archive is the packed project.
                Assert.Equal(Common.TOBYTES((ushort[])Field("_compressedZip").GetValue(form), false), File.ReadAllBytes(archive));
                // A device archive longer than the scheme does not match (and does not throw).
                byte[] scheme = (byte[])Call(form, "MakeBinFromXml");
                // The scheme built from the current XML matches itself.
                Assert.True((bool)Call(form, "CompareScheme", scheme));
                Assert.False((bool)Call(form, "CompareScheme", scheme.Concat(new byte[] { 1, 2 }).ToArray()));
            }
        }

        [Fact]
        public void ConfigurationOfTheDeviceVersionIsWrittenReadAndKeptInXml()
        {
            // Forms is read first. The page is found among all nested controls of the
            // configuration form, which must hold exactly one 1.21 page.
            Type[] forms = this._device.Forms;
            using (ConfigurationForm form = new ConfigurationForm(this._device))
            {
                // MR771 1.21 works on the 1.21 layout.
                var page = All(form).OfType<ConfigurationBaseForm<ConfigurationStruct771Vers121>>().Single();
                var entity = this._device.Configuration771Vers121;
                entity.Value.ConfigIPStruct.Ip1Lo2 = 168;
                bool written = false, read = false;
                entity.AllWriteOk += o => written = true;
                entity.AllReadOk += o => read = true;
                entity.SaveStruct();
                StandInLink.Pump(() => written);

                string path = Path.Combine(this._folder, "config.xml");
                Directory.CreateDirectory(this._folder);
                // File round trip: the value is replaced by a fresh structure, so 168 can only
                // come back from the file.
                page.SaveToFile(path);
                entity.Value = new ConfigurationStruct771Vers121();
                page.LoadFromFile(path);
                Assert.Equal((ushort)168, entity.Value.ConfigIPStruct.Ip1Lo2);

                entity.Value = new ConfigurationStruct771Vers121();
                page.ReadConfiguration();
                StandInLink.Pump(() => read);
                Assert.Equal((ushort)168, entity.Value.ConfigIPStruct.Ip1Lo2);
            }
        }

        [Fact]
        public void LogicStartAndStopCommandsSetTheirBits()
        {
            bool started = false, stopped = false;
            this._device.StartSpl.AllWriteOk += o => started = true;
            this._device.StopSpl.AllWriteOk += o => stopped = true;
            this._device.StartSpl.Value.Word = 0xFF;
            this._device.StartSpl.SaveStruct5();
            StandInLink.Pump(() => started);
            Assert.True(this._slave.Memory.GetBit(3341));
            this._device.StopSpl.Value.Word = 0xFF;
            this._device.StopSpl.SaveStruct5();
            StandInLink.Pump(() => stopped);
            Assert.True(this._slave.Memory.GetBit(3340));
        }

        [Fact]
        public void GraphicElementsReadBackTheSignalOfTheirBase()
        {
            // These static lists are shared, so the test fills them here and empties them in
            // finally.
            CommandsList.RelaysSignals.AddRange(new[] { "НЕТ", "Р1" });
            CommandsList.Faults.AddRange(new[] { "НЕТ", "Неисправность 1" });
            try
            {
                ElementsGE elements = new ElementsGE();
                // 64 inputs, each set to the first relay name except index 1, taken from the fault
                // list, and index 2, set to the second relay name.
                List<DiskretsInputSignals> signals = Enumerable.Range(0, 64).Select(i => new DiskretsInputSignals("Битовых величин", "НЕТ")).ToList();
                signals[1] = new DiskretsInputSignals("Неисправностей", "Неисправность 1");
                signals[2] = new DiskretsInputSignals("Битовых величин", "Р1");
                elements.FillStructForWriteSignals(signals, new List<string>());

                // Reading back must give each signal together with the name of the list it came
                // from.
                List<DiskretsInputSignals> read = elements.GetDiskretsSignals();
                Assert.Equal("Неисправность 1", read[1].DiskretsSignals);
                Assert.Equal("Неисправностей", read[1].NumberBD);
                Assert.Equal("Р1", read[2].DiskretsSignals);
            }
            finally
            {
                CommandsList.RelaysSignals.Clear();
                CommandsList.Faults.Clear();
            }
        }

        [Fact]
        public void OscillogramOfLineVoltagesIsBuiltSavedAndLoaded()
        {
            Type[] forms = this._device.Forms;
            ChannelWithBase[] channels = this._device.AllChannelsVers316.Value.Rows;
            // The oscillograph packs discretes in whole words or a half word (40: two words and a half);
            // Load takes their count from the device's inputs.
            int discrets = 40;
            InputLogicStruct.DiscretsCount = discrets;
            // Eight analog words for 4 currents and 4 voltages, then discretes and channels packed
            // 16 to a word, rounded up. With 24 channels, for example, (40 + 24 + 15) / 16 = 4,
            // giving 12 words.
            int words = 8 + (discrets + channels.Length + 15) / 16;
            this._device.OscOptions.Value = new OscOptionsStruct { SizeCounting = words, CurrentsCount = 4, VoltagesCount = 4, DiscretsCount = discrets, ChannelsCount = channels.Length };
            MeasureTransStruct measure = new MeasureTransStruct();
            measure.ChannelU.Input = Strings.InputBinding.Last();
            // 5 samples of varying words cut to 16 bits.
            ushort[] pages = Enumerable.Range(0, 5 * words).Select(i => (ushort)(i * 7919 + 13)).ToArray();
            OscJournalStruct journal = new OscJournalStruct { Len = 5, After = 2, Stage = "I>", GetDate = "05.03.2024", GetTime = "14:07:09.450" };
            CountingList saved = new CountingList(this._device, pages, journal, measure, channels);

            string path = Path.Combine(this._folder, "osc.hdr");
            Directory.CreateDirectory(this._folder);
            saved.Save(path);
            // Bound to the last entry, the voltages are line voltages.
            Assert.Contains(File.ReadAllLines(Path.ChangeExtension(path, "cfg")), l => l.StartsWith("5,Uab,"));
            // A fresh list loads the files back; the counts, discretes and channels must match
            // exactly.
            CountingList loaded = new CountingList(0).Load(path, this._device);
            Assert.Equal(saved._count, loaded._count);
            Assert.Equal(saved._discrets, loaded._discrets);
            Assert.Equal(saved._channels, loaded._channels);
            // Currents are compared rounded to six places, so differences below that precision do
            // not fail the test.
            Assert.Equal(saved._currents[0].Select(v => Math.Round(v, 6)), loaded._currents[0].Select(v => Math.Round(v, 6)));
        }

        [Fact]
        public void AnEmulationFileWithTwoRelaysLoadsBothWhileWriting()
        {
            WriteStructEmul saved = new WriteStructEmul();
            // Relays 1 and 28 are set in the saved file; they must come back at list indexes 0 and
            // 27.
            saved.RelaysSignals.R1 = saved.RelaysSignals.R28 = true;
            string path = Path.Combine(Path.GetTempPath(), "emul_" + Guid.NewGuid().ToString("N") + ".xml");
            using (StreamWriter writer = new StreamWriter(path))
            {
                new XmlSerializer(typeof(ForSaveEmulClass)).Serialize(writer, new ForSaveEmulClass { WriteStruct = saved, EmulScene = new List<EmulScene>() });
            }

            using (EmulationForm form = new EmulationForm(this._device))
            {
                form.Show();
                Func<string, object> field = name => typeof(EmulationForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // Each write is read back; the page is left to settle after each step.
                Action settle = () => { Stopwatch watch = Stopwatch.StartNew(); StandInLink.Pump(() => watch.ElapsedMilliseconds > 2000); };
                ((CheckBox)field("_writeEmulButton")).Checked = true;
                settle();
                // The message box that reports the load is closed as soon as it shows.
                System.Windows.Forms.Timer close = new System.Windows.Forms.Timer { Interval = 100 };
                close.Tick += (s, e) => Application.OpenForms.Cast<Form>().Where(f => f != form && f.Modal).ToList().ForEach(f => f.Close());
                close.Start();
                typeof(EmulationForm).GetMethod("FromXml", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { path });
                close.Stop();
                settle();

                List<CheckBox> relays = (List<CheckBox>)field("_listRelesControls");
                Assert.Equal(new[] { 0, 27 }, Enumerable.Range(0, relays.Count).Where(i => relays[i].Checked));
            }
            File.Delete(path);
            WriteStructEmul device = new WriteStructEmul();
            device.InitStruct(Common.TOBYTES(this._slave.Memory.Words.Skip(0x5800).Take(device.GetSize()).ToArray(), false));
            Assert.True(device.RelaysSignals.R1 && device.RelaysSignals.R28);
        }

        /// <summary>
        /// Lists every descendant control depth first, each control ahead of its own children.
        /// </summary>
        private static IEnumerable<Control> All(Control parent) => parent.Controls.Cast<Control>().SelectMany(c => All(c).Prepend(c));

        private static FieldInfo Field(string name) => typeof(BSBGLEF).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);

        /// <summary>
        /// Finds a non-public method by its name and the runtime types of the arguments, so every
        /// argument must be non-null and match its parameter type exactly.
        /// </summary>
        private static object Call(BSBGLEF form, string name, params object[] args) =>
            typeof(BSBGLEF).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(form, args);
    }
}
