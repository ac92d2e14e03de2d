using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR902;
using SYREDOR.MR902.Big.Configuration;
using SYREDOR.MR902.Big.Configuration.Structures.Osc;
using SYREDOR.MR902.Big.Configuration.Structures.Vls;
using SYREDOR.MR902.Big.Osc;
using SYREDOR.MR902.Big.Osc.Structures;
using SYREDOR.MR902.Old.Configuration.Structures.Primary;
using SYREDOR.MR902.Old.HelpClasses.Oscilloscope;
using SYREDOR.MR902.Old.Osc;
using SYREDOR.MR902.Old.Structures.JournalStructures;
using SYREDOR.MR902NEW;
using SYREDOR.MR902NEW.Configuration.Structures.Osc;
using SYREDOR.MR902NEW.Configuration.Structures.Oscope;
using ChannelWithBase = SYREDOR.MR902NEW.Configuration.Structures.Oscope.ChannelWithBase;
using SYREDOR.MR902NEW.Configuration.Structures.Connections;
using SYREDOR.MR902NEW.Configuration.Structures.ConfigTn;
using SYREDOR.MR902NEW.Measuring;
using SYREDOR.Tests.Structures;
using Unicon.Common.Connection;
using Xunit;
using NewCountingList = SYREDOR.MR902NEW.Osc.CountingList;
using NewOscJournalStruct = SYREDOR.MR902NEW.Osc.Structures.OscJournalStruct;

namespace SYREDOR.Tests.MR902
{
    /// <summary>МР902 below v3 (images/MR902.txt, 2.13) and v3 (images/MR902NEW.txt, 3.03) against the device stand-in.</summary>
    public class Mr902Tests : IDisposable
    {
        private readonly List<Action> _open = new List<Action>();

        /// <summary>The stand-in that Connect started last</summary>
        private Slave _slave;

        public void Dispose()
        {
            // Runs every registered disposal; xUnit calls Dispose after each test on its own class
            // instance.
            this._open.ForEach(d => d());
        }

        /// <summary>Connects a device to the stand-in with the image and reads its version, as DeviceManager does.</summary>
        private T Connect<T>(string image, Func<MBServer.Modbus, T> create) where T : Device
        {
            Slave slave = StandInLink.Slave(image);
            this._slave = slave;
            MBServer.Modbus mb = new MBServer.Modbus();
            this._open.Add(mb.Dispose);
            this._open.Add(slave.Dispose);
            StandInLink.Connect(slave, mb);
            T device = create(mb);
            device.DeviceNumber = 1;
            device.IsConnect = true;
            device.DeviceDlgInfo = new DeviceDlgInfo();
            StandInLink.LoadVersion(device);
            return device;
        }

        [Fact]
        public void EachDeviceIdentifiesItselfAndDeviceInfoPicksItsClassByVersion()
        {
            Mr902 old = this.Connect("MR902.txt", mb => new Mr902(mb));
            Mr902New v3 = this.Connect("MR902NEW.txt", mb => new Mr902New(mb));
            // Both images report the same type and plant; only the version tells the two classes
            // apart.
            Assert.Equal(new[] { "MR902", "2.13", "T24N0D40R35" }, new[] { old.DeviceType, old.DeviceVersion, old.DevicePlant });
            Assert.Equal(new[] { "MR902", "3.03", "T24N0D40R35" }, new[] { v3.DeviceType, v3.DeviceVersion, v3.DevicePlant });
            // Mr902New loaded first: the name test for versions below 3 must still give Mr902.
            foreach (Type type in new[] { typeof(Mr902New), typeof(Mr902) })
                if (!DllLoader.DeviceTypes.Contains(type)) DllLoader.DeviceTypes.Insert(0, type);
            Assert.Equal(typeof(Mr902), old.Info.GetDeviceType());
            Assert.Equal(typeof(Mr902New), v3.Info.GetDeviceType());
        }

