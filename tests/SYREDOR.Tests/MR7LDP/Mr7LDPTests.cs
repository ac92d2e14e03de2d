using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using DeviceStandIn;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR7LDP;
using SYREDOR.MR7LDP.Configuration;
using SYREDOR.MR7LDP.Configuration.Structures;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7LDP.Configuration.Structures.Oscope;
using SYREDOR.MR7LDP.Emulation.Structures;
using SYREDOR.MR7LDP.Measuring;
using SYREDOR.MR7LDP.Measuring.Structures;
using SYREDOR.MR7LDP.Osc.HelpClasses;
using SYREDOR.MR7LDP.Osc.Structures;
using SYREDOR.Tests.Structures;
using Unicon.Common.Connection;
using Xunit;

namespace SYREDOR.Tests.MR7LDP
{
    /// <summary>The МР801LDP device and its pages against the device stand-in with images/MR7LDP.txt (firmware 1.00, Z6).</summary>
    public class Mr7LDPTests : IDisposable
    {
        private readonly Slave _slave;
        private readonly MBServer.Modbus _mb = new MBServer.Modbus();
        private readonly Mr7LDP _device;

        public Mr7LDPTests()
        {
            this._slave = StandInLink.Slave("MR7LDP.txt");
            StandInLink.Connect(this._slave, this._mb);
            // Unit 1, marked connected, so LoadVersion can identify the device from the image.
            this._device = new Mr7LDP(this._mb) { DeviceNumber = 1, IsConnect = true, DeviceDlgInfo = new DeviceDlgInfo() };
            StandInLink.LoadVersion(this._device);
        }

        public void Dispose()
        {
            StandInLink.Close(this._mb);
            // The link is closed before the slave it talks to is disposed.
            this._slave.Dispose();
        }

        [Fact]
        public void IdentifiesItselfFromTheStandInImage()
        {
            Assert.Equal("MR801LDP", this._device.DeviceType);
            Assert.Equal("1.00", this._device.DeviceVersion);
            Assert.Equal("T12N6D58R51", this._device.DevicePlant);
            // Zcount is 6, matching the Z6 group and configuration structures the tests below work
            // with.
            Assert.Equal(6, this._device.Info.Zcount);
            Type[] forms = this._device.Forms;

            // The group size comes from the Z6 group image: 4 groups follow each other from 0x1382.
            Assert.Equal(new GroupSetpointStructZ6().GetValues().Length, this._device.GetGroupSetPointSize());
            Assert.Equal(Mr7LDP.MEASURE_START_ADDRESS + this._device.GetGroupSetPointSize(), this._device.GetStartAddrMeasTrans(1));
            Assert.NotNull(this._device.DictionarySignatures);
            // Indexes 0 and 57 are the first and last of the 58 discrete signatures, and index 58
            // starts the channel names with K1.
            Assert.Equal(new[] { "Д1", "Д58", "K1" }, new[] { StringsConfig.SignaturesForOsc[0], StringsConfig.SignaturesForOsc[57], StringsConfig.SignaturesForOsc[58] });
        }

        [Fact]
        public void EachPageOfTheFormsListOpensWithTheDevice()
        {
            this._device.DeviceDlgInfo.IsConnectionMode = true;
            foreach (bool graphicEditor in new[] { false, true })
            {
                // Only the graphic-editor flag changes between passes, so both page lists open
                // against the same image.
                this._device.Info.HaveGraphicEditor = graphicEditor;
                foreach (Type type in this._device.Forms)
                {
                    // As FormManager does: the page gets the device through its constructor.
                    using (Form form = (Form)Activator.CreateInstance(type, this._device))
                    {
                        form.Show();
                        // Every page must report the Mr7LDP type; each form is disposed before the
                        // next is made.
                        Assert.Equal(typeof(Mr7LDP), ((IFormView)form).FormDevice);
                    }
                }
            }
        }

