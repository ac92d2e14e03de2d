/*
 * Turns one oscillogram, a flat run of 18-word sample points, into per-signal arrays, and writes
 * or reads it as a .hdr/.cfg/.dat file triple plus a raw .osc dump. The public constructor
 * regroups the words by signal, scales the first 16 signals to amperes and expands the last two
 * words into 0/1 bit series. The static Load rebuilds an instance from the triple through the
 * private constructor and the property setters. Discrets and Channels are built on each get from
 * the two bit-array fields. The returned outer array is new, but its rows are the field's own
 * arrays. Save and SaveArray read raw data that only the public constructor fills.
 */
namespace SYREDOR.MR902.Old.HelpClasses.Oscilloscope
{
    using System;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    using Configuration.Structures.Primary;

    using Structures.JournalStructures;

    using Unicon.Common.Connection;

    public class CountingList
    {
        /// <summary>
        /// Words per sample point: 16 current words, then two discrete words at indices 16 and 17.
        /// </summary>
        private const int COUNTING_SIZE = 18;
        private const int CURRENTS_COUNT = 16;
        private const int DISCRETS_COUNT = 24;
        private const int CHANNELS_COUNT = 8;
        /// <summary>
        /// Indexed [signal][point]. Holds the raw words regrouped by signal; stays null for
        /// instances made by Load.
        /// </summary>
        private readonly ushort[][] _countingArray;
        /// <summary>
        /// Row b holds bit b of word 17 for every point. Rows 0-7 feed Discrets D1-D8, and rows
        /// 8-15 feed Channels in reverse order.
        /// </summary>
        private ushort[][] _discrets0To15;
        /// <summary>
        /// Row b holds bit b of word 16 for every point; all 16 rows feed Discrets D9-D24.
        /// </summary>
        private ushort[][] _discrets16To23;
        private int _count;
        private double[][] _currents;
        private int _alarm;
        private OscJournalStruct _oscJournalStruct;
        private ushort[] _ittn;
        /// <summary>
        /// Both start at zero, so MinI never exceeds 0 and MaxI is never below 0.
        /// </summary>
        private double _minI = 0.0;
        private double _maxI = 0.0;
        /// <summary>
        /// Raw signed samples of the 16 currents, written unchanged to the .dat file.
        /// </summary>
        private short[][] _baseCurrents;
        private string _dateTime;
        private string _stage;

        public CountingList(ushort[] pageValue, OscJournalStruct oscJournalStruct)
        {
            this._oscJournalStruct = oscJournalStruct;
            this._dateTime = oscJournalStruct.GetFormattedDateTime;
            // Len minus After; for example, Len 1000 and After 200 give 800. Save writes it as the
            // Alarm header line and passes it to GetFormattedDateTimeAlarm.
            this._alarm = this._oscJournalStruct.Len - this._oscJournalStruct.After;
            this._stage = oscJournalStruct.Stage;
            this._countingArray = new ushort[COUNTING_SIZE][];
            // Integer division drops a trailing partial point: 40 words give Count 2, and the loop
            // below stops after word 36. With fewer than 18 words Count is 0, and the Max() and
            // Min() calls below throw on the empty arrays.
            this._count = pageValue.Length / COUNTING_SIZE;
            for (int i = 0; i < COUNTING_SIZE; i++)
            {
                this._countingArray[i] = new ushort[this.Count];
            }

            int currentPoint = 0;
            int currentSignal = 0;
            // Words arrive point by point with the signal varying fastest, so word n goes to
            // signal n % 18 of point n / 18.
            foreach (ushort pageValueWord in pageValue)
            {
                if (currentPoint == this.Count)
                {
                    break;
                }

                this._countingArray[currentSignal][currentPoint] = pageValueWord;
                currentSignal++;
                if (currentSignal == COUNTING_SIZE)
                {
                    currentPoint++;
                    currentSignal = 0;
                }
            }

            // The factor table is kept here. The Ittn setter can later replace it, which changes
            // the multipliers Save writes to .cfg but not the Currents already computed.
            this._ittn = CurrentConverter.Factors;

            // Word 16 goes to _discrets16To23 and word 17 to _discrets0To15, whatever the field
            // names suggest.
            this._discrets16To23 = this.DiscretArrayInit(this._countingArray[CURRENTS_COUNT]);
            this._discrets0To15 = this.DiscretArrayInit(this._countingArray[17]);

            this._currents = new double[CURRENTS_COUNT][];
            this._baseCurrents = new short[CURRENTS_COUNT][];

            for (int i = 0; i < CURRENTS_COUNT; i++)
            {
                // The cast reinterprets each word as two's complement, so 0xFFFF becomes -1 and
                // 0x8000 becomes -32768.
                this._baseCurrents[i] = this._countingArray[i].Select(a => (short)a).ToArray();
                // Currents share a factor in groups of three (i / 3), so Factors needs entries
                // 0-5. Full scale 32767 maps to sqrt(2)*40*Ittn: Ittn 100 gives a factor of about
                // 0.1726, so 32767 becomes about 5657 A.
                double factor = Math.Sqrt(2) * 40 * this._ittn[i / 3] / 0x7FFF;
                this._currents[i] = this._baseCurrents[i].Select(a => factor *a).ToArray();
                // Running extremes across all 16 currents, seeded with zero.
                this._maxI = Math.Max(this.MaxI, this._currents[i].Max());
                this._minI = Math.Min(this.MinI, this._currents[i].Min());
            }
        }

