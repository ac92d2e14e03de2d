/*
 * Turns one oscilloscope page read from the device into per-signal sample arrays, and writes or
 * reads them as a COMTRADE-style set of hdr, cfg and dat files. The public constructor splits the
 * interleaved raw words into 16 word streams. It unpacks the bit-packed streams into 40 discrete
 * and 56 channel traces, and scales the analog streams into currents and voltages using
 * measuring-transformer settings. Save writes the raw analog words along with their scale factors,
 * so the cfg coefficients and the dat integers together give physical values. Load reads the three
 * files back at fixed line and field positions and rebuilds an instance through the private
 * constructor, with the analog traces already scaled.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SYREDOR.Mr763.Version300.Configuration.Structures.MeasuringTransformer;
using SYREDOR.Mr763.Version300.Configuration.Structures.Oscope;
using Unicon.Common.Connection;

namespace SYREDOR.Mr763.Version300.Oscilloscope
{
    public class CountingList
    {
        /// <summary>
        /// Number of 16-bit words in one sample of the page; the constructor splits the page into
        /// this many word streams, and DiscretArrayInit unpacks each word into this many bits.
        /// </summary>
        public const int COUNTING_SIZE = 16;
        /// <summary>
        /// 40 discrete traces: the low 8 bits of word 11 plus all 16 bits of words 9 and 10.
        /// </summary>
        public const int DISCRETS_COUNT = 40;
        /// <summary>
        /// 56 channel traces: the high 8 bits of word 11 plus all bits of words 12, 13 and 14.
        /// </summary>
        public const int CHANNELS_COUNT = 56;

        public const int CURRENTS_COUNT = 3;
        public const int VOLTAGES_COUNT = 5;

        static public readonly string[] INames = new string[] { "Ia", "Ib", "Ic" };
        static public readonly string[] UNames = new string[] { "Ua", "Ub", "Uc", "Un", "Un1" };

        /// <summary>
        /// Row k holds word k of every sample, so _countingArray[k][n] is word k of sample n; rows
        /// 0-2 are currents, 3-7 voltages and 9-14 packed bits.
        /// </summary>
        private readonly ushort[][] _countingArray;

        private ushort[][] _discrets;
        private ushort[][] _channels;

        private int _count;

        /// <summary>
        /// Scaled values; _baseCurrents keeps the raw words reinterpreted as signed 16-bit, and
        /// Save writes those to the dat file.
        /// </summary>
        private double[][] _currents;
        private short[][] _baseCurrents;
        /// <summary>
        /// Extremes across all three currents; they start at 0, so MinI is never above 0 and MaxI
        /// never below 0.
        /// </summary>
        private double _minI;
        private double _maxI;

        private double[][] _voltages;
        private short[][] _baseVoltages;
        private double _minU;
        private double _maxU;

        /// <summary>
        /// Trigger position: journal length minus the post-trigger length, or, for a loaded
        /// instance, milliseconds between the start and trigger times in the cfg.
        /// </summary>
        private int _alarm;

        private OscJournalStructV3 _oscJournalStruct;

        private ChannelWithBase[] _channelsWithBase;

        private string _hdrString;

        #region [Properties]

        public double MinI
        {
            get { return _minI; }
        }

        public double MaxI
        {
            get { return _maxI; }
        }

        public double[][] Currents
        {
            get { return this._currents; }
            set { this._currents = value; }
        }

        public double MinU
        {
            get { return _minU; }
        }

        public double MaxU
        {
            get { return _maxU; }
        }

        public double[][] Voltages
        {
            get { return this._voltages; }
            set { this._voltages = value; }
        }

        public ushort[][] Channels
        {
            get { return _channels; }
            set { _channels = value; }
        }

        public ushort[][] Discrets
        {
            get { return _discrets; }
            set { _discrets = value; }
        }

        public int Count
        {
             get { return _count; }
        }

        public int Alarm
        {
            get { return _alarm; }
        }

        public ChannelWithBase[] ChannelsWithBase
        {
            get { return _channelsWithBase; }
        }

        /// <summary>
        /// Per-channel scale factors that Save writes as the cfg a coefficient; only the public
        /// constructor sets them.
        /// </summary>
        private double[] CurrentsKoefs
        {
            get;
            set;
        }

        private double[] VoltageKoefs
        {
            get;
            set;
        }

        public OscJournalStructV3 OscJournalStruct
        {
            get { return _oscJournalStruct; }
        }

        public string HdrString
        {
            get { return _hdrString; }
        }
        #endregion [Properties]

        /// <summary>
        /// The steps must stay in this order: de-interleave first, then unpack bits and scale,
        /// because both later steps read _countingArray. The page length is expected to be a whole
        /// multiple of COUNTING_SIZE; leftover words would be stored at index Count, past the end
        /// of each row.
        /// </summary>
        public CountingList(ushort[] pageValue, OscJournalStructV3 oscJournalStruct, MeasureTransStructV3 measure, ChannelWithBase[] channelWithBases, string version)
        {
            _channelsWithBase = channelWithBases;
            _oscJournalStruct = oscJournalStruct;
            // For example, Len 1000 and After 800 put the alarm at sample 200.
            _alarm = OscJournalStruct.Len - OscJournalStruct.After;
            var groupIndex = oscJournalStruct.GroupIndex;

            _countingArray = new ushort[COUNTING_SIZE][];

            // For example, 16000 words give 1000 samples.
            _count = pageValue.Length / COUNTING_SIZE;

            for (int i = 0; i < COUNTING_SIZE; i++)
            {
                _countingArray[i] = new ushort[Count];
            }

            int index = 0;
            int countingArrayIndex = 0;
            // Words 0..15 go to rows 0..15 of sample 0; after each full group of 16 the sample
            // index advances, so word 16 starts sample 1.
            foreach (var value in pageValue)
            {
                _countingArray[countingArrayIndex][index] = value;
                countingArrayIndex++;

                if (countingArrayIndex != COUNTING_SIZE)
                    continue;

                index++;
                countingArrayIndex = 0;
            }

            var discrets1 = DiscretArrayInit(_countingArray[9]);
            var discrets2 = DiscretArrayInit(_countingArray[10]);
            var discrets3 = DiscretArrayInit(_countingArray[11]);
            var discrets4 = DiscretArrayInit(_countingArray[12]);
            var channel1 = DiscretArrayInit(_countingArray[13]);
            var channel2 = DiscretArrayInit(_countingArray[14]);

            List<ushort[]> discretsList = new List<ushort[]>(DISCRETS_COUNT);
            // Bits 0-7 of word 11 lead the discrete list and bits 8-15 of the same word lead the
            // channel list, giving 8+16+16 = 40 discretes and 8+16+16+16 = 56 channels.
            discretsList.AddRange(discrets3.Take(8));
            discretsList.AddRange(discrets1);
            discretsList.AddRange(discrets2);
            _discrets = discretsList.ToArray();
            List<ushort[]> channelsList = new List<ushort[]>(CHANNELS_COUNT);
            channelsList.AddRange(discrets3.Skip(8));
            channelsList.AddRange(discrets4);
            channelsList.AddRange(channel1);
            channelsList.AddRange(channel2);
            _channels = channelsList.ToArray();

            // With an empty page there are zero samples, and Max or Min on an empty array throws
            // InvalidOperationException inside these calls.
            SetCountinCurrents(measure);
            SetCountingVoltage(measure);

            // The settings group is stored 0-based and shown 1-based; this string becomes the
            // first line of the hdr file.
            this._hdrString = String.Format("МР 763 {0} {1} ступень - {2}, гр. уставок №{3}, версия устройства - {4}", 
                oscJournalStruct.GetDate,
                oscJournalStruct.GetTime,
                oscJournalStruct.Stage,
                groupIndex + 1,
                version
                );
        }

        /// <summary>
        /// Rows 0-2 become Ia, Ib and Ic. Every phase uses the same factor, Ittl*40*2√2/65536. For
        /// Ittl 1000 that is about 1.7263, so the raw word 0xFFFF, which is -1 as a short, becomes
        /// about -1.7263.
        /// </summary>
        private void SetCountinCurrents(MeasureTransStructV3 measure)
        {
            _currents = new double[3][];
            _baseCurrents = new short[CURRENTS_COUNT][];
            double[] currentsKoefs = new double[3];

            for (int i = 0; i < 3; i++)
            {
                // The cast turns words of 0x8000 and above negative, e.g. 0x8000 becomes -32768.
                _baseCurrents[i] = _countingArray[i].Select(a => (short) a).ToArray();
                currentsKoefs[i] = measure.ChannelI.Ittl*DISCRETS_COUNT*2*Math.Sqrt(2)/65536;

                _currents[i] = _baseCurrents[i].Select(a => currentsKoefs[i]*a).ToArray();
                _maxI = Math.Max(MaxI, _currents[i].Max());
                _minI = Math.Min(MinI, _currents[i].Min());
            }

            CurrentsKoefs = currentsKoefs;
        }

        /// <summary>
        /// Rows 3-7 become Ua, Ub, Uc, Un and Un1. The first three share KthlValue, Un uses
        /// KthxValue and Un1 uses Kthx1Value, each multiplied by 2√2/256; KthlValue 100 gives about
        /// 1.1049 per raw unit.
        /// </summary>
        private void SetCountingVoltage(MeasureTransStructV3 measure)
        {
            _voltages = new double[5][];
            _baseVoltages = new short[5][];
            double[] voltageKoefs = new double[5];
            for (int i = 0; i < 5; i++)
            {
                _baseVoltages[i] = _countingArray[i + 3].Select(a => (short)a).ToArray();
                
                if (i < 3)
                {
                    voltageKoefs[i] = measure.ChannelU.KthlValue * 2 * Math.Sqrt(2) / 256;
                }
                else if (i == 3)
                {
                    voltageKoefs[i] = measure.ChannelU.KthxValue * 2 * Math.Sqrt(2) / 256;
                }
                else
                {
                    voltageKoefs[i] = measure.ChannelU.Kthx1Value * 2 * Math.Sqrt(2) / 256;
                }

                _voltages[i] = _baseVoltages[i].Select(a => voltageKoefs[i] * a).ToArray();
                // As with currents, the extremes start at 0, so the range always includes 0 even
                // when all samples share one sign.
                _maxU = Math.Max(_maxU, _voltages[i].Max());
                _minU = Math.Min(_minU, _voltages[i].Min());
            }

             VoltageKoefs = voltageKoefs;
        }

        /// <summary>
        /// Called only from Load: it allocates the outer trace arrays and sets Count, and Load then
        /// swaps in the filled traces through the setters.
        /// </summary>
        private CountingList(int count)
        {
            _discrets = new ushort[DISCRETS_COUNT][];
            _channels = new ushort[CHANNELS_COUNT][];
            _currents = new double[CURRENTS_COUNT][];
            _baseCurrents = new short[CURRENTS_COUNT][];
            
            _voltages = new double[VOLTAGES_COUNT][];
            _baseVoltages = new short[VOLTAGES_COUNT][];
            _count = count;
        }

        /// <summary>
        /// Splits a word stream into 16 bit planes: r[j][i] is 1 when bit j of sample i is set,
        /// else 0. For a word 0x0005, only planes 0 and 2 get a 1 at that sample.
        /// </summary>
        private ushort[][] DiscretArrayInit(ushort[] sourseArray)
        {
            var r = new ushort[COUNTING_SIZE][];
            for (int i = 0; i < COUNTING_SIZE; i++)
            {
                r[i] = new ushort[sourseArray.Length];
            }

            for (int i = 0; i < sourseArray.Length; i++)
            {
                for (int j = 0; j < COUNTING_SIZE; j++)
                {
                    r[j][i] = (ushort)(sourseArray[i].GetBit(j) ? 1 : 0);
                }
            }

            return r;
        }

        /// <summary>
        /// Writes three files that share the given path but use the extensions hdr, cfg and dat;
        /// existing files are overwritten.
        /// </summary>
        public void Save(string filePath)
        {
            //запись hdr
            string fileHdr = Path.ChangeExtension(filePath, "hdr");
            using (var sw = new StreamWriter(fileHdr))
            {
                sw.WriteLine(HdrString);
                // One line per entry of _channelsWithBase in the "K{n} = channel, base" form that
                // Load parses back; Load reads exactly 56 such lines.
                for (int i = 0; i < _channelsWithBase.Length; i++)
                {
                    sw.WriteLine("K{0} = {1}, {2}",i + 1, _channelsWithBase[i].Channel, _channelsWithBase[i].Base);
                }
                sw.WriteLine(1251);
            }

            //запись cfg
            string fileCfg = Path.ChangeExtension(filePath, "cfg");
            using (var sw = new StreamWriter(fileCfg, false, Encoding.GetEncoding(1251)))
            {
                sw.WriteLine(@"MP763,1");
                // 104 channels in total: 8 analog (3 currents + 5 voltages) and 96 digital (40
                // discretes + 56 channels).
                sw.WriteLine(@"104,8A,96D");
                int index = 1;
                for (int i = 0; i < this.Currents.Length; i++)
                {
                    NumberFormatInfo n = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
                    // The point separator keeps the coefficient matchable by Load's [0-9.] pattern
                    // whatever the current culture is.
                    n.NumberDecimalSeparator = "."; 
                    // Fields are index, name, empty phase and circuit, unit, scale factor a,
                    // offset 0, skew 0, range -32768..32767, ratio 1:1 and P; a physical value is
                    // a times the raw dat integer.
                    sw.WriteLine(@"{0},{1},,,A,{2},0,0,-32768,32767,1,1,P", index, INames[i], CurrentsKoefs[i].ToString(n));
                    index++;
                }
                for (int i = 0; i < this.Voltages.Length; i++)
                {
                    NumberFormatInfo n = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
                    n.NumberDecimalSeparator = ".";
                    sw.WriteLine(@"{0},{1},,,V,{2},0,0,-32768,32767,1,1,P", index, UNames[i], VoltageKoefs[i].ToString(n));
                    index++;
                }
                for (int i = 0; i < this.Discrets.Length; i++)
                {
                    sw.WriteLine(@"{0},D{1},0", index, i + 1);
                    index++;
                }
                for (int i = 0; i < this.Channels.Length; i++)
                {
                    // If the label for this index cannot be read, for example when
                    // _channelsWithBase has fewer than 56 entries, "Error" is written instead.
                    // This keeps one line per channel, so the fixed line numbers Load relies on
                    // stay valid.
                    try
                    {
                        sw.WriteLine(@"{0},K{1} ({2}),0", index, i + 1, this._channelsWithBase[i].ChannelStr);
                    }
                    catch (Exception)
                    {
                        sw.WriteLine(@"{0},K{1} ({2}),0", index, i + 1, "Error");
                    }
                    index++;
                }
                // Line frequency 50, one sampling rate, 1000 samples per second up to sample Len.
                sw.WriteLine(50);
                sw.WriteLine(1);
                sw.WriteLine(@"1000,{0}", OscJournalStruct.Len);
                sw.WriteLine(OscJournalStruct.GetFormattedDateTime);
                sw.WriteLine(OscJournalStruct.GetFormattedDateTimeAlarm(this.Alarm));
                sw.WriteLine(@"ASCII");
            }

            //запись dat
            string fileDat = Path.ChangeExtension(filePath, "dat");
            // Each dat row holds sample number, time in microseconds (1000 per sample, matching
            // the 1000 Hz rate), 3 raw currents, 5 raw voltages, 40 discretes and 56 channels, 106
            // fields in all.
            using (var sw = new StreamWriter(fileDat))
            {
                for (int i = 0; i < _count; i++)
                {
                    // D6 pads to six digits, e.g. sample 12 gives 000012,012000.
                    sw.Write("{0:D6},{1:D6}", i, i * 1000);
                    foreach (var baseCurrent in _baseCurrents)
                    {
                        sw.Write(",{0}", baseCurrent[i]);    
                    }
                    foreach (var baseVoltage in _baseVoltages)
                    {
                        sw.Write(",{0}", baseVoltage[i]);
                    }
                    foreach (var btnDiscret in this.Discrets)
                    {
                        sw.Write(",{0}", btnDiscret[i]);
                    }
                    foreach (var btnChannel in this.Channels)
                    {
                        sw.Write(",{0}", btnChannel[i]);
                    }
                    sw.WriteLine();
                }
            }
        }

        /// <summary>
        /// True only for instances built by Load; FilePath is likewise set only there.
        /// </summary>
        public bool IsLoad { get; private set; }

        public string FilePath { get; private set; }

        /// <summary>
        /// Rebuilds an instance from files written by Save, using fixed positions rather than the
        /// counts stated in the cfg; the analog traces come back already multiplied by their
        /// coefficients.
        /// </summary>
        public static CountingList Load(string filePath)
        {
            //чтение hdr
            string fileHdr = Path.ChangeExtension(filePath, "hdr");
            string[] hdrText = File.ReadAllLines(fileHdr);
            string hdrString = hdrText[0];
            var channels = new ChannelWithBase[CHANNELS_COUNT];
            for (int i = 0; i < CHANNELS_COUNT ; i++)
            {
                // Parses "K{n} = {channel}, {base}": after splitting on '=' the second token is
                // " channel, base"; if the base is missing it is taken as 0. Assumes the hdr
                // has at least CHANNELS_COUNT channel lines.
                string[] textArray = hdrText[i + 1].Split(new[] {'='}, StringSplitOptions.RemoveEmptyEntries)[1].Split(new []{','}, StringSplitOptions.RemoveEmptyEntries);
                if (textArray.Length > 1)
                {
                    channels[i] = new ChannelWithBase()
                    {
                        Channel = Convert.ToUInt16(textArray[0]),
                        Base = Convert.ToByte(textArray[1])
                    };
                }
                else
                {
                    channels[i] = new ChannelWithBase()
                    {
                        Channel = Convert.ToUInt16(textArray[0]),
                        Base = 0
                    };
                }
            }
            //чтение cfg
            string fileCfg = Path.ChangeExtension(filePath, "cfg");
            string[] cfgLines = File.ReadAllLines(fileCfg);
            double[] koefs = new double[8];
            // Captures the sixth field, the a coefficient; if a line does not match, the value is
            // an empty string and double.Parse throws FormatException.
            Regex regexKoef = new Regex(@"\d+\,[IU]\w+\,\,\,[AV]\,(?<value>[0-9\.]+)");
            //читаем коэффициенты каналов
            for (int i = 2; i < 10; i++)
            {
                string koefString = regexKoef.Match(cfgLines[i]).Groups["value"].Value;
                NumberFormatInfo n = (NumberFormatInfo)NumberFormatInfo.InvariantInfo.Clone();
                n.NumberDecimalSeparator = ".";
                koefs[i - 2] = double.Parse(koefString, n);
            }
            
            //читаем размер массива
            int size = int.Parse(cfgLines[108].Replace("1000,", String.Empty));


            int alarm = 0;
            try
            {
                string strStart = cfgLines[109].Split(',')[1];
                string strEnd = cfgLines[110].Split(',')[1];
                alarm = (int)(DateTime.Parse(strEnd) - DateTime.Parse(strStart)).TotalMilliseconds;
            }
            catch (Exception)
            {
                //ignore
            }


            //создание экземпляра класса
            CountingList c = new CountingList(size)
            {
                _alarm = alarm
            };
            //чтение dat
            string fileDat = Path.ChangeExtension(filePath, "dat");
            // Each dat line fills one sample column, so the file must have no more lines than the
            // cfg size; fewer lines leave the trailing samples at 0.
            var datLines = File.ReadAllLines(fileDat);

            double[][] currents = new double[CURRENTS_COUNT][];
            double[][] voltages = new double[VOLTAGES_COUNT][];
            ushort[][] discrets = new ushort[DISCRETS_COUNT][];
            ushort[][] channelsWithBase = new ushort[CHANNELS_COUNT][];
            for (int i = 0; i < currents.Length; i++)
            {
                currents[i] = new double[size];
            }
            for (int i = 0; i < voltages.Length; i++)
            {
                voltages[i] = new double[size];
            }
            for (int i = 0; i < discrets.Length; i++)
            {
                discrets[i] = new ushort[size];
            }
            for (int i = 0; i < channelsWithBase.Length; i++)
            {
                channelsWithBase[i] = new ushort[size];
            }
            for (int i = 0; i < datLines.Length; i++)
            {
                // Fields 0 and 1 (sample number and time) are skipped; currents start at field 2,
                // voltages at 5, discretes at 10 and channels at 50.
                string[] lines = datLines[i].Split(new[] { ',' });
                for (int j = 0; j < CURRENTS_COUNT; j++)
                {
                    // Physical value is raw integer times cfg coefficient, e.g. raw -1 with
                    // coefficient 1.7263 gives -1.7263.
                    currents[j][i] = (Convert.ToDouble(lines[j + 2], CultureInfo.InvariantCulture) * koefs[j]);
                }
                for (int j = 0; j < VOLTAGES_COUNT; j++)
                {
                    voltages[j][i] = (Convert.ToDouble(lines[j + 2 + CURRENTS_COUNT], CultureInfo.InvariantCulture) * koefs[j + CURRENTS_COUNT]);
                }
                for (int j = 0; j < DISCRETS_COUNT; j++)
                {
                    discrets[j][i] = Convert.ToUInt16(lines[j + 2 + CURRENTS_COUNT + VOLTAGES_COUNT]);
                }
                for (int j = 0; j < CHANNELS_COUNT; j++)
                {
                    channelsWithBase[j][i] = Convert.ToUInt16(lines[j + 2 + CURRENTS_COUNT + VOLTAGES_COUNT + DISCRETS_COUNT]);
                }

            }

            // Recomputed from the scaled values with the same rule as the constructor, starting
            // from 0.
            for (int i = 0; i < CURRENTS_COUNT; i++)
            {
                c._maxI = Math.Max(c.MaxI, currents[i].Max());
                c._minI = Math.Min(c.MinI, currents[i].Min());
            }
            for (int i = 0; i < 5; i++)
            {
                c._maxU = Math.Max(c.MaxU, voltages[i].Max());
                c._minU = Math.Min(c.MinU, voltages[i].Min());
            }

            c.Currents = currents;
            c.Channels = channelsWithBase;
            c.Discrets = discrets;
            c.Voltages = voltages;
            // Channel descriptions come from the hdr lines, not from the cfg labels.
            c._channelsWithBase = channels;
            c._hdrString = hdrString;
            c.IsLoad = true;
            c.FilePath = filePath;
            return c;
        }

    }
}