        [Fact]
        public void MeasuringPageShowsTheBasesReadFromTheDevice()
        {
            Type[] forms = this._device.Forms;
            using (Mr7LDPMeasuringForm form = new Mr7LDPMeasuringForm(this._device))
            {
                form.Show();
                TabControl tabs = form.Controls.OfType<TabControl>().Single();
                // Each tab holds one grid; grids 0, 1 and 2 must all have rows before the checks
                // run.
                Func<int, DataGridView> grid = i => tabs.TabPages[i].Controls.OfType<DataGridView>().Single();
                StandInLink.Pump(() => grid(0).Rows.Count > 0 && grid(1).Rows.Count > 0 && grid(2).Rows.Count > 0);

                // The first row of the first grid names F and its value starts with "50"; what
                // follows those digits is not checked.
                Assert.Equal("F", grid(0).Rows[0].Cells[0].Value);
                Assert.StartsWith("50", (string)grid(0).Rows[0].Cells[1].Value);
                // Some row of the third grid must show "1000" in its value column; row order does
                // not matter.
                Assert.Contains(grid(2).Rows.Cast<DataGridViewRow>(), r => (string)r.Cells[1].Value == "1000");
            }
        }

        [Fact]
        public void ConfigurationIsWrittenReadAndKeptInXml()
        {
            Type[] forms = this._device.Forms;
            using (Mr7LDPConfigurationForm form = new Mr7LDPConfigurationForm(this._device))
            {
                // The handle only: shown, the page would read the device's configuration on Load.
                IntPtr handle = form.Handle;
                // Group index 3 is the fourth of the four groups; C of its CheckTt is changed to
                // 7.
                GroupSetpointStructZ6[] groups = this._device.ConfigurationZ6.Value.AllGroupSetpointsStruct.Setpoints;
                groups[3].CheckTt.C = 7;
                // The edited array is assigned back through the property so the change holds
                // whether or not the getter hands out a copy.
                this._device.ConfigurationZ6.Value.AllGroupSetpointsStruct.Setpoints = groups;
                bool written = false, read = false;
                // Both handlers are attached before any I/O, so neither event can be missed.
                this._device.ConfigurationZ6.AllWriteOk += o => written = true;
                this._device.ConfigurationZ6.AllReadOk += o => read = true;
                // SaveStruct writes the whole configuration; Pump waits for AllWriteOk.
                this._device.ConfigurationZ6.SaveStruct();
                StandInLink.Pump(() => written);

                // The "N" GUID format gives a 32-hex-digit name, so this file cannot clash with
                // another run's file.
                string path = Path.Combine(Path.GetTempPath(), "mr801ldp_" + Guid.NewGuid().ToString("N") + ".xml");
                try
                {
                    form.SaveToFile(path);
                    // The saved XML must carry the device-type element with the МР801LDP name.
                    Assert.Contains("<Тип_устройства>МР801LDP</Тип_устройства>", File.ReadAllText(path));
                    // Value is reset to defaults first, so a 7 after LoadFromFile can only come
                    // from the file.
                    this._device.ConfigurationZ6.Value = new ConfigurationStructZ6();
                    form.LoadFromFile(path);
                    Assert.Equal((ushort)7, this._device.ConfigurationZ6.Value.AllGroupSetpointsStruct.Setpoints[3].CheckTt.C);
                }
                finally
                {
                    // The finally block deletes the file even when an assert fails.
                    File.Delete(path);
                }

                this._device.ConfigurationZ6.Value = new ConfigurationStructZ6();
                form.ReadConfiguration();
                StandInLink.Pump(() => read);
                Assert.Equal((ushort)7, this._device.ConfigurationZ6.Value.AllGroupSetpointsStruct.Setpoints[3].CheckTt.C);
            }
        }

        [Fact]
        public void AGroupValueEditedOnThePageIsWrittenToItsAddress()
        {
            using (Mr7LDPConfigurationForm form = new Mr7LDPConfigurationForm(this._device))
            {
                IntPtr handle = form.Handle;
                // As the user opens it: the blocks, the groups and the group's CheckTt in the page's property grid.
                GridItem item = form.Controls.OfType<PropertyGrid>().Single().SelectedGridItem;
                for (; item.Parent != null; item = item.Parent) { }
                // Each label must match exactly one child or Single throws; "[3]" is the fourth
                // group in Setpoints.
                foreach (string label in new[] { "Misc", "AllGroupSetpointsStruct", "Setpoints", "[3]", "CheckTt", "C" })
                {
                    item = item.GridItems.Cast<GridItem>().Single(i => i.Label == label);
                }
                // Typed in as the grid takes it (Mono's grid entry).
                Assert.True((bool)item.GetType().GetMethod("SetValue").Invoke(item, new object[] { "7", null }));
                bool written = false;
                this._device.ConfigurationZ6.AllWriteOk += o => written = true;
                // WriteConfiguration sends the edited value; the page is disposed only after
                // AllWriteOk has arrived.
                form.WriteConfiguration();
                StandInLink.Pump(() => written);
            }

            ConfigurationStructZ6 read = new ConfigurationStructZ6();
            read.InitStruct(Common.TOBYTES(this._slave.Memory.Words.Skip(0x1000).Take(read.GetSize()).ToArray(), false));
            Assert.Equal((ushort)7, read.AllGroupSetpointsStruct.Setpoints[3].CheckTt.C);
        }