        /// <summary>
        /// Used only by Load. Rows stay null until the Currents, Channels and Discrets setters fill
        /// them, and _countingArray, the _baseCurrents rows, _ittn and _oscJournalStruct are never
        /// set.
        /// </summary>
        private CountingList(int count)
        {
            this._discrets0To15 = new ushort[CURRENTS_COUNT][];
            this._discrets16To23 = new ushort[CURRENTS_COUNT][];
            this._currents = new double[CURRENTS_COUNT][];
            this._baseCurrents = new short[CURRENTS_COUNT][];
            this._count = count;
        }

        /// <summary>
        /// значения каналов
        /// </summary>
        public ushort[][] Channels
        {
            get
            {
                // Channel K1 is row 15 of _discrets0To15 (bit 15 of word 17), and K8 is row 8.
                ushort[][] discrets16To23 = new ushort[CHANNELS_COUNT][];
                discrets16To23[0] = this._discrets0To15[15];
                discrets16To23[1] = this._discrets0To15[14];
                discrets16To23[2] = this._discrets0To15[13];
                discrets16To23[3] = this._discrets0To15[12];
                discrets16To23[4] = this._discrets0To15[11];
                discrets16To23[5] = this._discrets0To15[10];
                discrets16To23[6] = this._discrets0To15[9];
                discrets16To23[7] = this._discrets0To15[8];
                return discrets16To23;
            }

            set
            {
                // Writes the eight rows back in the same reversed order, so a get after a set
                // returns the same rows; value needs at least eight entries.
                this._discrets0To15[15] = value[0];
                this._discrets0To15[14] = value[1];
                this._discrets0To15[13] = value[2];
                this._discrets0To15[12] = value[3];
                this._discrets0To15[11] = value[4];
                this._discrets0To15[10] = value[5];
                this._discrets0To15[9] = value[6];
                this._discrets0To15[8] = value[7];
            }
        }