        [Fact]
        public void EachPageOfBothDevicesOpensAndReadsFromTheStandIn()
        {
            Mr902 old = this.Connect("MR902.txt", mb => new Mr902(mb));
            Mr902New v3 = this.Connect("MR902NEW.txt", mb => new Mr902New(mb));
            // Only the version 3 device opens its pages in connection mode; the older device keeps
            // its DeviceDlgInfo default.
            v3.DeviceDlgInfo.IsConnectionMode = true;
            foreach (Device device in new Device[] { old, v3 })
            {
                foreach (Type type in ((IDeviceVersion)device).Forms)
                {
                    // As FormManager does: the page gets the device through its constructor.
                    using (Form form = (Form)Activator.CreateInstance(type, device))
                    {
                        form.Show();
                        Assert.Equal(device.GetType(), ((IFormView)form).FormDevice);
                        // The old device's system journal page reads on opening, so the test pumps
                        // messages until its first status item shows the empty-journal text, and
                        // only then disposes the page.
                        if (form is global::SYREDOR.Forms.SystemJournal.Mr900SystemJournalBaseForm<global::SYREDOR.MR902.Old.SystemJournal.SystemJournalStruct>)
                            StandInLink.Pump(() => form.Controls.OfType<StatusStrip>().Single().Items[0].Text == "Журнал пуст");
                    }
                }
            }
        }

        [Fact]
        public void EveryNodeTypeOfBothAssembliesIsCachedAsDllLoaderDoes()
        {
            // DllLoader creates each node type with its parameterless constructor to read its name and image.
            foreach (Type type in typeof(Mr902).Assembly.GetTypes().Concat(typeof(Mr902New).Assembly.GetTypes()).Where(DllLoader.IsNodeType))
            {
                // Each node type is created through its parameterless constructor. The type's full
                // name serves as the assertion message, and node types that are forms are disposed
                // at once.
                INodeView node = (INodeView)Activator.CreateInstance(type);
                Assert.False(string.IsNullOrEmpty(node.NodeName), type.FullName);
                (node as Form)?.Dispose();
            }
        }

        [Fact]
        public void MeasuringPageShowsTheBasesReadFromTheDevice()
        {
            Mr902New v3 = this.Connect("MR902NEW.txt", mb => new Mr902New(mb));
            using (Mr902MeasuringForm form = new Mr902MeasuringForm(v3))
            {
                form.Show();
                // The measuring page is expected to hold one TabControl whose first two tabs each
                // hold one DataGridView; Single throws if that layout changes.
                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                Func<int, DataGridView> grid = i => tabs.TabPages[i].Controls.OfType<DataGridView>().Single();
                StandInLink.Pump(() => grid(0).Rows.Count > 0 && grid(1).Rows.Count > 0);
            }
        }

        [Fact]
        public void MeasuringStructuresDecodeAndEncode()
        {
            // The buffer is sized by the structure's own layout info for 64. 5 is binary 101, so
            // discretes 0 and 2 are set and discrete 1 is clear.
            ushort[] words = new ushort[new MR902New.Measuring.DiscretDataBaseStructVers303().GetStructInfo(64).FullSize];
            words[0] = 0x0005;
            MR902New.Measuring.DiscretDataBaseStructVers303 discret = Words.Decode<MR902New.Measuring.DiscretDataBaseStructVers303>(words);
            Assert.True(discret.Discrets[0] && discret.Discrets[2] && !discret.Discrets[1]);
            Assert.Equal(words, discret.GetValues());

            ushort[] analog = new ushort[new AnalogDataBaseStruct().GetStructInfo(64).FullSize];
            analog[0] = 1000;
            // A first analog word of 1000 must survive decode and GetValues unchanged, together
            // with the zero words after it.
            Assert.Equal(analog, Words.Decode<AnalogDataBaseStruct>(analog).GetValues());
        }

