/*
 * Turns one raw oscillogram page from the device into per-channel sample rows, scales the analog
 * rows by transformer ratios, splits discrete words into bit rows, and writes or reads the result
 * as COMTRADE-style .hdr, .cfg and .dat files. The main constructor de-interleaves the page and
 * then parses currents, voltages, discretes and channels in that order. The discrete and channel
 * parsers share a word offset and read the word rows that follow the analog ones. Save writes raw
 * analog values and puts the scale multipliers in the .cfg. Load reads the three files back,
 * rescales the analog values and returns a new instance marked as loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SYREDOR.MR7LDP.Configuration;
using SYREDOR.MR7LDP.Configuration.Structures;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7LDP.Configuration.Structures.Oscope;
using SYREDOR.MR7LDP.Osc.Structures;
using Unicon.Common.Connection;


namespace SYREDOR.MR7LDP.Osc.HelpClasses
{
    /// <summary>
    /// Holds one oscillogram as parallel rows indexed by sample. Analog rows are kept both raw and
    /// scaled, and bit rows hold 0 or 1 per sample.
    /// </summary>
    public class CountingList
    {
        #region [Private fields]

        /// <summary>
        /// Number of 16-bit words that make up one sample in the raw page; it is also the number of
        /// rows in _countingArray.
        /// </summary>
        private int _countingSize;
        /// <summary>
        /// Counts of discrete bits, channel bits, current inputs and voltage inputs as given by the
        /// oscilloscope settings. They decide where each kind of data starts in the word rows.
        /// </summary>
        private int _discretsCount;
        private int _channelsCount;
        private int _currentsCount;
        private int _voltagesCount;
        /// <summary>
        /// Display names of the selected currents, in the same order as _currents and
        /// _currentsKoefs; Save pairs them by index when writing .cfg lines.
        /// </summary>
        private List<string> _iNames;
        private List<string> _uNames;
        /// <summary>
        /// Массив осциллограмм по каждому каналу
        /// </summary>
        private readonly ushort[][] _countingArray;

        /// <summary>
        /// After SetCountingCurrents this holds only the selected raw current rows, in side order,
        /// and Save writes them unscaled to the .dat file.
        /// </summary>
        private short[][] _baseCurrents;
        /// <summary>
        /// Smallest and largest scaled current over all selected rows. If no current is selected
        /// they keep their start values of double.MaxValue and double.MinValue.
        /// </summary>
        public double _minI;
        public double _maxI;

        public double[][] _currents;

        private double[][] _voltages;
        private short[][] _baseVoltages;
        private double _minU;
        private double _maxU;
        /// <summary>
        /// Value taken from Len minus After, passed to GetFormattedDateTimeAlarm for the trigger
        /// timestamp; Load instead fills it with the millisecond difference read from the .cfg.
        /// </summary>
        private int _alarm;
        private OscJournalStruct _oscJournalStruct;

        public ushort[][] _channels;

        public ushort[][] _discrets;
        public int _count;

        /// <summary>
        /// Channel rows from the device configuration; Save writes one K line per row to the .hdr
        /// file and uses ChannelStr for unnamed channel labels in the .cfg.
        /// </summary>
        private ChannelWithBaseStruct[] _channelsWithBase;

        private string _hdrString;

        /// <summary>
        /// Per-row multipliers that turn raw current and voltage counts into scaled values; Save
        /// writes them as the .cfg channel multipliers.
        /// </summary>
        private double[] _currentsKoefs;

        private double[] _voltageKoefs;

        private Mr7LDP _device;
        #endregion [Private fields]


        #region [Ctor's]

        /// <summary>
        /// Создает структуру осциллограммы из пакета
        /// </summary>
        /// <param name="device"></param>
        /// <param name="pageValue">Пакет осциллограммы</param>
        /// <param name="oscJournalStruct"></param>
        /// <param name="measure">Конф. трансформаторов</param>
        public CountingList(Mr7LDP device, ushort[] pageValue, OscJournalStruct oscJournalStruct, MeasureTransStruct measure)
        {
            // The device settings must be read before the page is split, because _countingSize and
            // the four counts come from OscOptions. For example, Len 1000 and After 200 give
            // _alarm 800.
            this._device = device;
            this._channelsWithBase = this._device.AllChannels.Value.Rows;
            _oscJournalStruct = oscJournalStruct;
            _alarm = _oscJournalStruct.Len - _oscJournalStruct.After;
            GetCountingSettings(this._device.OscOptions.Value);

            _countingArray = new ushort[_countingSize][];
            // Integer division, so _count is the number of whole samples in the page.
            _count = pageValue.Length / _countingSize;
            for (int i = 0; i < _countingSize; i++)
            {
                _countingArray[i] = new ushort[_count];
            }
            // The page is sample-major: each sample's words come one after another. k walks the
            // word position and j the sample. With _countingSize 4, the word at index 5 lands in
            // row 1, sample 1.
            int j = 0;
            int k = 0;
            foreach (ushort value in pageValue)
            {
                _countingArray[k][j] = value;
                k++;
                if (k == _countingSize)
                {
                    j++;
                    k = 0;
                }
            }
            // Order matters here: SetDiscrets returns the word offset and split flag that
            // SetChannels needs to resume reading at the right word.
            this.SetCountingCurrents(measure);
            this.SetCountingVoltage(measure);
            _discrets = SetDiscrets(_discretsCount, out int increment_, out bool b);
            _channels = SetChannels(_channelsCount, increment_, b);
            // Header line for the .hdr file, built from the device version and plant and the
            // journal date, time and stage. Load reads this line back as-is.
            this._hdrString = "МР801 v" + this._device.DeviceVersion +  " " + this._device.DevicePlant + " " + oscJournalStruct.GetDate + " " + oscJournalStruct.GetTime + " ступень - " + oscJournalStruct.Stage;
        }


        #endregion [Ctor's]
        private void GetCountingSettings(OscSettintsStruct settings)
        {
            this._countingSize = settings.SizeCounting;
            this._currentsCount = settings.CurrentsCount;
            this._voltagesCount = settings.VoltagesCount;
            this._discretsCount = settings.DiscretsCount;
            this._channelsCount = settings.ChannelsCount;
            this._iNames = new List<string>(this._currentsCount);
            this._uNames = new List<string>(this._voltagesCount);
        }
        /// <summary>
        /// Парсинг дискретов
        /// </summary>
        private ushort[][] SetDiscrets(int discrCount, out int increment, out bool b)
        {
            List<ushort[]> discrets = new List<ushort[]>();

            increment = 0;
            b = false;
            // A remainder of discretes means one extra word. With 40 discretes the count is 2,
            // 40 % 16 is not 0, so b is true and the count becomes 3.
            int count = discrCount / 16;
            if (discrCount % 16 != 0)
            {
                b = true;
                count++;
            }
            // Worked case: with 40 discretes, words 0 and 1 give 32 rows and word 2 gives 8 more.
            // The result is 40 rows, and increment comes back as 2.
            for (int i = 0; i < count; i++)
            {
                if (b && i == count - 1)
                {
                    ushort[][] array = DiscretArrayInit(_countingArray[_currentsCount + _voltagesCount + increment]);
                    discrets.AddRange(array.Take(8));
                }
                else
                {
                    discrets.AddRange(DiscretArrayInit(_countingArray[_currentsCount + _voltagesCount + increment++]));
                }
            }
            return discrets.ToArray();
        }

        /// <summary>
        /// Парсинг сигналов
        /// </summary>
        private ushort[][] SetChannels(int channelsCount, int increment, bool b)
        {
            List<ushort[]> channles = new List<ushort[]>();
            // With b set and 72 channels, count is 4+1, and (72-8)%16 is 0, giving 8+64 rows. With
            // b clear and 40 channels, count is 2+1, and 40%16 is 8, giving 32+8 rows.
            int count = channelsCount / 16;
            bool isNeedEnd;
            if (b)
            {
                isNeedEnd = (channelsCount - 8) % 16 != 0;
                count++;
            }
            else
            {
                isNeedEnd = channelsCount % 16 != 0;
            }

            if (isNeedEnd)
            {
                count++;
            }
            for (int i = 0; i < count; i++)
            {
                if (b && i == 0)
                {
                    ushort[][] array = DiscretArrayInit(_countingArray[_currentsCount + _voltagesCount + increment++]);
                    channles.AddRange(array.Skip(8));
                }
                else if (isNeedEnd && i == count - 1)
                {
                    ushort[][] array = DiscretArrayInit(_countingArray[_currentsCount + _voltagesCount + increment]);
                    channles.AddRange(array.Take(8));
                }
                else
                {
                    channles.AddRange(DiscretArrayInit(_countingArray[_currentsCount + _voltagesCount + increment++]));
                }
            }
            return channles.ToArray();
        }
        /// <summary>
        /// Casts the current word rows to signed values, then keeps only the inputs that each side
        /// maps. Each kept input gets a name and a multiplier. Input numbers are 1-based, and 0
        /// means the input is unused.
        /// </summary>
        private void SetCountingCurrents(MeasureTransStruct measure)
        {
            this._baseCurrents = new short[this._currentsCount][];
            List<short[]> currents = new List<short[]>();
            List<double> currentsKoefs = new List<double>();
            this._maxI = double.MinValue;
            this._minI = double.MaxValue;
            for (int j = 0; j < _currentsCount; j++)
            {
                // The ushort-to-short cast keeps the bit pattern, so a raw word of 65535 becomes
                // -1.
                this._baseCurrents[j] = this._countingArray[j].Select(a => (short)a).ToArray();
            }

            for (int i = 0; i < measure.Sides.Length; i++)
            {
                SideStruct side = measure.Sides[i];
                if (side.InpIa != 0)
                {
                    currents.Add(this._baseCurrents[side.InpIa - 1]);
                    // Phase currents use Ittl and the neutral uses Ittx. For example, Ittl 1000
                    // gives 1000*40*2*1.41421/65536, about 1.7263 per count.
                    currentsKoefs.Add(side.Ittl * 40 * 2 * Math.Sqrt(2) / 65536);
                    string currentName = $"Ia S{i + 1}(I{side.InpIa})";
                    this._iNames.Add(currentName);
                    
                }
                if (side.InpIb != 0)
                {
                    currents.Add(this._baseCurrents[side.InpIb - 1]);
                    currentsKoefs.Add(side.Ittl * 40 * 2 * Math.Sqrt(2) / 65536);
                    string currentName = $"Ib S{i + 1}(I{side.InpIb})";
                    this._iNames.Add(currentName);
                    
                }
                if (side.InpIc != 0)
                {
                    currents.Add(this._baseCurrents[side.InpIc - 1]);
                    currentsKoefs.Add(side.Ittl * 40 * 2 * Math.Sqrt(2) / 65536);
                    string currentName = $"Ic S{i + 1}(I{side.InpIc})";
                    this._iNames.Add(currentName);
                    
                }
                if (side.InpIn != 0)
                {
                    currents.Add(this._baseCurrents[side.InpIn - 1]);
                    currentsKoefs.Add(side.Ittx * 40 * 2 * Math.Sqrt(2) / 65536);
                    string currentName = $"In S{i + 1}(I{side.InpIn})";
                    this._iNames.Add(currentName);
                    
                }
            }

            // Each kept row is multiplied by its own coefficient, and the overall extremes are
            // updated from it. The same index links currents, currentsKoefs and _iNames.
            this._currents = new double[currents.Count][];
            for (int i = 0; i < currents.Count; i++)
            {
                this._currents[i] = currents[i].Select(a => currentsKoefs[i]*a).ToArray();
                this._maxI = Math.Max(this._maxI, this._currents[i].Max());
                this._minI = Math.Min(this._minI, this._currents[i].Min());
            }
            // Replaces the full raw set with just the kept rows so that the .dat columns match the
            // .cfg analog lines one for one.
            _baseCurrents = currents.ToArray();
            this._currentsKoefs = currentsKoefs.ToArray();
        }

        /// <summary>
        /// Does for voltages what SetCountingCurrents does for currents, reading rows that begin
        /// right after the current rows. Every Uabc entry uses its own KthValue for all of its
        /// inputs.
        /// </summary>
        private void SetCountingVoltage(MeasureTransStruct measure)
        {
            this._baseVoltages = new short[_voltagesCount][];
            List<short[]> voltages = new List<short[]>();
            List<double> voltageKoefs = new List<double>();
            this._maxU = double.MinValue;
            this._minU = double.MaxValue;
            for (int j = 0; j < _voltagesCount; j++)
            {
                this._baseVoltages[j] = this._countingArray[j + _currentsCount].Select(a => (short)a).ToArray();
            }

            for (int i = 0; i < measure.Uabc.Length; i++)
            {
                KanalTransUStruct uChannel = measure.Uabc[i];
                    // Entries before the last two name their Ua input as phase or line, depending
                    // on KanalUType. Of the last two entries, index 2 names Ua as Un and index 3
                    // names it as Un1, which coincide when Uabc has four entries.
                    if (i < measure.Uabc.Length - 2)
                    {
                        if (uChannel.InpUa != 0)
                        {
                            voltages.Add(this._baseVoltages[uChannel.InpUa - 1]);
                            // For example, KthValue 100 gives 100*2*1.41421/256, about 1.1049 per
                            // count.
                            voltageKoefs.Add(uChannel.KthValue * 2 * Math.Sqrt(2) / 256);
                            string voltageName = uChannel.KanalUType == StringsConfig.KanalUtype[0]? $"Ua Uabc{i + 1}(U{uChannel.InpUa})" : $"Uab Uabc{i + 1}(U{uChannel.InpUa})";
                            _uNames.Add(voltageName);
                        }
                    }
                    else
                    {
                        if (uChannel.InpUa != 0 && i == 2)
                        {
                            voltages.Add(this._baseVoltages[uChannel.InpUa - 1]);
                            voltageKoefs.Add(uChannel.KthValue * 2 * Math.Sqrt(2) / 256);
                            string voltageName = $"Un(U{uChannel.InpUa})";
                            _uNames.Add(voltageName);
                        }
                        if (uChannel.InpUa != 0 && i == 3)
                        {
                            voltages.Add(this._baseVoltages[uChannel.InpUa - 1]);
                            voltageKoefs.Add(uChannel.KthValue * 2 * Math.Sqrt(2) / 256);
                            string voltageName = $"Un1(U{uChannel.InpUa})";
                            _uNames.Add(voltageName);
                        }
                    }
                    // Ub and Uc are added for every entry, including the last two, and are named
                    // as phase or line the same way as Ua.
                    if (uChannel.InpUb != 0)
                    {
                        voltages.Add(this._baseVoltages[uChannel.InpUb - 1]);
                        voltageKoefs.Add(uChannel.KthValue * 2 * Math.Sqrt(2) / 256);
                        string voltageName =  uChannel.KanalUType == StringsConfig.KanalUtype[0]? $"Ub Uabc{i + 1}(U{uChannel.InpUb})" : $"Ubc Uabc{i + 1}(U{uChannel.InpUb})";
                        _uNames.Add(voltageName);
                    }
                    if (uChannel.InpUc != 0)
                    {
                        voltages.Add(this._baseVoltages[uChannel.InpUc - 1]);
                        voltageKoefs.Add(uChannel.KthValue * 2 * Math.Sqrt(2) / 256);
                        string voltageName =  uChannel.KanalUType == StringsConfig.KanalUtype[0]?  $"Uc Uabc{i + 1}(U{uChannel.InpUc})" : $"Uca Uabc{i + 1}(U{uChannel.InpUc})";
                        _uNames.Add(voltageName);
                    }

            }

            this._voltages = new double[voltages.Count][];
            for (int i = 0; i < voltages.Count; i++)
            {
                this._voltages[i] = voltages[i].Select((a) => voltageKoefs[i]*a).ToArray();
                this._maxU = Math.Max(this._maxU, this._voltages[i].Max());
                this._minU = Math.Min(this._minU, this._voltages[i].Min());
            }
            this._baseVoltages = voltages.ToArray();
            this._voltageKoefs = voltageKoefs.ToArray();
        }

        /// <summary>
        /// Makes an instance that holds only a sample count. On a fresh instance the four counts
        /// are still zero, so these arrays are empty until Load assigns the parsed rows.
        /// </summary>
        public CountingList(int count)
        {
            this._discrets = new ushort[this._discretsCount][];
            this._channels = new ushort[this._channelsCount][];
            this._currents = new double[this._currentsCount][];
            this._baseCurrents = new short[this._currentsCount][];
            this._voltages = new double[this._voltagesCount][];
            this._baseVoltages = new short[this._voltagesCount][];
            this._count = count;
        }

        /// <summary>
        /// Splits one word row into 16 rows of 0 or 1: row k holds, for each sample, whether
        /// GetBit(k) reports that bit as set.
        /// </summary>
        private ushort[][] DiscretArrayInit(ushort[] sourseArray)
        {
            ushort[][] destinationArray = new ushort[16][];
            for (int i = 0; i < 16; i++)
            {
                destinationArray[i] = new ushort[sourseArray.Length];
            }
            for (int x = 0; x < sourseArray.Length; x++)
            {
                for (int k = 0; k < 16; k++)
                {
                    destinationArray[k][x] = (ushort) (sourseArray[x].GetBit(k) ? 1 : 0);
                }
            }
            return destinationArray;
        }
        /// <summary>
        /// Writes three files that share the path with different extensions. Load expects the same
        /// line layout, so changes here must be mirrored there.
        /// </summary>
        public void Save(string filePath)
        {
            #region [Save ".hdr"]
            string fileName = System.IO.Path.ChangeExtension(filePath, "hdr");
            using (System.IO.StreamWriter sw = new System.IO.StreamWriter(fileName))
            {
                sw.WriteLine(_hdrString);
                for (int i = 0; i < this._channelsWithBase.Length; i++)
                {
                    sw.WriteLine("K{0} = {1}, {2}", i + 1, this._channelsWithBase[i].Channel, this._channelsWithBase[i].Base);
                }
                // Load finds this T/N line by taking the second-to-last line, so it must stay just
                // before the final line.
                sw.WriteLine($"T{this._currents.Length}N{this._voltages.Length}");
                sw.WriteLine(1251);
            }
            #endregion [Save ".hdr"]
            #region [Save ".cfg"]
            string cfgFile = Path.ChangeExtension(filePath, "cfg");
            // The .cfg uses code page 1251 so that Cyrillic signal names are kept.
            using (StreamWriter cfgSw = new StreamWriter(cfgFile, false, System.Text.Encoding.GetEncoding(1251)))
            {
                cfgSw.WriteLine("MP801,1");
                // Total, analog and digital counts: for example, 6 currents, 4 voltages, 40
                // discretes and 72 channels give 122,10A,112D.
                cfgSw.WriteLine($"{this._currents.Length + this._voltages.Length + this._discretsCount + this._channelsCount},{this._currents.Length + this._voltages.Length}A,{this._discretsCount + this._channelsCount}D");
                int startIndex = 1;
                for (int i = 0; i < this._currents.Length; i++)
                {
                    System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "." };
                    // Field 5 is the multiplier that Load reads back. Analog lines also carry a
                    // zero offset and skew, the signed 16-bit range and primary and secondary
                    // ratios of 1.
                    cfgSw.WriteLine($"{startIndex},{this._iNames[i]},,,A,{(this._currentsKoefs[i]).ToString(nfi)},0,0,-32768,32767,1,1,P");
                    startIndex++;
                }

                for (int i = 0; i < this._voltages.Length; i++)
                {
                    System.Globalization.NumberFormatInfo nfi = new System.Globalization.NumberFormatInfo{NumberDecimalSeparator = "."};
                    cfgSw.WriteLine($"{startIndex},{this._uNames[i]},,,V,{(this._voltageKoefs[i]).ToString(nfi)},0,0,-32768,32767,1,1,P");
                    startIndex++;
                }

                for (int i = 0; i < _discretsCount; i++)
                {
                    // A signature equal to its default Д-number name counts as unnamed, so only
                    // D{n} is written.
                    var currentSignalName = $"Д{i + 1}" == StringsConfig.SignaturesForOsc[i] ? null : StringsConfig.SignaturesForOsc[i];
                    if (string.IsNullOrEmpty(currentSignalName))
                    {
                        cfgSw.WriteLine($"{startIndex},D{i + 1},0");
                    }
                    else
                    {
                        cfgSw.WriteLine($"{startIndex},D{i + 1} ({currentSignalName}),0");
                    }
                    startIndex++;
                }

                for (int i = 0; i < _channelsCount; i++)
                {
                    try
                    {
                        // An unnamed channel falls back to the configured ChannelStr. The value
                        // НЕТ leaves the label bare, and any exception writes Error but still
                        // advances startIndex so the numbering stays continuous.
                        var currentSignalName = $"K{i + 1}" == StringsConfig.SignaturesForOsc[i + _discretsCount]? this._channelsWithBase[i].ChannelStr : StringsConfig.SignaturesForOsc[i + _discretsCount];
                        if (currentSignalName == "НЕТ")
                            cfgSw.WriteLine("{0},K{1},0", startIndex, i + 1);
                        else
                            cfgSw.WriteLine("{0},K{1} ({2}),0", startIndex, i + 1, currentSignalName);
                        startIndex++;

                    }
                    catch (Exception)
                    {
                        cfgSw.WriteLine("{0},K{1} ({2}),0", startIndex, i + 1, "Error");
                        startIndex++;
                    }
                }
                // Trailing block: line frequency, one sampling rate, the rate and the sample
                // count, the start time, the trigger time and the file type. Load finds the rate
                // line at 2+I+U+D+C+2 and the two timestamps after it.
                cfgSw.WriteLine("50");
                cfgSw.WriteLine("1");
                cfgSw.WriteLine($"1000,{this._oscJournalStruct.Len}");
                cfgSw.WriteLine(this._oscJournalStruct.GetFormattedDateTime);
                cfgSw.WriteLine(this._oscJournalStruct.GetFormattedDateTimeAlarm(this._alarm));
                cfgSw.WriteLine("ASCII");
            }
            #endregion [Save ".cfg"]
            #region [Save ".dat"]
            var datFile = Path.ChangeExtension(filePath,"dat");
            using (StreamWriter datSw = new StreamWriter(datFile))
            {
                // Each row holds the sample number, a time of i*1000, and then the raw analog
                // values and the bits, in the same order as the .cfg channel lines.
                for (int i = 0; i < this._count; i++)
                {
                    datSw.Write("{0:D6},{1:D6}", i,i*1000);
                    foreach (short[] array in this._baseCurrents)
                    {
                        datSw.Write(",{0}", array[i]);
                    }
                    foreach (short[] array in this._baseVoltages)
                    {
                        datSw.Write(",{0}", array[i]);
                    }
                    foreach (ushort[] array in this._discrets)
                    {
                        datSw.Write(",{0}", array[i]);
                    }
                    foreach (ushort[] array in this._channels)
                    {
                        datSw.Write(",{0}", array[i]);
                    }
                    datSw.WriteLine();
                }
            }
            #endregion [Save ".dat"]
        }
        public bool IsLoad { get; private set; }

        public string FilePath { get; private set; }

        /// <summary>
        /// Reads the three files at filePath. This instance's discrete and channel counts locate
        /// the lines; when both are zero, counts are filled from the device plant and info. A new
        /// list is returned with scaled analog rows, bit rows, extremes, the header line and IsLoad
        /// set.
        /// </summary>
        public CountingList Load(string filePath, Mr7LDP device)
        {
            _device = device;
            #region [Load hdr]
            var hdrfileName = System.IO.Path.ChangeExtension(filePath, "hdr");
            string[] hdrContents = System.IO.File.ReadAllLines(hdrfileName);
            var date = hdrContents[0];
            // Reads one K line per channel after the header line. The part after = is split on
            // commas, and a missing Base becomes 0.
            var countChannles = new ChannelWithBaseStruct[_channelsCount];
            for (int i = 0; i < _channelsCount; i++)
            {
                var channelLine = hdrContents[1 + i].Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                countChannles[i] = new ChannelWithBaseStruct {Channel = Convert.ToUInt16(channelLine[0]), Base = channelLine.Length > 1 ? Convert.ToByte(channelLine[1]) : (byte)0};
            }


            // Splitting T6N4 on T and N gives 6 and 4, the current and voltage counts.
            var info = hdrContents[hdrContents.Length - 2].Split(new[] { 'T', 'N' }, StringSplitOptions.RemoveEmptyEntries);
            int countI = int.Parse(info[0]);
            int countU = int.Parse(info[1]);


            #endregion [Load hdr]
            #region [Load cfg]
            var cfgFileName = System.IO.Path.ChangeExtension(filePath, "cfg");
            string[] cfgContents = System.IO.File.ReadAllLines(cfgFileName);

            var koefs = new double[countU + countI];
            // Analog multipliers start on the third .cfg line. Currents come first, then voltages,
            // matching the .dat column order.
            for (int i = 2; i < 2 + countI + countU; i++)
            {
                var kf = cfgContents[i].Split(',')[5];
                var nfi = new System.Globalization.NumberFormatInfo { NumberDecimalSeparator = "." };
                koefs[i - 2] = double.Parse(kf,nfi);
            }
            //2 - строки с описанием осциллографа
            //countU + countI - описание аналоговых каналов
            //_discretsCount - дискреты
            //_channelsCount - внутренние сигналы
            //2 - разделительные строки
            if (this._discretsCount == 0 && this._channelsCount == 0)
            {
                //для старых осциллограмм
                switch (_device.DevicePlant)
                {
                    // Plant codes not listed leave _channelsCount at zero.
                    case "T12N6D58R51":
                        _channelsCount = 40;
                        break;
                    case "T12N5D58R51":
                    case "T9N8D58R51":
                        _channelsCount = 72;
                        break;
                    case "T6N3D42R35":
                        _channelsCount = 72;
                        break;
                    case "T12N4D26R19":
                        _channelsCount = 72;
                        break;
                }
                // Discretes for these recordings come from the device info count minus two.
                _discretsCount = _device.Info.DiskretsCount - 2;
            }
            var len = 2 + countI + countU + _discretsCount + _channelsCount + 2;
            // Reads the sample count by dropping the 1000, prefix: 1000,1200 gives 1200.
            var countingSize = int.Parse(cfgContents[len].Replace("1000,",string.Empty));
            var alarm = 0;
            try
            {
                // The trigger offset is the millisecond difference between the trigger and start
                // timestamps. A parse failure leaves it at 0.
                var fault = cfgContents[len + 1].Split(',')[1];
                var alrm = cfgContents[len + 2].Split(',')[1];
                alarm = (int)(DateTime.Parse(alrm) - DateTime.Parse(fault)).TotalMilliseconds;
            }
            catch (Exception)
            {
            }

            #endregion [Load cfg]
            var list = new CountingList(countingSize) {_alarm = alarm};
            #region [Load dat]
            var datFileName = System.IO.Path.ChangeExtension(filePath, "dat");
            string[] datacontents = System.IO.File.ReadAllLines(datFileName);

            double[][] currents = new double[countI][];
            double[][] voltages = new double[countU][];
            ushort[][] discrets = new ushort[_discretsCount][];
            ushort[][] channels = new ushort[_channelsCount][];
            for (int i = 0; i < currents.Length; i++)
                currents[i] = new double[countingSize];
            for (int i = 0; i < voltages.Length; i++)
                voltages[i] = new double[countingSize];
            for (int i = 0; i < discrets.Length; i++)
                discrets[i] = new ushort[countingSize];
            for (int i = 0; i < channels.Length; i++)
                channels[i] = new ushort[countingSize];

            // Each .dat line fills one sample column. The first two fields, sample number and
            // time, are skipped, and analog values are multiplied by their .cfg multipliers.
            for (int i = 0; i < datacontents.Length; i++)
            {
                var values = datacontents[i].Split(',');
                for (int j = 0; j < countI; j++)
                    currents[j][i] = Convert.ToDouble(values[j + 2], System.Globalization.CultureInfo.InvariantCulture) * koefs[j];
                for (int j = 0; j < countU; j++)
                    voltages[j][i] = Convert.ToDouble(values[j + 2 + countI], System.Globalization.CultureInfo.InvariantCulture) * koefs[j + countI];
                for (int j = 0; j < _discretsCount; j++)
                    discrets[j][i] = Convert.ToUInt16(values[j + 2 + countI + countU]);
                for (int j = 0; j < _channelsCount; j++)
                    channels[j][i] = Convert.ToUInt16(values[j + 2 + countI + countU + _discretsCount]);
            }
            // Extremes are rebuilt from the scaled loaded rows in the same way as in the
            // constructor.
            list._maxI = double.MinValue;
            list._minI = double.MaxValue;
            for (int i = 0; i < countI; i++)
            {
                list._maxI = Math.Max(list._maxI, currents[i].Max());
                list._minI = Math.Min(list._minI, currents[i].Min());
            }
            list._maxU = double.MinValue;
            list._minU = double.MaxValue;
            for (int i = 0; i < countU; i++)
            {
                list._maxU = Math.Max(list._maxU, voltages[i].Max());
                list._minU = Math.Min(list._minU, voltages[i].Min());
            }

            list._currents = currents;
            list._channels = channels;
            list._discrets = discrets;
            list._voltages = voltages;
            list._channelsWithBase = countChannles;
            list._hdrString = date;
            #endregion [Load dat]
            list.IsLoad = true;
            list.FilePath = filePath;
            return list;
        }
    }
}
