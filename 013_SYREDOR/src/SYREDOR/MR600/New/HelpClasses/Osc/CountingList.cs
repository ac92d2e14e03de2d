/*
 * Turns a flat block of words from the device into an oscillogram. The words are taken five at a
 * time: the first four words of each group are voltage channels and the fifth is a word of
 * discrete bits. The constructor splits the channels, scales the voltages to volts, unpacks the
 * bits and tracks the lowest and highest voltage across the record. Save writes three text files
 * that share one base path, with the extensions hdr, cfg and dat. The static Load reads such a set
 * back, parsing scale coefficients from cfg and samples from dat, and fills an instance made by
 * the private constructor.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using SYREDOR.MR600.New.Configuration.ConfigStruct;
using SYREDOR.MR600.New.Structs.JournalStructs;
using Unicon.Common.Connection;

namespace SYREDOR.MR600.New.HelpClasses.Osc
{
    public class CountingList
    {
        /// <summary>
        /// Words per sample: four voltage channels plus one discrete word. It is also the number of
        /// channel rows in _countingArray.
        /// </summary>
        private const int COUNTING_SIZE = 5;
        private const int VOLTAGE_COUNT = 4;
        #region [Fields]
        /// <summary>
        /// Raw samples sorted by channel. Row j holds word j of every group of five, so rows 0 to 3
        /// are voltages and row 4 is the discrete word.
        /// </summary>
        private readonly ushort[][] _countingArray;
        private ushort[][] _discrets;
        private int _count;
        private double[][] _voltage;
        private int _alarm;
        private double _minU;
        private double _maxU;
        private OscJournalStruct _oscJournalStruct;
        private readonly RomMeasuringStruct _romMeasuringStruct;
        /// <summary>
        /// Unscaled voltage words, kept so Save can write the raw values to the dat file. Its rows
        /// are the same arrays as rows 0 to 3 of _countingArray.
        /// </summary>
        private ushort[][] _baseVoltage;
        private string _dateTime;
        private string _stage;
        #endregion [Fields]

        #region [Properties]

        /// <summary>
        /// Exposes only the first eight discrete rows. The getter builds a new outer array on each
        /// call. The setter copies eight row references into the existing _discrets, so _discrets
        /// must already have at least eight slots.
        /// </summary>
        public ushort[][] Discrets
        {
            get
            {
                return new[] { _discrets[0], _discrets[1], _discrets[2], _discrets[3], _discrets[4], _discrets[5], _discrets[6], _discrets[7] };
            }
            set
            {
                _discrets[0] = value[0];
                _discrets[1] = value[1];
                _discrets[2] = value[2];
                _discrets[3] = value[3];
                _discrets[4] = value[4];
                _discrets[5] = value[5];
                _discrets[6] = value[6];
                _discrets[7] = value[7];
            }
        }

        public double[][] Voltage
        {
            get { return _voltage; }
            set { _voltage = value; }
        }

        public int Count
        {
            get { return _count; }
        }

        public int Alarm
        {
            get { return _alarm; }
        }

        public double MinU
        {
            get { return _minU; }
        }

        public double MaxU
        {
            get { return _maxU; }
        }

        public bool IsLoad { get; private set; }

        public string FilePath { get; private set; }

        public string DateAndTime
        {
            get { return _dateTime; }
        }

        public string Stage
        {
            get { return _stage; }
        }

        #endregion [Properties]


        /// <summary>
        /// Channel names written to the cfg file, in channel order. Load's regex only accepts
        /// analog lines whose name starts with U.
        /// </summary>
        private readonly string[] _uNames = { "Ua", "Ub", "Uc", "Un" };

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="pageValue"></param>
        public CountingList(ushort[] pageValue, OscJournalStruct oscJournalStruct, RomMeasuringStruct romMeasuringStruct)
        {
            this._oscJournalStruct = oscJournalStruct;
            this._romMeasuringStruct = romMeasuringStruct;
            _dateTime = oscJournalStruct.GetFormattedDateTime;
            // Alarm is the sample index Len − After. For example, Len 1000 and After 200 give 800.
            this._alarm = this._oscJournalStruct.Len - this._oscJournalStruct.After;
            _stage = oscJournalStruct.Stage;
            this._countingArray = new ushort[COUNTING_SIZE][];
            //расчитываем сколько будет значений 
            this._count = pageValue.Length / COUNTING_SIZE;
            //Инициализируем массив значений
            for (int i = 0; i < COUNTING_SIZE; i++)
            {
                this._countingArray[i] = new ushort[this.Count];
            }
            // k is the sample index and j the channel. For input a0,b0,c0,d0,e0,a1,… the word a1
            // lands in row 0 at sample 1, after j wraps from 5 back to 0.
            int k = 0;
            int j = 0;
            foreach (ushort value in pageValue)
            {
                this._countingArray[j][k] = value;
                j++;
                if (j == COUNTING_SIZE)
                {
                    k++;
                    j = 0;
                }
            }


            // The fifth word of each sample is split into 16 rows of 0/1 values, one row per bit
            // position.
            this._discrets = this.DiscretArrayInit(this._countingArray[COUNTING_SIZE - 1]); //Массив дискретных сигналов

            _voltage = new double[VOLTAGE_COUNT][];
            _baseVoltage = new ushort[VOLTAGE_COUNT][];


            for (int i = 0; i < VOLTAGE_COUNT; i++)
            {
                _baseVoltage[i] = _countingArray[i];

                // Channel index 3, the fourth channel, named Un, uses RomFactorUo. The other three
                // channels use RomFactorU.
                var factor = i == 3 ? _romMeasuringStruct.RomFactorUo : _romMeasuringStruct.RomFactorU;

                // Raw words are centred on 0x8000. 0x8000 gives 0, and 0xC000 gives 0.5 × factor ×
                // 256 × √2, about 181 × factor.
                _voltage[i] = _baseVoltage[i].Select(a => ((a - 0x8000) / 32768.0 * factor * 256.0 * Math.Sqrt(2))).ToArray();

                // _maxU and _minU start at zero, so the tracked range always contains zero. It
                // widens over all four channels.
                _maxU = Math.Max(MaxU, _voltage[i].Max());
                _minU = Math.Min(MinU, _voltage[i].Min());
            }
        }
        /// <summary>
        /// Builds 16 rows, one per bit position, each as long as the source. Row j at sample i is 1
        /// when GetBit(j) reports that bit as set.
        /// </summary>
        private ushort[][] DiscretArrayInit(ushort[] sourseArray)
        {
            ushort[][] resultArray = new ushort[16][];
            for (int i = 0; i < 16; i++)
            {
                resultArray[i] = new ushort[sourseArray.Length];
            }
            for (int i = 0; i < sourseArray.Length; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    resultArray[j][i] = (ushort)(sourseArray[i].GetBit(j) ? 1 : 0);
                }
            }
            return resultArray;
        }
        /// <summary>
        /// Сохранение в файл
        /// </summary>
        /// <param name="filePath"></param>
        public void Save(string filePath)
        {
            //заголовочный файл
            var tHdr = Path.ChangeExtension(filePath, "hdr");
            // Header lines in order: a title with date, time and stage, then Len, Alarm, Stage and
            // the number 1251. Load reads Alarm from the third line and the stage from the fourth,
            // so this order matters.
            using (var tStreamWriter = new StreamWriter(tHdr))
            {
                tStreamWriter.WriteLine("МР 600 {0} {1} ступень - {2}", this._oscJournalStruct.GetDate, this._oscJournalStruct.GetTime, this._oscJournalStruct.Stage);
                tStreamWriter.WriteLine("Размер осциллограммы = {0}", this._oscJournalStruct.Len);
                tStreamWriter.WriteLine("Alarm = {0}", this._alarm);
                tStreamWriter.WriteLine("Stage = {0}", this._stage);
                tStreamWriter.WriteLine(1251);
            }

            //конфигурационный файл
            var tCfg = Path.ChangeExtension(filePath, "cfg");
            // Written in code page 1251. Load reads this file back by fixed line positions, so the
            // line order here must be kept.
            using (var tStreamWriter = new StreamWriter(tCfg, false, Encoding.GetEncoding(1251)))
            {
                tStreamWriter.WriteLine("MP600,1");
                // Twelve channels: four analog and eight discrete, numbered 1 to 12 by index
                // below.
                tStreamWriter.WriteLine("12,4A,8D");
                int index = 1;
                for (int i = 0; i < this.Voltage.Length; i++)
                {
                    NumberFormatInfo provider = new NumberFormatInfo { NumberDecimalSeparator = "." };

                    var factor = i == 3 ? _romMeasuringStruct.RomFactorUo : _romMeasuringStruct.RomFactorU;

                    // value and offset are the a and b in raw × a + b, which reproduces the
                    // constructor's scaling. For example, raw 32768 gives 32768 × value + offset =
                    // 0.
                    double value = 1f / 32768 * factor * 256 * Math.Sqrt(2); 
                    double offset = -1 * factor * 256 * Math.Sqrt(2); 
                    tStreamWriter.WriteLine("{0},{1},,,V,{2},{3},0,-32768,32767,1,1,P", index, this._uNames[i], value.ToString(provider), offset.ToString(provider));
                    index++;
                }
                for (int i = 0; i < this.Discrets.Length; i++)
                {
                    tStreamWriter.WriteLine("{0},D{1},0", index, i + 1);
                    index++;
                }
                // Before this line come 2 title lines, 4 analog lines and 8 discrete lines, plus
                // this one and the next. That puts the 1000,Len line at index 16, where Load reads
                // the sample count.
                tStreamWriter.WriteLine("50");
                tStreamWriter.WriteLine("1");
                tStreamWriter.WriteLine("1000,{0}", this._oscJournalStruct.Len);
                tStreamWriter.WriteLine(this._oscJournalStruct.GetFormattedDateTime);
                tStreamWriter.WriteLine(this._oscJournalStruct.GetFormattedDateTimeAlarm(this.Alarm));
                tStreamWriter.WriteLine("ASCII");
            }

            //файл данных
            var tDat = Path.ChangeExtension(filePath, "dat");
            using (var tStreamWriter = new StreamWriter(tDat))
            {
                // One line per sample: the index and index × 1000 as six-digit numbers, then the
                // four raw voltage words and the eight discrete values. This is the layout Load's
                // dat regex matches.
                for (int i = 0; i < this._count; i++)
                {
                    tStreamWriter.Write("{0:D6},{1:D6}", i, i * 1000);
                    foreach (ushort[] vol in this._baseVoltage)
                    {
                        tStreamWriter.Write(",{0}", vol[i]);
                    }
                    foreach (var diskrVal in Discrets)
                    {
                        tStreamWriter.Write(",{0}", diskrVal[i]);
                    }
                    tStreamWriter.WriteLine();
                }
            }
        }

        /// <summary>
        /// Загрузка осцилолграммы из файла
        /// </summary>
        /// <param name="filePath"></param>
        public static CountingList Load(string filePath)
        {
            string tHdrPath = Path.ChangeExtension(filePath, "hdr");
            // The first header line may take one of two forms: a fixed prefix followed by the date
            // and time, or the title line Save writes.
            string[] tLines = File.ReadAllLines(tHdrPath);
            string dateTime;
            if (tLines[0].StartsWith("Время срабатывания : "))
                dateTime = tLines[0].Replace("Время срабатывания :  ", string.Empty);
            else
            {
                // For Save's title "МР 600 date time …", the space-split parts are МР, 600, date
                // and time. So parts 2 and 3 give the date and the time.
                string[] parts = tLines[0].Split(' ');
                dateTime = $"{parts[2]} {parts[3]}";
            }
            var alarm = Int32.Parse(tLines[2].Replace("Alarm = ", string.Empty));
            // The whole fourth line becomes the stage text.
            string stage = tLines[3];

            var tCfgPath = Path.ChangeExtension(filePath, "cfg");
            var tCfgLines = File.ReadAllLines(tCfgPath);
            var tCoefficients = new double[4, 2];
            // Captures the two numbers after the V unit field of an analog channel line. These are
            // the scale a and the offset b.
            Regex tCfgRegex = new Regex(@"\d+\,[U]\w+\,\,\,[V]\,(?<valueA>[0-9\.-]+)\,(?<valueB>[0-9\.-]+)");
            for (int i = 2; i < 2 + 4; i++)
            {
                var valueA = tCfgRegex.Match(tCfgLines[i]).Groups["valueA"].Value;
                var valueB = tCfgRegex.Match(tCfgLines[i]).Groups["valueB"].Value;
                NumberFormatInfo provider = new NumberFormatInfo { NumberDecimalSeparator = "." };
                tCoefficients[i - 2, 0] = Double.Parse(valueA, provider);
                tCoefficients[i - 2, 1] = Double.Parse(valueB, provider);
            }
            var countingListSize = Int32.Parse(tCfgLines[16].Replace("1000,", string.Empty));
            //parameters 
            CountingList countingList = new CountingList(countingListSize)
            {
                _alarm = alarm
            };
            //file dat
            var tDatPath = Path.ChangeExtension(filePath, "dat");
            var tDatLines = File.ReadAllLines(tDatPath);

            // Matches one dat line: two leading numbers, four signed voltage words and eight
            // discrete values.
            var tDatRegex = new Regex(@"^\d+\,\d+,(?<I1>\-?\d+),(?<I2>\-?\d+),(?<I3>\-?\d+),(?<I4>\-?\d+),(?<D1>\d+),(?<D2>\d+),(?<D3>\d+),(?<D4>\d+),(?<D5>\d+),(?<D6>\d+),(?<D7>\d+),(?<D8>\d+)");
            double[][] tIValue = new double[4][];
            ushort[][] tDValue = new ushort[8][];
            for (int i = 0; i < tIValue.Length; i++)
            {
                tIValue[i] = new double[countingListSize];
            }
            for (int i = 0; i < tDValue.Length; i++)
            {
                tDValue[i] = new ushort[countingListSize];
            }

            // The arrays are sized by the cfg sample count, with one sample per dat line. Each
            // voltage is rebuilt as raw × a + b using the cfg coefficients, giving the same volts
            // the constructor would compute.
            for (int i = 0; i < tDatLines.Length; i++)
            {
                for (int j = 0; j < VOLTAGE_COUNT; j++)
                {
                    tIValue[j][i] = Double.Parse(tDatRegex.Match(tDatLines[i]).Groups["I" + (j + 1)].Value) * tCoefficients[j, 0] + tCoefficients[j, 1];
                }
                for (int j = 0; j < 8; j++)
                {
                    tDValue[j][i] = UInt16.Parse(tDatRegex.Match(tDatLines[i]).Groups["D" + (j + 1)].Value);
                }
            }
            // Same min/max tracking as the constructor, again starting from zero.
            for (int i = 0; i < 4; i++)
            {
                countingList._maxU = Math.Max(countingList.MaxU, tIValue[i].Max());
                countingList._minU = Math.Min(countingList.MinU, tIValue[i].Min());
            }

            countingList.Voltage = tIValue;
            // Goes through the Discrets setter, which needs the eight slots the private
            // constructor allocated.
            countingList.Discrets = tDValue;
            countingList.FilePath = filePath;
            countingList.IsLoad = true;
            countingList._dateTime = dateTime;
            countingList._stage = stage;
            return countingList;
        }

        /// <summary>
        /// Only allocates the outer arrays and sets the count. Load then fills the voltages,
        /// discretes and the remaining fields, while the _baseVoltage rows stay unset.
        /// </summary>
        CountingList(int count)
        {
            this._discrets = new ushort[8][];
            this._voltage = new double[VOLTAGE_COUNT][];
            this._baseVoltage = new ushort[VOLTAGE_COUNT][];
            this._count = count;
        }
    }
}