        /// <summary>
        /// Дискреты
        /// </summary>
        public ushort[][] Discrets
        {
            get
            {
                // D1-D8 are bits 0-7 of word 17, and D9-D24 are bits 0-15 of word 16.
                ushort[][] channels = new ushort[DISCRETS_COUNT][];
                channels[0] = this._discrets0To15[0];
                channels[1] = this._discrets0To15[1];
                channels[2] = this._discrets0To15[2];
                channels[3] = this._discrets0To15[3];
                channels[4] = this._discrets0To15[4];
                channels[5] = this._discrets0To15[5];
                channels[6] = this._discrets0To15[6];
                channels[7] = this._discrets0To15[7];
                channels[8] = this._discrets16To23[0];
                channels[9] = this._discrets16To23[1];
                channels[10] = this._discrets16To23[2];
                channels[11] = this._discrets16To23[3];
                channels[12] = this._discrets16To23[4];
                channels[13] = this._discrets16To23[5];
                channels[14] = this._discrets16To23[6];
                channels[15] = this._discrets16To23[7];
                channels[16] = this._discrets16To23[8];
                channels[17] = this._discrets16To23[9];
                channels[18] = this._discrets16To23[10];
                channels[19] = this._discrets16To23[11];
                channels[20] = this._discrets16To23[12];
                channels[21] = this._discrets16To23[13];
                channels[22] = this._discrets16To23[14];
                channels[23] = this._discrets16To23[15];
                return channels;
            }

            set
            {
                // Mirror of the getter; value needs at least 24 rows. It leaves rows 8-15 of
                // _discrets0To15 alone, so Channels and Discrets can be set in either order.
                this._discrets0To15[0] = value[0];
                this._discrets0To15[1] = value[1];
                this._discrets0To15[2] = value[2];
                this._discrets0To15[3] = value[3];
                this._discrets0To15[4] = value[4];
                this._discrets0To15[5] = value[5];
                this._discrets0To15[6] = value[6];
                this._discrets0To15[7] = value[7];
                this._discrets16To23[0] = value[8];
                this._discrets16To23[1] = value[9];
                this._discrets16To23[2] = value[10];
                this._discrets16To23[3] = value[11];
                this._discrets16To23[4] = value[12];
                this._discrets16To23[5] = value[13];
                this._discrets16To23[6] = value[14];
                this._discrets16To23[7] = value[15];
                this._discrets16To23[8] = value[16];
                this._discrets16To23[9] = value[17];
                this._discrets16To23[10] = value[18];
                this._discrets16To23[11] = value[19];
                this._discrets16To23[12] = value[20];
                this._discrets16To23[13] = value[21];
                this._discrets16To23[14] = value[22];
                this._discrets16To23[15] = value[23];
            }
        }

        /// <summary>
        /// токи
        /// </summary>
        public double[][] Currents
        {
            get
            {
                return this._currents;
            }
            set
            {
                // Replaces the series without recomputing MinI or MaxI; Load computes those itself
                // before calling this.
                this._currents = value;
            }
        }

        /// <summary>
        /// Кол-во точек
        /// </summary>
        public int Count
        {
            get
            {
                return this._count;
            }
        }

        /// <summary>
        /// срабатывание
        /// </summary>
        public int Alarm
        {
            get
            {
                return this._alarm;
            }
        }

        /// <summary>
        /// Минимальное значение тока
        /// </summary>
        public double MinI
        {
            get
            {
                return this._minI;
            }
        }

        /// <summary>
        /// Массимальное значение тока
        /// </summary>
        public double MaxI
        {
            get
            {
                return this._maxI;
            }
        }
        
        /// <summary>
        /// Ittn
        /// </summary>
        public ushort[] Ittn
        {
            get
            {
                return this._ittn;
            }
            set 
            {
                this._ittn = value;
            }
        }
        
        /// <summary>
        /// Дата и время
        /// </summary>
        public string DateAndTime
        {
            get
            {
                return this._dateTime;
            }
        }

        /// <summary>
        /// Осц загружен
        /// </summary>
        public bool IsLoad { get; private set; }

        /// <summary>
        /// Путь к загруженному осц
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Ступень
        /// </summary>
        public string Stage
        {
            get
            {
                return this._stage;
            }
        }

        /// <summary>
        /// Expands each word into 16 parallel 0/1 series: element n of row i is 1 when
        /// Common.GetBit reports index i set in word n. The row count comes from CURRENTS_COUNT,
        /// which is also 16.
        /// </summary>
        private ushort[][] DiscretArrayInit(ushort[] sourseArray)
        {
            ushort[][] resDiscretArray = new ushort[CURRENTS_COUNT][];
            for (int i = 0; i < CURRENTS_COUNT; i++)
            {
                resDiscretArray[i] = new ushort[sourseArray.Length];
            }

            for (int arrayElement = 0; arrayElement < sourseArray.Length; arrayElement++)
            {
                for (int i = 0; i < CURRENTS_COUNT; i++)
                {
                    resDiscretArray[i][arrayElement] = Common.GetBit(sourseArray[arrayElement], i) ? (ushort) 1 : (ushort) 0;
                }
            }

            return resDiscretArray;
        }

        /// <summary>
        /// Dumps the raw words to an .osc file beside filePath, one line per point. Each of the 18
        /// words is written as a signed decimal followed by ", ", including the last. Needs
        /// _countingArray, so it works only on instances from the public constructor.
        /// </summary>
        public void SaveArray(string filePath)
        {
            string newFilePath = Path.ChangeExtension(filePath, "osc");
            using (StreamWriter stream = new StreamWriter(newFilePath))
            {
                for (int i = 0; i < this._count; i++)
                {
                    string str = this._countingArray.Aggregate(string.Empty,
                        (current, t) =>
                            current +
                            ((short)t[i]).ToString(CultureInfo.InvariantCulture) + ", ");
                    
                    stream.WriteLine(str);
                }
            }
        }

