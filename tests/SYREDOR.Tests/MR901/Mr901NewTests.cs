using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR901NEW;
using SYREDOR.MR901NEW.Configuration.Structures.Connections;
using SYREDOR.MR901NEW.Configuration.Structures.Oscope;
using SYREDOR.MR901NEW.FileSharingService;
using SYREDOR.MR901NEW.Measuring;
using SYREDOR.MR901NEW.Osc.HelpClasses;
using SYREDOR.MR901NEW.Osc.Loaders;
using SYREDOR.MR901NEW.Osc.Structures;
using SYREDOR.Tests.Structures;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.MR901
{
    /// <summary>The МР901 (в.3.xx) device and its pages against the device stand-in with images/MR901NEW.txt (firmware 3.03).</summary>
    public class Mr901NewTests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        /// <summary>
        /// Built fresh per test, so the connection-mode changes below do not leak into other tests.
        /// </summary>
        private readonly MR901New _device;

        public Mr901NewTests()
        {
            this._slave = StandInLink.Slave("MR901NEW.txt");
            StandInLink.Connect(this._slave, this._mb);
            this._device = new MR901New(this._mb) { DeviceNumber = 1, IsConnect = true, DeviceDlgInfo = new DeviceDlgInfo() };
            // LoadVersion fills type, version and plant from the image before any test reads them.
            StandInLink.LoadVersion(this._device);
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            this._slave.Dispose();
        }

        [Fact]
        public void IdentifiesItselfAndOffersFileSharingOnlyInConnectionMode()
        {
            Assert.Equal("MR901", this._device.DeviceType);
            Assert.Equal("3.03", this._device.DeviceVersion);
            Assert.Equal("T24N0D32R35", this._device.DevicePlant);
            // Outside connection mode the list leaves out FileSharingForm.
            this._device.DeviceDlgInfo.IsConnectionMode = false;
            Assert.DoesNotContain(typeof(FileSharingForm), this._device.Forms);
            // The static Strings.DevicePlant holds the same plant string as the device.
            Assert.Equal("T24N0D32R35", Strings.DevicePlant);

            // Switching the same device to connection mode adds FileSharingForm without
            // reconnecting.
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            Assert.Contains(typeof(FileSharingForm), this._device.Forms);
        }

        [Fact]
        public void EachPageOfTheFormsListOpensWithTheDevice()
        {
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            foreach (Type type in this._device.Forms)
            {
                using (Form form = (Form)Activator.CreateInstance(type, this._device))
                {
                    form.Show();
                    // Every page must report the MR901New type; each form is disposed before the
                    // next.
                    Assert.Equal(typeof(MR901New), ((IFormView)form).FormDevice);
                }
            }
        }

        [Fact]
        public void MeasuringPageReadsTheDiscretBase()
        {
            using (MeasuringForm form = new MeasuringForm(this._device))
            {
                form.Show();
                // Only the first tab's grid is waited on; its rows show the discrete base was read
                // and displayed.
                DataGridView grid = form.Controls.OfType<TabControl>().Single().TabPages[0].Controls.OfType<DataGridView>().Single();
                StandInLink.Pump(() => grid.Rows.Count > 0);
            }
        }

        [Fact]
        public void DiscretBaseDecodesInputsRelaysAndFaults()
        {
            ushort[] words = new ushort[64];
            // 0x0005 sets discretes 0 and 2 and leaves 1 clear, matching the Take(3) check.
            words[0] = 0x0005;
            // Word 23 bit 7 decodes to Relays[0].
            words[23] = 0x0080;
            words[32 + 1] = 0x0008; // alarm word 1, bit 3: a logic fault
            DiscretDataBaseBigStruct discret = Words.Decode<DiscretDataBaseBigStruct>(words);

            Assert.Equal(new[] { true, false, true }, discret.Discrets.Take(3));
            Assert.True(discret.Relays[0]);
            Assert.Equal(12, discret.Indicators.Count);
            // That single alarm bit raises both the folded FaultLogic flag and Faults[17].
            Assert.True(discret.FaultLogic && discret.Faults[17]);
            // The round trip must rebuild all 64 words.
            Assert.Equal(words, discret.GetValues());
        }

        [Fact]
        public void TransformerOptionsOfBothGroupsAreRead()
        {
            bool ok = false;
            CurrentOptionsLoader loader = new CurrentOptionsLoader(this._device);
            // The handler is attached before StartRead, so LoadOk cannot be missed.
            loader.LoadOk += () => ok = true;
            loader.StartRead();
            StandInLink.Pump(() => ok);
            // After LoadOk the indexer returns options at index 1 as well.
            Assert.NotNull(loader[1]);
        }

        /// <summary>
        /// СШ1 on (2 virtual currents), 2 currents, 32 discretes (the plant's D32) and 24 channels in 8 words
        /// per sample: discretes in words 4 and 5, channels in word 6 and the low byte of word 7.
        /// </summary>
        private CountingList Build(int samples, ushort[] pages = null)
        {
            // Eight words per sample: with discretes in words 4 and 5 and channels in 6 and the
            // low byte of 7, words 0 to 3 carry the 4 currents, 2 measured and 2 virtual.
            this._device.OscOptions.Value = new OscSettintsStruct { SizeCounting = 8, CurrentsVirtCount = 2, CurrentsCount = 2, DiscretsCount = 32, ChannelsCount = 24 };
            this._device.AllChannelsVer303.Value.Rows = Enumerable.Range(0, 24).Select(i => new ChannelWithBase { Channel = (ushort)(i + 1) }).ToArray();
            Type[] forms = this._device.Forms;
            this._device.InitDefaultList();
            ConnectionsAndTransformer cnt = new ConnectionsAndTransformer
            {
                Connections = new AllConnectionStruct { AllItt = { 0, 100, 200 }, IttJoin = 1000 },
                TN = new ParametersNTStruct()
            };
            // Generated pages use the same word formula as the MR7LDP tests; a caller's pages
            // replace them, as the half-word channel test does.
            pages = pages ?? Enumerable.Range(0, samples * 8).Select(i => (ushort)(i * 7919 + 13)).ToArray();
            OscJournalStruct journal = new OscJournalStruct { Len = samples, After = 2, Stage = "1", GetDate = "05.03.2024", GetTime = "14:07:09.450" };
            // SH1 is on, which gives the two virtual currents.
            return new CountingList(this._device, pages, journal, cnt, new OscopeConfigStruct { SH1 = true });
        }

        [Fact]
        public void OscillogramIsBuiltFromPagesSavedAndLoaded()
        {
            CountingList saved = Build(5);
            // Four currents: the 2 measured plus the 2 virtual ones from SH1.
            Assert.Equal(4, saved._currents.Length);
            // Word 3 = 3 × 7919 + 13 = 23770, positive as a short, times √2 × 200 × 40 / 32767 ≈
            // 0.34528, about 8207.3.
            Assert.Equal(Math.Sqrt(2) * 200 * 40 / 32767 * (short)(3 * 7919 + 13), saved._currents[3][0], 9);
            Assert.Equal(32, saved._discrets.Length);
            Assert.Equal(24, saved._channels.Length);

            string path = Path.Combine(Path.GetTempPath(), "mr901_" + Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                saved.Save(path);
                // Load runs on an empty list made with 0 and returns the list read back from the
                // files.
                CountingList loaded = new CountingList(0).Load(path, this._device);

                Assert.True(loaded.IsLoad);
                Assert.Equal(saved._discrets, loaded._discrets);
                Assert.Equal(saved._channels, loaded._channels);
                for (int i = 0; i < saved._currents.Length; i++)
                {
                    // Rounding to 6 places allows for precision lost in the saved files.
                    Assert.Equal(saved._currents[i].Select(v => Math.Round(v, 6)), loaded._currents[i].Select(v => Math.Round(v, 6)));
                }
            }
            finally
            {
                // All three files Save writes are deleted even when an assert fails.
                foreach (string ext in new[] { "cfg", "hdr", "dat" }) File.Delete(Path.ChangeExtension(path, ext));
            }
        }

        [Fact]
        public void ChannelsEndingInAHalfWordTakeTheLowByteOfTheLastWordOnly()
        {
            // Channels 1-16 are word 6, channels 17-24 the low byte of word 7; its bit 15 is no channel.
            ushort[] pages = { 0, 0, 0, 0, 0, 0, 0x0001, 0x8001 };
            // One sample of the given 8 words; words 0 to 5 are zero, so no current or discrete
            // bit is set.
            CountingList list = Build(1, pages);

            ushort[] channels = list._channels.Select(c => c[0]).ToArray();
            Assert.Equal(24, channels.Length);
            // 0x0001 in word 6 is channel 0; 0x8001 in word 7 sets channel 16 from bit 0 while bit
            // 15 is dropped, so the count stays 24 and only indexes 0 and 16 are 1.
            Assert.Equal(new[] { 0, 16 }, Enumerable.Range(0, channels.Length).Where(i => channels[i] == 1));
        }
    }
}
