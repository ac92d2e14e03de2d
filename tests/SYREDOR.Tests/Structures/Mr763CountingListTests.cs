/*
 * Builds an MR763 oscillogram CountingList from a synthetic page of words plus journal,
 * transformer and channel settings. It then checks the decoded sample arrays, the alarm index and
 * the header text. A save-and-load round trip through files must give the same oscillogram. Both
 * tests use Build, so they work on the same input.
 */
using System;
using System.IO;
using System.Linq;
using SYREDOR.Mr763.Version300.Configuration.Structures.MeasuringTransformer;
using SYREDOR.Mr763.Version300.Configuration.Structures.Oscope;
using SYREDOR.Mr763.Version300.Oscilloscope;
using Xunit;

namespace SYREDOR.Tests.Structures
{
    public class Mr763CountingListTests
    {
        private const int SAMPLES = 10;

        private static CountingList Build()
        {
            // Sample i, word k: distinct values, negative analog words included.
            ushort[] page = new ushort[SAMPLES * CountingList.COUNTING_SIZE];
            // The ushort cast wraps i * 7919 + 13, so the values spread over the whole range. Some
            // of them have the top bit set and read as negative analog words.
            for (int i = 0; i < page.Length; i++)
            {
                page[i] = (ushort)(i * 7919 + 13);
            }

            // Len sets the sample count, and After the count of samples after the trigger.
            // GroupIndex 1 shows up as group number 2 in the header.
            OscJournalStructV3 journal = new OscJournalStructV3
            {
                Len = SAMPLES, After = 4, GroupIndex = 1, Stage = "I> 1", GetDate = "05.03.2024", GetTime = "14:07:09.450"
            };
            MeasureTransStructV3 measure = new MeasureTransStructV3();
            measure.ChannelI.Ittl = 100;
            measure.ChannelU.KthlValue = 1;
            measure.ChannelU.KthxValue = 2;
            measure.ChannelU.Kthx1Value = 3;
            // Each channel gets the number i + 1 and a base cycling through 0, 1 and 2. The
            // round-trip test compares these numbers.
            ChannelWithBase[] channels = Enumerable.Range(0, CountingList.CHANNELS_COUNT)
                .Select(i => new ChannelWithBase { Channel = (ushort)(i + 1), Base = (byte)(i % 3), ChannelStr = "Сигнал " + i })
                .ToArray();

            // The page holds SAMPLES times COUNTING_SIZE words, one block of words per sample.
            return new CountingList(page, journal, measure, channels, "3.00");
        }

        [Fact]
        public void BuildsSamplesFromInterleavedPage()
        {
            CountingList list = Build();
            // These are words 9 and 11 of sample 0, computed with the same wrapping formula Build
            // uses.
            ushort word9 = unchecked((ushort)(9 * 7919 + 13)), word11 = unchecked((ushort)(11 * 7919 + 13));

            Assert.Equal(SAMPLES, list.Count);
            // Alarm is Len minus After: 10 - 4 = 6.
            Assert.Equal(6, list.Alarm);
            // Word 0 of sample 0 is 13, read as a signed short. It is scaled by Ittl 100 times 40
            // times 2 times the square root of 2, over 65536.
            Assert.Equal(100 * 40 * 2 * Math.Sqrt(2) / 65536 * (short)13, list.Currents[0][0], 9);
            // Discrets: the low 8 bits of word 11 first, then word 9; channels start at bit 8 of word 11.
            Assert.Equal(word11 & 1, list.Discrets[0][0]);
            Assert.Equal(word9 & 1, list.Discrets[8][0]);
            Assert.Equal((word11 >> 8) & 1, list.Channels[0][0]);
            // The header joins the device name, journal date and time, stage, group number
            // GroupIndex + 1 and the version string passed to the constructor.
            Assert.Equal("МР 763 05.03.2024 14:07:09.450 ступень - I> 1, гр. уставок №2, версия устройства - 3.00", list.HdrString);
        }

        [Fact]
        public void SaveThenLoadGivesTheSameOscillogram()
        {
            CountingList saved = Build();
            // A unique name in the temp folder keeps runs apart. The finally block deletes the
            // hdr, cfg and dat files that share this name.
            string path = Path.Combine(Path.GetTempPath(), "mr763_" + Guid.NewGuid().ToString("N") + ".cfg");
            try
            {
                saved.Save(path);
                CountingList loaded = CountingList.Load(path);

                Assert.True(loaded.IsLoad);
                Assert.Equal(saved.Count, loaded.Count);
                Assert.Equal(saved.Alarm, loaded.Alarm);
                Assert.Equal(saved.HdrString, loaded.HdrString);
                for (int i = 0; i < saved.Currents.Length; i++)
                {
                    // Analog arrays are compared within 1e-9 through Tolerance rather than
                    // exactly. Discrets and channels below are compared exactly.
                    Assert.Equal(saved.Currents[i], loaded.Currents[i], new Tolerance());
                }
                for (int i = 0; i < saved.Voltages.Length; i++)
                {
                    Assert.Equal(saved.Voltages[i], loaded.Voltages[i], new Tolerance());
                }
                Assert.Equal(saved.Discrets, loaded.Discrets);
                Assert.Equal(saved.Channels, loaded.Channels);
                Assert.Equal(saved.ChannelsWithBase.Select(c => c.Channel), loaded.ChannelsWithBase.Select(c => c.Channel));
            }
            finally
            {
                foreach (string extension in new[] { "hdr", "cfg", "dat" })
                {
                    File.Delete(Path.ChangeExtension(path, extension));
                }
            }
        }

        private class Tolerance : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double x, double y) => Math.Abs(x - y) < 1e-9;

            /// <summary>
            /// A constant hash sends every pair on to Equals, so the tolerance alone decides
            /// equality.
            /// </summary>
            public int GetHashCode(double obj) => 0;
        }
    }
}