        /// <summary>
        /// An oscillogram of the T12N6D58R51 plant: 2 currents, 1 voltage, 56 discretes and 40 channels
        /// in 9 words per sample (56 discretes end half way through word 6, whose high byte starts the channels).
        /// </summary>
        private CountingList Build(int samples)
        {
            // Nine words per sample: the 56 discrete bits fill words 3, 4, 5 and the low byte of
            // 6, the 40 channel bits fill the high byte of 6 (8) and words 7 and 8 (32), which
            // leaves words 0 to 2 for the 2 currents and 1 voltage.
            this._device.OscOptions.Value = new OscSettintsStruct { SizeCounting = 9, CurrentsCount = 2, VoltagesCount = 1, DiscretsCount = 56, ChannelsCount = 40 };
            // Forty channel rows numbered 1 to 40, one per channel bit.
            this._device.AllChannels.Value.Rows = Enumerable.Range(0, 40).Select(i => new ChannelWithBaseStruct { Channel = (ushort)(i + 1), ChannelStr = "К" + i }).ToArray();
            // One side with Ittl 100 scales the currents; one voltage input with KthValue 10.
            MeasureTransStruct measure = new MeasureTransStruct
            {
                Sides = new[] { new SideStruct { InpIa = 2, InpIb = 1, Ittl = 100 } },
                Uabc = new[] { new KanalTransUStruct { InpUa = 1, KthValue = 10, KanalUType = StringsConfig.KanalUtype[0] } }
            };
            // Word i is i × 7919 + 13 cut to its low 16 bits, giving varied values, some above
            // 0x7FFF that turn negative when read as signed.
            ushort[] pages = Enumerable.Range(0, samples * 9).Select(i => (ushort)(i * 7919 + 13)).ToArray();
            // Len equals the sample count, so the journal describes exactly the pages built.
            OscJournalStruct journal = new OscJournalStruct { Len = samples, After = 2, Stage = "Iд>", GetDate = "05.03.2024", GetTime = "14:07:09.450" };
            return new CountingList(this._device, pages, journal, measure);
        }

        [Fact]
        public void OscillogramIsBuiltFromPagesSavedAndLoaded()
        {
            Type[] forms = this._device.Forms;
            CountingList saved = Build(5);
            // _count 5 matches the journal's Len.
            Assert.Equal(5, saved._count);
            // First current sample: word 1 = 1 × 7919 + 13 = 7932, read as signed, times 100 × 40
            // × 2 × √2 / 65536 ≈ 0.17263, about 1369.3; compared to 9 decimal places.
            Assert.Equal(100 * 40 * 2 * Math.Sqrt(2) / 65536 * (short)(1 * 7919 + 13), saved._currents[0][0], 9);
            Assert.Equal(56, saved._discrets.Length);
            Assert.Equal(40, saved._channels.Length);

            string path = Path.Combine(Path.GetTempPath(), "mr801ldp_" + Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                saved.Save(path);
                // Load is called on an empty list made with 0 and returns the list filled from the
                // files.
                CountingList loaded = new CountingList(0).Load(path, this._device);

                Assert.True(loaded.IsLoad);
                Assert.Equal(saved._count, loaded._count);
                Assert.Equal(saved._discrets, loaded._discrets);
                Assert.Equal(saved._channels, loaded._channels);
                for (int i = 0; i < saved._currents.Length; i++)
                {
                    // Currents are rounded to 6 places before comparing, allowing for precision
                    // lost in the saved files.
                    Assert.Equal(saved._currents[i].Select(v => Math.Round(v, 6)), loaded._currents[i].Select(v => Math.Round(v, 6)));
                }
            }
            finally
            {
                // Save leaves .cfg, .hdr and .dat files side by side; all three are deleted, and
                // File.Delete does not throw for a file that is not there.
                foreach (string ext in new[] { "cfg", "hdr", "dat" }) File.Delete(Path.ChangeExtension(path, ext));
            }
        }

