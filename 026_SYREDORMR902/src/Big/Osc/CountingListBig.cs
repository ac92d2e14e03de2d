/*
 * Turns one oscillogram read from an MR 902 device into per-channel sample arrays, and writes or
 * reads them as a COMTRADE-style set of .hdr, .cfg and .dat files. The data constructor takes raw
 * page words in which every 32 consecutive words form one sample. Words 0 to CurrentsCount-1
 * become scaled currents, word 24 unpacks into 16 discrete signals and words 25 to 30 into 96
 * channel signals. Save writes all three files from those arrays, and Load reads them back into a
 * fresh instance by fixed line positions, so Save's line layout is what Load depends on. The plant
 * string chooses the current names and count before any decoding runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using SYREDOR.MR902.Big.Configuration.Structures.Osc;
using SYREDOR.MR902.Big.Osc.Structures;
using SYREDOR.Forms;

using Unicon.Common.Connection;

namespace SYREDOR.MR902.Big.Osc
{
    /// <summary>
    /// Holds one decoded oscillogram: raw signed current words kept for export, scaled currents
    /// with their overall minimum and maximum, and discrete and channel signals stored as 0/1
    /// arrays indexed [signal][sample].
    /// </summary>
    public class CountingListBig
    {
        #region [Constants]

        /// <summary>
        /// Words per sample in the raw page, and therefore the number of per-word arrays in
        /// _countingArray.
        /// </summary>
        private const int COUNTING_SIZE = 32;
        /// <summary>
        /// Largest current count; it also serves as the index of the word carrying the 16 discrete
        /// bits, which directly follows the last possible current word.
        /// </summary>
        private const int CURRENTS_MAX = 24;

        #endregion [Constants]


        #region [Private fields]

        /// <summary>
        /// Plant code given to the constructor. It selects the current names and count, and it is
        /// written to and read back from the DevicePlant header line.
        /// </summary>
        private string _devicePlant;

        /// <summary>
        /// Характеристики осциллога
        /// </summary>
        private OscJournalStructNew _oscJournalStruct;

        /// <summary>
        /// Настройки осциллографа
        /// </summary>
        private OscilloscopeSettingsBigStruct _oscConfig;

        /// <summary>
        /// Сырые данные 32 массива по _count элементов
        /// </summary>
        private readonly ushort[][] _countingArray;

        /// <summary>
        /// Дискреты
        /// </summary>
        private ushort[][] _discrets;

        /// <summary>
        /// Размер массива уставок
        /// </summary>
        private int _count;

        /// <summary>
        /// Срабатывание
        /// </summary>
        private int _alarm;

        /// <summary>
        /// Минимальное значение тока
        /// </summary>
        private double _minI;

        /// <summary>
        /// Максимальное значение тока
        /// </summary>
        private double _maxI;

        /// <summary>
        /// Коэфициенты измерения
        /// </summary>
        private int[] _factors;

        
        /// <summary>
        /// Токи
        /// </summary>
        private double[][] _currents;

        /// <summary>
        /// Raw current words reinterpreted as signed 16-bit values, one array per current. Save
        /// writes these unscaled into the .dat file, while the .cfg line carries the scale factor.
        /// </summary>
        private short[][] _baseCurrents;

        /// <summary>
        /// Ступень
        /// </summary>
        private string _stage;

        /// <summary>
        /// Дата/время
        /// </summary>
        private string _dateTime;

        /// <summary>
        /// Каналы с базами
        /// </summary>
        private ChannelWithBase[] _channelsWithBase;

        /// <summary>
        /// Каналы
        /// </summary>
        private ushort[][] _channels;

        /// <summary>
        /// Device the oscillogram came from. It is read only to get channel base names when
        /// StringData.Version is 2.13 or higher.
        /// </summary>
        private Mr902 _device;
        #endregion [Private fields]


        #region [Properties]

        /// <summary>
        /// Количество измерительных каналов
        /// </summary>
        public int CurrentsCount { get; private set; }

        /// <summary>
        /// Количество дискретных каналов
        /// </summary>
        public int DiscretsCount { get; }

        /// <summary>
        /// Количество каналов
        /// </summary>
        public int ChannelsCount { get; }

        /// <summary>
        /// Сообщает, является ли экземпляр загруженым
        /// </summary>
        public bool IsLoad { get; private set; }

        /// <summary>
        /// Путь к менраллограмме
        /// </summary>
        public string FilePath { get; private set; }

        #endregion [Properties]

        #region [Ctor's]
        /// <summary>
        /// Names of the current channels of this instance's plant.
        /// </summary>
        private List<string> _currentsNames;

        /// <summary>
        /// Sets the fixed counts of 16 discrete and 96 channel signals, then lets GetConst choose
        /// current names and count from the plant. Both the data constructor and Load start here.
        /// </summary>
        public CountingListBig(string devicePlant)
        {
            this.DiscretsCount = 16;
            this.ChannelsCount = 96;
            this.GetConst(devicePlant);
        }

        /// <summary>
        /// Plant T16N0D64R43 and any unlisted plant get 15 phase currents plus In (16 in all); the
        /// three T24 plants get 24 phase currents. Each names list has exactly CurrentsCount
        /// entries, which Save relies on when it names each analog line.
        /// </summary>
        private void GetConst(string devicePlant)
        {
            this._devicePlant = devicePlant;
            switch (devicePlant)
            {
                case "T16N0D64R43":
                    _currentsNames = new List<string>
                    {
                        "Ia Пр.1","Ib Пр.1","Ic Пр.1","Ia Пр.2","Ib Пр.2",
                        "Ic Пр.2","Ia Пр.3","Ib Пр.3","Ic Пр.3","Ia Пр.4",
                        "Ib Пр.4","Ic Пр.4","Ia Пр.5","Ib Пр.5","Ic Пр.5","In"
                    };
                    this.CurrentsCount = 16;
                    break;
                case "T24N0D40R35":
                case "T24N0D24R51":
                case "T24N0D32R43":
                    _currentsNames = new List<string>
                    {
                        "Ia Пр.1","Ib Пр.1","Ic Пр.1","Ia Пр.2","Ib Пр.2",
                        "Ic Пр.2","Ia Пр.3","Ib Пр.3","Ic Пр.3","Ia Пр.4",
                        "Ib Пр.4","Ic Пр.4","Ia Пр.5","Ib Пр.5","Ic Пр.5","Ia Пр.6",
                        "Ib Пр.6","Ic Пр.6","Ia Пр.7","Ib Пр.7","Ic Пр.7","Ia Пр.8","Ib Пр.8","Ic Пр.8"
                    };
                    this.CurrentsCount = CURRENTS_MAX;
                    break;
                default:
                    _currentsNames = new List<string>
                    {
                        "Ia Пр.1","Ib Пр.1","Ic Пр.1","Ia Пр.2","Ib Пр.2",
                        "Ic Пр.2","Ia Пр.3","Ib Пр.3","Ic Пр.3","Ia Пр.4",
                        "Ib Пр.4","Ic Пр.4","Ia Пр.5","Ib Пр.5","Ic Пр.5","In"
                    };
                    this.CurrentsCount = 16;
                    break;
            }
        }

        /// <summary>
        /// Decodes one raw oscillogram page. pageValue must hold whole samples of 32 words, since a
        /// trailing partial group would make the fill loop index one past _count. factors needs one
        /// entry per group of three currents: at least 6 entries for 16 currents and 8 for 24.
        /// </summary>
        public CountingListBig(Mr902 device,
                ushort[] pageValue,
                OscJournalStructNew oscJournalStruct,
                OscilloscopeSettingsBigStruct oscConfig,
                int[] factors,
            string devicePlant) : this(devicePlant)
        {
            this._oscJournalStruct = oscJournalStruct;
            this._oscConfig = oscConfig;
            this._device = device;

            // From version 2.13 the channel base names come from the device, and Save uses them
            // for the first 32 channel lines.
            if (StringData.Version >= 2.13)
                this._channelsWithBase = this._device.AllChannels.Value.Channel.ForOsc;

            this._dateTime = this._oscJournalStruct.GetDate + " " + this._oscJournalStruct.GetTime;

            // Alarm sample position counted from the start: total length minus the part recorded
            // after the trigger. For example, Len 1000 and After 200 give 800.
            this._alarm = this._oscJournalStruct.Len - this._oscJournalStruct.After;

            this._stage = oscJournalStruct.Stage;

            // Инициализция массивов
            this._countingArray = new ushort[CountingListBig.COUNTING_SIZE][];
            // Integer division, so 3200 words give 100 samples.
            this._count = pageValue.Length / CountingListBig.COUNTING_SIZE;


            for (int i = 0; i < COUNTING_SIZE; i++)
            {
                this._countingArray[i] = new ushort[this._count];
            }

            // Заполнение countingList
            int count = 0;
            int index = 0;

            // The page is interleaved sample by sample. index walks 0..31 across one sample's
            // words, then count moves to the next sample, so word 33 lands in
            // _countingArray[1][1].
            foreach (var value in pageValue)
            {
                this._countingArray[index][count] = value;
                index++;
                if (index == CountingListBig.COUNTING_SIZE)
                {
                    count++;
                    index = 0;
                }
            }

            var tmp = new List<ushort[]>();
            // Word 24 of each sample becomes the 16 discrete signal arrays.
            tmp.AddRange(this.DiscretArrayInit(this._countingArray[CountingListBig.CURRENTS_MAX]));
            this._discrets = tmp.ToArray();


            var channelsTmp = new List<ushort[]>();
            // Инициализиция каналов
            channelsTmp.AddRange(this.DiscretArrayInit(this._countingArray[25]));
            channelsTmp.AddRange(this.DiscretArrayInit(this._countingArray[26]));
            channelsTmp.AddRange(this.DiscretArrayInit(this._countingArray[27]));
            channelsTmp.AddRange(this.DiscretArrayInit(this._countingArray[28]));
            channelsTmp.AddRange(this.DiscretArrayInit(this._countingArray[29]));
            channelsTmp.AddRange(this.DiscretArrayInit(this._countingArray[30]));
            this._channels = channelsTmp.ToArray();

            this._factors = factors;
            this._currents = new double[this.CurrentsCount][];
            this._baseCurrents = new short[this.CurrentsCount][];
            // Starting from the opposite extremes lets the first Max and Min calls replace these
            // values.
            this._maxI = Double.MinValue;
            this._minI = Double.MaxValue;

            // fc indexes _factors with one factor per three consecutive currents: currents 0-2 use
            // factors[0], 3-5 use factors[1], and with 16 currents the last one, index 15, uses
            // factors[5].
            int fc = 0;
            for (int i = 0; i < this.CurrentsCount; i++)
            {
                if ((i % 3 == 0) && i != 0) fc++;
                // The cast reinterprets each word as signed, so 0xFFFF becomes -1 and 0x8000
                // becomes -32768.
                this._baseCurrents[i] = this._countingArray[i].Select(a => (short)a).ToArray();
                // Scales so that a raw 32767 maps to √2 times the factor. With factor 40, a raw
                // 32767 gives about 56.57 and 16384 gives about 28.29.
                double factor = Math.Sqrt(2)*this._factors[fc]/32767;

                this._currents[i] = this._baseCurrents[i].Select(a => (factor*a)).ToArray();
                
                // Extremes are taken across all currents together. With no samples, Max throws
                // InvalidOperationException because the sequence is empty.
                this._maxI = Math.Max(this._maxI, this._currents[i].Max());
                this._minI = Math.Min(this._minI, this._currents[i].Min());
            }
        }

        /// <summary>
        /// Splits a word-per-sample array into DiscretsCount arrays of the same length. Array j at
        /// sample i is 1 when Common.GetBit reports bit j of that sample's word as set, and 0
        /// otherwise.
        /// </summary>
        private ushort[][] DiscretArrayInit(ushort[] sourseArray)
        {
            var array = new ushort[this.DiscretsCount][];

            for (int i = 0; i < this.DiscretsCount; i++)
            {
                array[i] = new ushort[sourseArray.Length];
            }

            for (int i = 0; i < sourseArray.Length; i++)
            {
                for (int j = 0; j < this.DiscretsCount; j++)
                {
                    array[j][i] = Common.GetBit(sourseArray[i], j) ? (ushort)1 : (ushort)0;
                }
            }

            return array;
        }
        #endregion [Ctor's]

        #region [Public
        /// <summary>
        /// Сохранение в файл
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="oscSettings"></param>
        public void Save(string filePath, OscilloscopeSettingsBigStruct oscSettings)
        {
            // All three files share the given path and differ only in extension, which is how Load
            // finds them again.
            string hdrFilePath = Path.ChangeExtension(filePath, "hdr");

            using (StreamWriter hdrWriter = new StreamWriter(hdrFilePath))
            {
                // Load splits this line on spaces and takes tokens 2 and 3 as date and time, so
                // neither value may contain a space.
                hdrWriter.WriteLine("МР 902 {0} ступень - {1}",
                    this._dateTime, this._stage);

                hdrWriter.WriteLine("Size, ms = {0}", _oscJournalStruct.Len);
                hdrWriter.WriteLine("Alarm = {0}", this._alarm);
                hdrWriter.WriteLine("DevicePlant = {0}", this._devicePlant);

                for (int i = 0; i < this.ChannelsCount; i++)
                {
                    // One K line per channel with its configuration word; Load parses these into
                    // ChannelsWord.
                    hdrWriter.WriteLine("K{0} = {1}", (i + 1), oscSettings.Channels.Words[i]);
                }

                hdrWriter.WriteLine(this._stage);
                hdrWriter.WriteLine(1251);
            }

            string cfgFilePath = Path.ChangeExtension(filePath, "cfg");

            // The .cfg follows the COMTRADE configuration layout in code page 1251. It holds
            // channel counts, one line per analog and then digital channel, line frequency,
            // sampling rate, timestamps and file type.
            using (StreamWriter cfgWriter = new StreamWriter(cfgFilePath, false, System.Text.Encoding.GetEncoding(1251)))
            {
                cfgWriter.WriteLine("MP902,1");
                // Total, analog and digital counts; 16 currents give "128,16A,112D". Load takes
                // the analog count from the middle field.
                cfgWriter.WriteLine("{0},{1}A,{2}D",
                    this.CurrentsCount + this.DiscretsCount + this.ChannelsCount,
                    this.CurrentsCount, this.DiscretsCount + this.ChannelsCount);

                // Channel numbers start at 1 and run on across the analog and digital lines.
                int pages = 1;

                int fc = 0;
                for (int index = 0; index < this._currents.Length; index++)
                {
                    // A fixed "." separator makes the factor text the same in any culture, and
                    // Load parses it with the same format.
                    System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
                    nfi.NumberDecimalSeparator = ".";
                    if ((index % 3 == 0) && (index != 0)) fc++;
                    // Same factor as in the constructor, so a raw .dat value times this field
                    // reproduces the scaled current.
                    double koef = Math.Sqrt(2) * this._factors[fc] / 32767;
                    // Field 5 holds the factor and is the field Load reads; -32768 and 32767 bound
                    // the raw signed values.
                    cfgWriter.WriteLine("{0},{1},,,A,{2},0,0,-32768,32767,1,1,P"
                        , pages, this._currentsNames[index], koef.ToString(nfi));
                    pages++;
                }

                for (int index = 0; index < this._discrets.Length; index++)
                {
                    cfgWriter.WriteLine("{0},D{1},0", pages, index + 1);
                    pages++;
                }
                // From 2.13, the first 32 channel names come from _channelsWithBase and the rest
                // from RelaySignalsBig, looked up by the channel word. Earlier versions look up
                // every name through oscSettings.Channels.Words.
                if (StringData.Version >= 2.13)
                {
                    for (int index = 0; index < this._channels.Length; index++)
                    {
                        if (index < 32)
                        {
                            cfgWriter.WriteLine("{0},K{1} ({2}),0", pages, index + 1, this._channelsWithBase[index].ChannelStr);
                            pages++;
                        }
                        else
                        {
                            cfgWriter.WriteLine("{0},K{1} ({2}),0", pages, index + 1, StringData.RelaySignalsBig[oscSettings.ChannelsWord[index]]);
                            pages++;
                        }
                        
                    }
                }
                else
                {
                    for (int index = 0; index < this._channels.Length; index++)
                    {
                        cfgWriter.WriteLine("{0},K{1} ({2}),0", pages, index + 1, StringData.RelaySignalsBig[oscSettings.Channels.Words[index]]);
                        pages++;
                    }
                }

                // Line frequency 50, then one sampling rate: 1000 samples per second up to sample
                // Len. Load reads its sample count from this rate line, by its position after all
                // channel lines.
                cfgWriter.WriteLine("50");
                cfgWriter.WriteLine("1");
                cfgWriter.WriteLine("{0},{1}", 1000, this._oscJournalStruct.Len);
                // Timestamps of the first sample and of the trigger, the latter derived from
                // _alarm.
                cfgWriter.WriteLine(this._oscJournalStruct.GetFormattedDateTime);
                cfgWriter.WriteLine(this._oscJournalStruct.GetFormattedDateTimeAlarm(this._alarm));
                cfgWriter.WriteLine("ASCII");
            }

            string datFilePath = Path.ChangeExtension(filePath, "dat");

            // One row per sample: sample number, a timestamp of 1000 × index in microseconds, then
            // raw currents, discretes and channels in the same order as the .cfg lines. For
            // example, sample 3 starts "000003,003000".
            using (StreamWriter datWriter = new StreamWriter(datFilePath))
            {
                for (int index = 0; index < this._count; index++)
                {
                    datWriter.Write("{0:D6},{1:D6}", index, 1000 * index);

                    foreach (var current in this._baseCurrents)
                    {
                        datWriter.Write(",{0}", current[index]);
                    }

                    foreach (var discret in this._discrets)
                    {
                        datWriter.Write(",{0}", discret[index]);
                    }

                    foreach (var channel in this._channels)
                    {
                        datWriter.Write(",{0}", channel[index]);
                    }

                    datWriter.WriteLine();
                }
            }
        }

        /// <summary>
        /// Загрузка из файла
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        public CountingListBig Load(string filePath)
        {
            // Builds and returns a new instance from the three files; the instance Load is called
            // on is not changed.
            string hdrFilePath = Path.ChangeExtension(filePath, "hdr");
            string[] hdrLines = File.ReadAllLines(hdrFilePath);

            string cfgFilePath = Path.ChangeExtension(filePath, "cfg");
            string[] cfgLines = File.ReadAllLines(cfgFilePath);

            // The header is read by fixed line positions that match Save's output.
            string devicePlant = hdrLines[3].Replace("DevicePlant = ", string.Empty);

            string[] sizes = cfgLines[1].Split(new[] { ',' });

            var countingListV2 = new CountingListBig(devicePlant);
            // The analog count in the .cfg, for example "16A", replaces the count GetConst chose
            // from the plant.
            countingListV2.CurrentsCount = int.Parse(sizes[1].Replace("A", string.Empty));

            string[] dateTimes = hdrLines[0].Split(new[] { ' ' });
            countingListV2._dateTime = dateTimes[2] + " " + dateTimes[3];
            countingListV2._alarm = int.Parse(hdrLines[2].Replace("Alarm = ", string.Empty));

            countingListV2._oscConfig = new OscilloscopeSettingsBigStruct();
            countingListV2._oscConfig.ChannelsWord = new ushort[countingListV2.ChannelsCount];

            for (int index = 0; index < countingListV2.ChannelsCount; index++)
            {
                // Each K line is stripped of its "Kn = " prefix, so the number n must match the
                // line's position.
                countingListV2._oscConfig.ChannelsWord[index] =
                    ushort.Parse(hdrLines[4 + index].Replace(string.Format("K{0} = ", (index + 1)), string.Empty));
            }

            countingListV2._stage = hdrLines[4 + countingListV2.ChannelsCount];

            double[] factors = new double[countingListV2.CurrentsCount];

            for (int i = 2; i < 2 + countingListV2.CurrentsCount; i++)
            {
                string factorStr = cfgLines[i].Split(new[] { ',' })[5];

                System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo();
                nfi.NumberDecimalSeparator = ".";
                factors[i - 2] = double.Parse(factorStr, nfi);
            }

            countingListV2._count = int.Parse(cfgLines[2 + countingListV2.CurrentsCount + countingListV2.DiscretsCount + countingListV2.ChannelsCount + 2].Replace("1000,", string.Empty));

            string datFilePath = Path.ChangeExtension(filePath, "dat");

            string[] datLines = File.ReadAllLines(datFilePath);

            double[][] currents = new double[countingListV2.CurrentsCount][];
            ushort[][] discrets = new ushort[countingListV2.DiscretsCount][];
            ushort[][] channels = new ushort[countingListV2.ChannelsCount][];

            for (int i = 0; i < currents.Length; i++)
            {
                currents[i] = new double[countingListV2._count];
            }

            for (int i = 0; i < discrets.Length; i++)
            {
                discrets[i] = new ushort[countingListV2._count];
            }


            for (int i = 0; i < channels.Length; i++)
            {
                channels[i] = new ushort[countingListV2._count];
            }


            // Each .dat line fills one sample, so the file must not have more lines than the count
            // read from the rate line.
            for (int lineIndex = 0; lineIndex < datLines.Length; lineIndex++)
            {
                string[] values = datLines[lineIndex].Split(new[] { ',' });

                int index = 2; // В 0 и 1 ячейке написано сколько мс.

                for (int i = 0; i < countingListV2.CurrentsCount; i++)
                {
                    // Currents are rescaled from the raw values with the .cfg factors, and the raw
                    // values are not kept.
                    currents[i][lineIndex] = (double.Parse(values[index])) * factors[i];
                    index++;
                }

                for (int i = 0; i < countingListV2.DiscretsCount; i++)
                {
                    discrets[i][lineIndex] = ushort.Parse(values[index]);
                    index++;
                }


                for (int i = 0; i < countingListV2.ChannelsCount; i++)
                {
                    channels[i][lineIndex] = ushort.Parse(values[index]);
                    index++;
                }
            }

            // Recomputes the overall extremes as the data constructor does; a sample count of zero
            // makes Max throw.
            countingListV2._maxI = Double.MinValue;
            countingListV2._minI = Double.MaxValue;

            for (int i = 0; i < countingListV2.CurrentsCount; i++)
            {
                countingListV2._maxI = Math.Max(countingListV2._maxI, currents[i].Max());
                countingListV2._minI = Math.Min(countingListV2._minI, currents[i].Min());
            }


            countingListV2._currents = currents;
            countingListV2._channels = channels;
            countingListV2._discrets = discrets;
            countingListV2.FilePath = filePath; // Файл с которого загружены точки.
            // IsLoad marks instances built from files rather than from device data.
            countingListV2.IsLoad = true;


            return countingListV2;
        }

        #endregion [Public
    }
}