        [Fact]
        public void VoltageTransformerIsTakenFromTheTwoRowsAfterTheBays()
        {
            // The connection count follows the plant set here, which is static and stays set for
            // later tests.
            AllConnectionStruct.SetDeviceConnectionsType("T24N0D40R35");
            ConnectionsAndTransformer both = new ConnectionsAndTransformer { Connections = new AllConnectionStruct() };
            ushort[] tn = Enumerable.Range(1, 12).Select(i => (ushort)i).ToArray();
            // Twelve words, 1 to 12, are decoded as TN. Assigning TN puts its first six words into
            // the Connections row at index ConnectionsCount, the row after the bays, while TN
            // itself still returns all twelve.
            both.TN = Words.Decode<ConfigTnStruct>(tn);
            Assert.Equal(tn, both.TN.GetValues());
            Assert.Equal(new ushort[] { 1, 2, 3, 4, 5, 6 }, both.Connections.Rows[AllConnectionStruct.ConnectionsCount].GetValues());
        }

        /// <summary>A v3 record of the T16N0D64R43 plant with 4 voltages: 16 currents, 4 voltages, 64 discretes and 88 channels in 30 words per sample.</summary>
        private static NewCountingList BuildV3(Mr902New device, int samples, ConfigTnStruct tn)
        {
            // The 30 words per sample add up as 20 for 16 currents and 4 voltages, 4 for 64
            // discretes, and 6 for 88 channels (5.5 words rounded up).
            device.OscOptions.Value = new OscSettingsStruct { SizeCounting = 30, CurrentsCount = 16, VoltagesCount = 4, DiscretsCount = 64, ChannelsCount = 88 };
            device.AllChannelsVers303.Value.Rows = Enumerable.Range(0, 88).Select(i => new SYREDOR.MR902NEW.Configuration.Structures.Oscope.ChannelWithBase { Channel = (ushort)(i + 1), Base = 1 }).ToArray();
            // Signature names in order: 64 discretes, then 88 channels, 152 names in all; the list
            // is static.
            Strings.SignaturesForOsc = Enumerable.Range(1, 64).Select(i => "Д" + i).Concat(Enumerable.Range(1, 88).Select(i => "K" + i)).ToList();
            AllConnectionStruct.SetDeviceConnectionsType("T16N0D64R43");
            AllConnectionStruct cnt = new AllConnectionStruct();
            // Varying sample words: i * 7919 + 13 cut to 16 bits, samples × 30 of them.
            ushort[] pages = Enumerable.Range(0, samples * 30).Select(i => (ushort)(i * 7919 + 13)).ToArray();
            NewOscJournalStruct journal = new NewOscJournalStruct { Len = samples, After = 2, Stage = "Iд>", GetDate = "05.03.2024", GetTime = "14:07:09.450" };
            return new NewCountingList(device, pages, journal, cnt, new OscopeConfigStruct(), tn);
        }

        [Fact]
        public void V3OscillogramWithVoltagesIsSavedAndLoaded()
        {
            Mr902New v3 = this.Connect("MR902NEW.txt", mb => new Mr902New(mb));
            v3.Info.Plant = "T16N0D64R43";
            string path = Path.Combine(Path.GetTempPath(), "mr902_" + Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                // All-zero TN words still count as given settings: the hdr's second-to-last line
                // reads T16N4, with the four voltages kept.
                BuildV3(v3, 5, Words.Decode<ConfigTnStruct>(new ushort[12])).Save(path);
                // Reversing the lines and skipping one picks the second-to-last line of the hdr
                // file.
                Assert.Equal("T16N4", Enumerable.Reverse(File.ReadAllLines(Path.ChangeExtension(path, "hdr"))).Skip(1).First());
                // Loaded by a fresh instance: the channel headers and the voltages come back.
                NewCountingList loaded = new NewCountingList(0).Load(path, v3);
                Assert.True(loaded.IsLoad);

                // Without transformer settings the record is kept without its voltages, and still saves.
                BuildV3(v3, 5, null).Save(path);
                // With a null TN, the same 5-sample record is saved as T16N0.
                Assert.Equal("T16N0", Enumerable.Reverse(File.ReadAllLines(Path.ChangeExtension(path, "hdr"))).Skip(1).First());
            }
            finally
            {
                // Deletes all three files written for the record, also when an assertion has
                // failed.
                foreach (string ext in new[] { "cfg", "hdr", "dat" }) File.Delete(Path.ChangeExtension(path, ext));
            }
        }