        [Fact]
        public void FortyEightDiscretesFillThreeWholeWords()
        {
            // 48 is a multiple of 16: three whole words, no shared half word.
            this._device.OscOptions.Value = new OscSettintsStruct { SizeCounting = 3, DiscretsCount = 48 };
            // Three page words make one sample, with the discretes starting at word 0 since no
            // analog counts are set.
            CountingList list = new CountingList(this._device, new ushort[] { 0, 0x0001, 0x8000 }, new OscJournalStruct { Len = 1 }, new MeasureTransStruct());

            Assert.Equal(48, list._discrets.Length);
            // Word 1 bit 0 is discrete 16 and word 2 bit 15 is discrete 32 + 15 = 47; word 0 is
            // zero, so only these two are set.
            Assert.Equal(new[] { 16, 47 }, Enumerable.Range(0, 48).Where(i => list._discrets[i][0] == 1));
        }

        [Fact]
        public void DiscretBaseDecodesInputsAndRelays()
        {
            // Bits are counted from word 0 bit 0, so word w bit b is bit 16w + b.
            ushort[] words = new ushort[66];
            words[0] = 0x0005;
            words[20] = 0x0008; // bit 323: the first of the two device inputs after D56
            words[24] = 0x0080; // bit 391: relay 1
            DiscretDataBaseStruct discret = Words.Decode<DiscretDataBaseStruct>(words);

            // 58 inputs: D1 to D56 at indexes 0 to 55 plus the two device inputs, the first of
            // which, bit 323, lands at index 56.
            Assert.Equal(58, discret.Diskrets.Length);
            Assert.Equal(new[] { 0, 2, 56 }, Enumerable.Range(0, 58).Where(i => discret.Diskrets[i]));
            Assert.Equal(64, discret.Relays.Length);
            // Bit 391 = 24 × 16 + 7 decodes to Relays[0], the first of 64.
            Assert.True(discret.Relays[0]);
            // The round trip must rebuild all 66 words.
            Assert.Equal(words, discret.GetValues());
        }

        [Fact]
        public void EmulationStatusIsWrittenToItsOwnWord()
        {
            // Five words decode into the status structure, the fifth being Status.
            ReadStructEmul status = Words.Decode<ReadStructEmul>(0x0064, 0, 0x03E8, 0, 1);
            status.Status = 2;

            // Setting Status changes only the fifth word; the other four come back as decoded.
            Assert.Equal(new ushort[] { 0x0064, 0, 0x03E8, 0, 2 }, status.GetValues());
            // The first word, 0x0064 = 100, is shown as the signal time in milliseconds.
            Assert.Equal("100 мс", status.TimeSignal);
        }

        [Fact]
        public void Z6GroupBindsAndKeepsItsHflBlocks()
        {
            GroupSetpointStructZ6 group = new GroupSetpointStructZ6();

            // Of the properties keyed 13 and up, exactly Dz, Tznp and CheckTt remain, in this
            // order.
            Assert.Equal(new[] { "Dz", "Tznp", "CheckTt" }, group.Properties.Where(p => p.Key >= 13).Select(p => p.Value.Name));
        }

        [Fact]
        public void UnChannelBackToFalseRestoresTheFaultLabelAndTheDisplayRow()
        {
            using (Form form = new Form())
            {
                // IsUn1Channel is set before the control joins the form.
                GroupParamSideControl control = new GroupParamSideControl { IsUn1Channel = true };
                form.Controls.Add(control);
                // The form is shown first because Control.Visible reports false while a parent is
                // not displayed, which would leave both label lists empty.
                form.Show();
                string[] before = control.Controls.OfType<Label>().Where(l => l.Visible).Select(l => l.Text).ToArray();
                control.IsUnChannel = true;
                control.IsUnChannel = false;

                // Turning IsUnChannel on and back off must leave the same visible labels with the
                // same texts, in the same order.
                Assert.Equal(before, control.Controls.OfType<Label>().Where(l => l.Visible).Select(l => l.Text).ToArray());
            }
        }
    }
}