        public void Save(string filePath, OscilloscopeSettingsStruct oscSettings)
        {
            string path = Path.ChangeExtension(filePath, "hdr");

            using (StreamWriter headerFile = new StreamWriter(path))
            {
                headerFile.WriteLine("МР 902 {0} {1} ступень - {2}",
                    this._oscJournalStruct.GetDate,
                    this._oscJournalStruct.GetTime,
                    this._oscJournalStruct.Stage);
                headerFile.WriteLine("Size, ms = {0}", this._oscJournalStruct.Len);
                headerFile.WriteLine("Alarm = {0}", this._alarm);
                for (int i = 0; i < oscSettings.Kanal.Length; i++)
                {
                    headerFile.WriteLine("K{0} = {1}", i + 1, oscSettings.Kanal[i]);
                }

                headerFile.WriteLine(this._stage);
                // Last header line; Load never reads past the stage line.
                headerFile.WriteLine(1251);
            }

            string pathConfig = Path.ChangeExtension(filePath, "cfg");
            using (StreamWriter configFile = new StreamWriter(pathConfig, false, Encoding.GetEncoding(1251)))
            {
                configFile.WriteLine("MP902,1");
                // 48 channels: 16 analog currents and 32 digital (24 discretes plus 8 channel
                // bits). Load relies on this fixed line count to find the rate line at index 52.
                configFile.WriteLine("48,16A,32D");
                int i = 1;
                for (int k = 0; k < this.Currents.Length; k++)
                {

                    NumberFormatInfo provider = new NumberFormatInfo { NumberDecimalSeparator = "." };
                    // Same factor as the constructor, recomputed from the current _ittn. The .dat
                    // stores raw values, so the raw value times this multiplier gives amperes, and
                    // Load reads this field (column 5) back as its scale.
                    double factor = Math.Sqrt(2) * 40 * this._ittn[k / 3] / 0x7FFF;
                    configFile.WriteLine("{0},{1},,,A,{2},0,0,-32768,32767,1,1,P",
                        i,
                        StringData.AddingCurrentsNames[k],
                        factor.ToString(provider));
                    i++;
                }

                for (int k = 0; k < this.Discrets.Length; k++)
                {
                    configFile.WriteLine("{0},D{1},0",
                        i,
                        k + 1);
                    i++;
                }

                for (int k = 0; k < this.Channels.Length; k++)
                {
                    configFile.WriteLine("{0},K{1} ({2}),0",
                        i,
                        k + 1, StringData.SignalSrab[oscSettings.Kanal[k]]);
                    i++;
                }

                // Line frequency, then one sample rate: 1000 samples per second up to sample Len,
                // i.e. one point per millisecond, matching the .dat timestamps.
                configFile.WriteLine("50");
                configFile.WriteLine("1");
                configFile.WriteLine("1000,{0}", this._oscJournalStruct.Len);
                configFile.WriteLine(this._oscJournalStruct.GetFormattedDateTime);
                configFile.WriteLine(this._oscJournalStruct.GetFormattedDateTimeAlarm(this.Alarm));
                configFile.WriteLine("ASCII");
            }
            
            string pathDat = Path.ChangeExtension(filePath, "dat");
            using (StreamWriter datFle = new StreamWriter(pathDat))
            {
                for (int i = 0; i < this._count; i++)
                {
                    // Sample number and a timestamp of 1000 per point, both padded to six digits.
                    // Then come 16 raw currents, 24 discretes and 8 channel bits, giving 50 fields
                    // per line; Load reads from field 2.
                    datFle.Write("{0:D6},{1:D6}", i, i * 1000);
                    // Raw signed samples, not amperes; these rows exist only for instances from
                    // the public constructor.
                    foreach (var current in this._baseCurrents)
                    {
                        datFle.Write(",{0}", current[i]);
                    }

                    foreach (var discret in this.Discrets)
                    {
                        datFle.Write(",{0}", discret[i]);
                    }

                    foreach (var channel in this.Channels)
                    {
                        datFle.Write(",{0}", channel[i]);
                    }
                    datFle.WriteLine();
                }
            }
        }