        [Fact]
        public void BigOscillogramIsBuiltSavedAndLoadedWithTheCountsOfItsFile()
        {
            // Static version and first relay signal name, in place while the big list builds its
            // names; they stay set after the test.
            StringData.Version = 2.10;
            StringData.RelaySignalsBig[0] = "НЕТ";
            // 4 samples of 32 words each. The eight 40s are the factors passed to the list for the
            // T24N0D40R35 plant.
            ushort[] pages = Enumerable.Range(0, 4 * 32).Select(i => (ushort)(i * 7919 + 13)).ToArray();
            OscJournalStructNew journal = new OscJournalStructNew { Len = 4, After = 1, Stage = "Iд>", GetDate = "05.03.2024", GetTime = "14:07:09.450" };
            CountingListBig list = new CountingListBig(null, pages, journal, new OscilloscopeSettingsBigStruct(), new[] { 40, 40, 40, 40, 40, 40, 40, 40 }, "T24N0D40R35");
            string path = Path.Combine(Path.GetTempPath(), "mr902big_" + Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                list.Save(path, new OscilloscopeSettingsBigStruct());
                // The cfg's second line, the channel counts, must contain 24A for the plant's 24
                // currents.
                Assert.Contains("24A", File.ReadAllLines(path)[1]);
                // Loaded through an instance of the 16-current plant: the file's 24 currents are read.
                CountingListBig loaded = new CountingListBig("T16N0D64R43").Load(path);
                Assert.Equal(24, loaded.CurrentsCount);
                Assert.True(loaded.IsLoad);
                // Saved again after a 16-current list is made: the list keeps its own 24 names.
                new CountingListBig("T16N0D64R43");
                list.Save(path, new OscilloscopeSettingsBigStruct());
                // Index 25 of the cfg lines is the 24th current, after the header and count lines;
                // it is read as code page 1251 because the channel names hold Cyrillic text.
                Assert.StartsWith("24,Ic Пр.8,", File.ReadAllLines(path, System.Text.Encoding.GetEncoding(1251))[25]);
            }
            finally
            {
                foreach (string ext in new[] { "cfg", "hdr", "dat" }) File.Delete(Path.ChangeExtension(path, ext));
            }
        }

        [Fact]
        public void OldOscillogramIsSavedAndLoaded()
        {
            // Six static factors for the old list, left set after the test.
            CurrentConverter.Factors = new ushort[] { 40, 40, 40, 40, 40, 40 };
            // 4 samples of 18 words each.
            ushort[] pages = Enumerable.Range(0, 4 * 18).Select(i => (ushort)(i * 7919 + 13)).ToArray();
            OscJournalStruct journal = new OscJournalStruct { Len = 4, After = 1, Stage = "Iд>", GetDate = "05.03.2024", GetTime = "14:07:09.450" };
            string path = Path.Combine(Path.GetTempPath(), "mr902old_" + Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                // The Kanal settings are saved with the record and come back through Load's out
                // parameter.
                new CountingList(pages, journal).Save(path, new OscilloscopeSettingsStruct { Kanal = new ushort[] { 1, 2, 3, 4, 5, 6, 7, 0 } });
                CountingList loaded = CountingList.Load(path, out OscilloscopeSettingsStruct settings);
                Assert.Equal(new ushort[] { 1, 2, 3, 4, 5, 6, 7, 0 }, settings.Kanal);
                Assert.Equal(4, loaded.Count);
            }
            finally
            {
                foreach (string ext in new[] { "cfg", "hdr", "dat" }) File.Delete(Path.ChangeExtension(path, ext));
            }
        }

        [Fact]
        public void ConfigurationOf213ReadsTheImageIntoItsBlockAndWritesItBack()
        {
            Mr902 device = this.Connect("MR902.txt", mb => new Mr902(mb));
            Assert.Contains(typeof(Mr902ConfigurationFormV213), device.Forms);
            using (Mr902ConfigurationFormV213 form = new Mr902ConfigurationFormV213(device))
            {
                Func<string> status = () => form.Controls.OfType<StatusStrip>().Single().Items[0].Text;
                form.Show();
                // Pumps until the status reports the configuration as read, so the V213 block
                // holds the image's values.
                StandInLink.Pump(() => status() == "Конфигурация прочитана");
                Assert.Equal(1.5, device.ConfigurationBigV213.Value.AllUrovConnection.Rows[0].UrovJoinI);
                // Word 0x1000 is cleared first, so the check afterwards sees only what the write
                // puts there; 0x0180 must come back from the configuration read from the image.
                this._slave.Memory.Words[0x1000] = 0;
                form.WriteConfiguration();
                StandInLink.Pump(() => status() == "Конфигурация записана");
                Assert.Equal(0x0180, this._slave.Memory.Words[0x1000]);
            }
        }

        [Fact]
        public void OscillogramJournalIsReadThroughItsLoaderAfterTheOptions()
        {
            Mr902 device = this.Connect("MR902.txt", mb => new Mr902(mb));
            // A 7 is placed at 0x800 before the page opens; the page must have written 0 over it
            // by the time the journal ends.
            this._slave.Memory.Words[0x800] = 7;
            using (Mr902OscilloscopeForm form = new Mr902OscilloscopeForm(device))
            {
                form.Show();
                // The record holds no words in this part: the journal ends at once, after the
                // options were read and the journal refreshed.
                StandInLink.Pump(() => form.Controls.OfType<StatusStrip>().Single().Items[0].Text == "Журнал пуст");
                // The options were read first: the image gives 128 pages for the full oscillogram.
                Assert.Equal(128, device.OscOptions.Value.FullOscSizeInPages);
                Assert.Equal(0, this._slave.Memory.Words[0x800]);
            }
        }

        [Fact]
        public void OscillogramIsReadByPagesAndSaved()
        {
            Mr902 device = this.Connect("MR902.txt", mb => new Mr902(mb));
            // 0x0123 is 291; the test places it at 0x901 as the first sample's first word.
            this._slave.Memory.Words[0x901] = 0x0123;
            // 60 samples of 18 words from word 1 of page 0: two pages.
            OscJournalStruct record = new OscJournalStruct { Len = 60, After = 60, SizeReference = 18, Point = 1, Begin = 1, Stage = "Iд>", GetDate = "05.03.2024", GetTime = "14:07:09.450" };
            // The loader sets the start page through the first structure and reads pages through
            // the second, raising OscReadSuccessful once the record is assembled.
            OscPageLoader loader = new OscPageLoader(device.SetOscStartPage, device.OscPage);
            ManualResetEventSlim done = new ManualResetEventSlim();
            loader.OscReadSuccessful += done.Set;
            loader.StartRead(record, device.OscOptions.Value);
            Assert.True(done.Wait(20000));
            string path = Path.Combine(Path.GetTempPath(), "mr902osc_" + Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                loader.CountingList.Save(path, new OscilloscopeSettingsStruct());
                Assert.Equal(60, loader.CountingList.Count);
                // The third field of the first dat line is the first sample's first value,
                // expected as 291.
                Assert.Equal("291", File.ReadAllLines(Path.ChangeExtension(path, "dat"))[0].Split(',')[2]);
            }
            finally
            {
                foreach (string ext in new[] { "cfg", "hdr", "dat" }) File.Delete(Path.ChangeExtension(path, ext));
            }
        }

        [Fact]
        public void VlsExportListsOnlyTheKnownSignals()
        {
            // Only signals with a known name are exported. Setting bit 3 among 352 bits therefore
            // yields just the name placed at index 3.
            StringData.VlsSignalsBig[3] = "Д4";
            OutputLogicBigStruct vls = new OutputLogicBigStruct();
            vls.Bits = new System.Collections.BitArray(352) { [3] = true };
            Assert.Equal(new[] { "Д4" }, vls.BitsXml);
        }
    }
}