        /// <summary>
        /// Rebuilds an instance from the triple Save writes, reading fixed line and field
        /// positions, so a file laid out differently makes parsing or indexing throw. The out
        /// settings get only Kanal filled.
        /// </summary>
        public static CountingList Load(string filePath, out OscilloscopeSettingsStruct oscSettings)
        {
            OscilloscopeSettingsStruct set = new OscilloscopeSettingsStruct();
            set.Kanal = new ushort[CHANNELS_COUNT];
            string path = Path.ChangeExtension(filePath, "hdr");
            string[] headerStrings = File.ReadAllLines(path);
            string dateString;
            // Accepts either a "Fault date : " first line, taking the rest as the date text, or
            // Save's title line, taking its third and fourth space-separated tokens.
            if (headerStrings[0].StartsWith("Fault date :"))
            {
                dateString = headerStrings[0].Replace("Fault date : ", string.Empty);
            }
            else
            {
                string[] date = headerStrings[0].Split(' ');
                dateString = $"{date[2]} {date[3]}";
            }
            int alarm = int.Parse(headerStrings[2].Replace("Alarm = ", string.Empty));
            for (int i = 0; i < 8; i++)
            {
                set.Kanal[i] = ushort.Parse(headerStrings[3 + i].Replace(string.Format("K{0} = ", i + 1), string.Empty));
            }

            string stage = headerStrings[4+7];

            oscSettings = set;

            string pathConfig = Path.ChangeExtension(filePath, "cfg");
            string[] configFile = File.ReadAllLines(pathConfig);
            double[] Ittn = new double[CURRENTS_COUNT];
            for (int i = 2; i < COUNTING_SIZE; i+=3)
            {
                string s = configFile[i].Split(',')[5];
                NumberFormatInfo provider = new NumberFormatInfo { NumberDecimalSeparator = "." };
                Ittn[(i-2) / 3] = double.Parse(s, provider);
            }

            int length = int.Parse(configFile[52].Replace("1000,", string.Empty));

            CountingList countingList = new CountingList(length);
           
            countingList._alarm = alarm;
            string pathDat = Path.ChangeExtension(filePath, "dat");

            string[] datString = File.ReadAllLines(pathDat);

            double[][] currents = new double[CURRENTS_COUNT][];
            ushort[][] disretes = new ushort[DISCRETS_COUNT][];
            ushort[][] channels = new ushort[8][];

            for (int i = 0; i < currents.Length; i++)
            {
                currents[i] = new double[length];
            }

            for (int i = 0; i < disretes.Length; i++)
            {
                disretes[i] = new ushort[length];
            }

            for (int i = 0; i < channels.Length; i++)
            {
                channels[i] = new ushort[length];
            }

            // Assumes the .dat has no more lines than length; each line holds the fields in Save's
            // order, starting after the sample number and timestamp.
            for (int i = 0; i < datString.Length; i++)
            {
                string[] vals = datString[i].Split(',');

                int valPoint = 2;
                for (int j = 0; j < CURRENTS_COUNT; j++)
                {
                    // The raw sample times its group's factor gives the current in amperes, the
                    // same value the constructor computes.
                    currents[j][i] = double.Parse(vals[valPoint]) * Ittn[j / 3];
                    valPoint++;
                }
                for (int j = 0; j < DISCRETS_COUNT; j++)
                {
                    disretes[j][i] = ushort.Parse(vals[valPoint]);
                    valPoint++;
                }
                for (int j = 0; j < 8; j++)
                {
                    channels[j][i] = ushort.Parse(vals[valPoint]);
                    valPoint++;
                }
            }
            
            // Extremes start at zero as in the constructor; a length of 0 leaves empty arrays and
            // makes Max() throw.
            for (int i = 0; i < CURRENTS_COUNT; i++)
            {
                countingList._maxI = Math.Max(countingList.MaxI, currents[i].Max());
                countingList._minI = Math.Min(countingList.MinI, currents[i].Min());
            }

            countingList.Currents = currents;
            countingList.Channels = channels;
            countingList.Discrets = disretes;
            countingList.FilePath = filePath;
            // Only Load sets these; instances built from device pages keep IsLoad false and
            // FilePath null.
            countingList.IsLoad = true;
            countingList._dateTime = dateString;
            countingList._stage = stage;

            return countingList;
        }


    }
}
