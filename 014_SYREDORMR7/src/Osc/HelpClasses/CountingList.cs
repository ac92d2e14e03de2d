/*
 * Turns a raw oscillogram page dump into scaled current and voltage traces plus 0/1 discrete and
 * channel traces, and writes or reads them as a COMTRADE trio of .hdr, .cfg and .dat files. The
 * main constructor splits the interleaved words into per-word rows using the oscilloscope
 * settings. It then derives currents, voltages, discretes and channels in that fixed order,
 * because the discrete pass reports how many words it used and whether it left a half word for the
 * channel pass. Save writes raw samples together with their scale factors. Load reads them back,
 * multiplies by the factors and returns a new instance holding the scaled traces.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SYREDOR.MR7.Configuration;
using SYREDOR.MR7.Configuration.Structures.Oscope;
using SYREDOR.MR7.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7.Osc.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MR7.Osc.HelpClasses
{
    /// <summary>
    /// Holds one oscillogram as per-signal arrays indexed by sample number, from 0 to _count - 1.
    /// </summary>
    public class CountingList
    {
        #region [Private fields]

        /// <summary>
        /// Number of 16-bit words per sample frame in the page dump, and also the number of rows in
        /// _countingArray.
        /// </summary>
        private int _countingSize;
        private int _discretsCount;
        private int _channelsCount;
        private int _currentsCount;
        private int _voltagesCount;
        private List<string> _iNames;
        private List<string> _uNames;

        /// <summary>
        /// Row r holds word r of every frame and column j is sample j; current rows come first,
        /// then voltage rows, then discrete and channel bit words.
        /// </summary>
        private readonly UInt16[][] _countingArray;
        /// <summary>
        /// Raw signed samples, first one row per current input; later replaced by the rows the
        /// measuring sides select, so it lines up with _currents, _currentsKoefs and _iNames.
        /// </summary>
        private short[][] _baseCurrents;
        
        /// <summary>
        /// Минимально значенеи тока
        /// </summary>
        public double _minI;
        
        /// <summary>
        /// Максимальное значенеи тока
        /// </summary>
        public double _maxI;

        /// <summary>
        /// Токи
        /// </summary>
        public Double[][] _currents;

        private double[][] _voltages;
        private short[][] _baseVoltages;

        /// <summary>
        /// Минимальное значение напряжения
        /// </summary>
        private double _minU;
        
        /// <summary>
        /// Максимальное значение напряжения
        /// </summary>
        private double _maxU;
        /// <summary>
        /// In the main constructor this is Len minus After from the journal; Load instead stores a
        /// difference in milliseconds.
        /// </summary>
        private int _alarm;
        private OscJournalStruct _oscJournalStruct;

        /// <summary>
        /// One array per channel bit, each holding 0 or 1 per sample.
        /// </summary>
        public UInt16[][] _channels;
        public UInt16[][] _discrets;
        /// <summary>
        /// Number of samples per signal.
        /// </summary>
        public int _count;
        /// <summary>
        /// Channel and base pairs that Save writes as K lines in the hdr file and Load reads back.
        /// </summary>
        private ChannelWithBaseStruct[] _channelsWithBase;
        private string _hdrString;
        /// <summary>
        /// Scale factor for each entry of _currents, in the same order; Save writes it into the cfg
        /// channel line and Load multiplies raw values by it.
        /// </summary>
        private double[] _currentsKoefs;
        private double[] _voltageKoefs;
        private Mr7 _device;

        #endregion [Private fields]

        #region [Ctor's]

        /// <summary>
        /// Класс подготовки данных к сохранению
        /// </summary>
        /// <param name="device">Устройство</param>
        /// <param name="pageValue">Значения страниц, предсталвленные в ushort</param>
        /// <param name="oscJournalStruct">Журнал осцилеляфа</param>
        public CountingList(Mr7 device, ushort[] pageValue, OscJournalStruct oscJournalStruct, MeasureTransStruct measure)
        {
            this._device = device;
            this._channelsWithBase = this._device.AllChannels.Value.Rows;
            this._oscJournalStruct = oscJournalStruct;
            // For example, Len 1000 and After 200 give 800, which Save passes to
            // GetFormattedDateTimeAlarm for the trigger time line.
            this._alarm = this._oscJournalStruct.Len - this._oscJournalStruct.After;
            // Must run before the allocation below, because it sets _countingSize and the signal
            // counts that every later step uses.
            this.GetCountingSettings(this._device.OscOptions.Value);
            this._countingArray = new ushort[this._countingSize][];
            // Integer division: 6 words with _countingSize 3 give 2 samples.
            this._count = pageValue.Length/this._countingSize;
            for (int i = 0; i < this._countingSize; i++)
            {
                this._countingArray[i] = new ushort[this._count]; // Инициализация первого уровня 
            }
            int j = 0;
            int k = 0;
            // Words are frame-interleaved: with _countingSize 3, the words a0,b0,c0,a1,b1,c1
            // become the rows [a0,a1], [b0,b1], [c0,c1]; k walks the word inside a frame and j
            // walks the sample.
            foreach (ushort b in pageValue)
            {
                this._countingArray[k][j] = b;
                k++;
                if (k == this._countingSize)
                {
                    j++;
                    k = 0;
                }
            }
            // Currents and voltages read rows 0 to _currentsCount + _voltagesCount - 1, and
            // discretes and channels read the rows after them; the channel pass therefore needs
            // the increment and flag that the discrete pass returns.
            this.SetCountingCurrents(measure);
            this.SetCountingVoltage(measure);
            int discretsIncrement;
            bool flag;
            this._discrets = this.SetDiscrets(this._discretsCount, out discretsIncrement, out flag);
            this._channels = this.SetChannels(this._channelsCount, discretsIncrement, flag);
            
            // Save writes this as the first hdr line, and Load reads it back from there.
            this._hdrString = "МР801 v" + this._device.DeviceVersion + " " + this._device.DevicePlant + " " + oscJournalStruct.GetDate + " " + oscJournalStruct.GetTime + " ступень - " + oscJournalStruct.Stage;
        }

        /// <summary>
        /// Copies the sizes from the oscilloscope settings and creates empty name lists sized for
        /// the current and voltage counts, which SetCountingCurrents and SetCountingVoltage then
        /// fill.
        /// </summary>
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
        /// Expands the discrete words that follow the analog rows into discrCount bit traces. A
        /// trailing partial word adds only its first 8 traces; b is then true and increment is left
        /// on that word, so SetChannels can use its other half.
        /// </summary>
        private UInt16[][] SetDiscrets(int discrCount, out int increment, out bool b)
        {
            List<UInt16[]> discrets = new List<UInt16[]>();
            increment = 0;
            b = false;
            // Rounds up: discrCount 24 gives 24 / 16 = 1 with remainder 8, so discrCounter becomes
            // 2, the result has 16 + 8 = 24 traces, and increment ends at 1.
            int discrCounter = discrCount/16;
            if ((discrCount%16) != 0)
            {
                b = true;
                discrCounter++;
            }
            for (int i = 0; i < discrCounter; i++)
            {
                if ((b) && (i == discrCounter - 1))
                {
                    UInt16[][] temp = this.DiscretArrayInit(this._countingArray[(this._currentsCount + this._voltagesCount + increment)]);
                    discrets.AddRange(temp.Take<UInt16[]>(8));
                }
                else
                {
                    // The post-increment moves to the next word only for full words; the
                    // partial-word branch above leaves increment pointing at the shared word.
                    discrets.AddRange(this.DiscretArrayInit(this._countingArray[(this._currentsCount + this._voltagesCount + increment++)]));
                }
            }
            return discrets.ToArray();
        }
        /// <summary>
        /// Builds channel bit traces from the words starting at the increment returned by
        /// SetDiscrets. When b is true, the first word is the shared partial word and only its
        /// traces 8 to 15 are used; when the remaining count is not a multiple of 16, the last word
        /// gives only its first 8 traces.
        /// </summary>
        private UInt16[][] SetChannels(int channelsCount, int increment, bool b)
        {
            List<UInt16[]> discrets = new List<UInt16[]>();
            int chanCounter = channelsCount/16;
            bool flag;
            // Example with b true and channelsCount 40: 40 / 16 = 2, the shared word adds 1, and
            // (40 - 8) % 16 = 0 adds nothing, so 8 + 16 + 16 = 40 traces.
            if (b)
            {
                flag = ((channelsCount - 8)%16) != 0;
                chanCounter++;
            }
            else
            {
                flag = (channelsCount%16) != 0;
            }
            // Example with b false and channelsCount 72: 72 / 16 = 4 and 72 % 16 = 8 adds one more
            // word, so 4 full words plus 8 traces give 72.
            if (flag)
            {
                chanCounter++;
            }
            for (int i = 0; i < chanCounter; i++)
            {
                if ((b) && (i == 0))
                {
                    UInt16[][] temp = this.DiscretArrayInit(this._countingArray[(this._currentsCount + this._voltagesCount + increment++)]);
                    discrets.AddRange(temp.Skip<UInt16[]>(8));
                }
                else if ((flag) && (i == (chanCounter - 1)))
                {
                    UInt16[][] temp = this.DiscretArrayInit(this._countingArray[(this._currentsCount + this._voltagesCount + increment)]);
                    discrets.AddRange(temp.Take<UInt16[]>(8));
                }
                else
                {
                    discrets.AddRange(this.DiscretArrayInit(this._countingArray[(this._currentsCount + this._voltagesCount + increment++)]));
                }
            }
            return discrets.ToArray();
        }

        /// <summary>
        /// Selects current rows by each side's 1-based input numbers, where 0 means the input is
        /// unused, then scales and names them. _currents, _baseCurrents, _currentsKoefs and _iNames
        /// share one order: side by side, and within a side Ia, Ib, Ic, In. The same input may be
        /// selected more than once.
        /// </summary>
        private void SetCountingCurrents(MeasureTransStruct measure)
        {
            this._baseCurrents = new short[this._currentsCount][];
            List<short[]> countingList = new List<short[]>();
            List<double> currentsKoefs = new List<double>();
            this._maxI = double.MinValue;
            this._minI = double.MaxValue;
            for (int i = 0; i < this._currentsCount; i++)
            {
                // The unchecked cast reinterprets each word as signed: 65535 becomes -1 and 32768
                // becomes -32768.
                this._baseCurrents[i] = this._countingArray[i].Select<ushort, short>((a => unchecked((short)a))).ToArray();
            }
            for (int index = 0; index < measure.Sides.Length; index++)
            {
                SideStruct side = measure.Sides[index];
                if (side.InpIa != 0)
                {
                    countingList.Add(this._baseCurrents[side.InpIa - 1]);
                    // Phase inputs scale with Ittl and the In input scales with Ittx. For Ittl
                    // 1000, the factor is 1000 * 40 * 2 * 1.41421 / 65536 ≈ 1.726 per count, so a
                    // raw -1 gives about -1.726.
                    currentsKoefs.Add(((side.Ittl * 40) * 2 * Math.Sqrt(2))/65536);
                    string str = String.Format("Ia S{0}(I{1})", index + 1, side.InpIa);
                    this._iNames.Add(str);
                }
                if (side.InpIb != 0)
                {
                    countingList.Add(this._baseCurrents[side.InpIb - 1]);
                    currentsKoefs.Add(((side.Ittl * 40) * 2 * Math.Sqrt(2))/65536);
                    string str = String.Format("Ib S{0}(I{1})", index + 1, side.InpIb);
                    this._iNames.Add(str);
                }
                if (side.InpIc != 0)
                {
                    countingList.Add(this._baseCurrents[side.InpIc - 1]);
                    currentsKoefs.Add(((side.Ittl * 40) * 2 * Math.Sqrt(2))/65536);
                    string str = String.Format("Ic S{0}(I{1})", index + 1, side.InpIc);
                    this._iNames.Add(str);
                }
                if (side.InpIn != 0)
                {
                    countingList.Add(this._baseCurrents[side.InpIn - 1]);
                    currentsKoefs.Add(((side.Ittx * 40) * 2 * Math.Sqrt(2))/65536);
                    string str = String.Format("In S{0}(I{1})", index + 1, side.InpIn);
                    this._iNames.Add(str);
                }
            }

            // Min and max run over every sample of every selected current; if no input is selected
            // they stay at double.MinValue and double.MaxValue.
            this._currents = new Double[countingList.Count][];
            for (int i = 0; i < countingList.Count; i++)
            {
                this._currents[i] = countingList[i].Select<short, Double>(a => (currentsKoefs[i] * a)).ToArray();
                this._maxI = Math.Max(this._maxI, this._currents[i].Max());
                this._minI = Math.Min(this._minI, this._currents[i].Min());
            }
            // Replaces the per-input rows with the selected rows, so Save writes raw samples in
            // the same order as the names and factors.
            this._baseCurrents = countingList.ToArray();
            this._currentsKoefs = currentsKoefs.ToArray();
        }

        /// <summary>
        /// Works like the current pass, but on the voltage rows, which start at row _currentsCount.
        /// Each Uabc entry except the last gives up to three traces, named Ua, Ub, Uc when
        /// KanalUType equals StringsConfig.KanalUtype[0] and Uab, Ubc, Uca otherwise. The last
        /// entry gives at most one trace, from InpUa, named Un.
        /// </summary>
        private void SetCountingVoltage(MeasureTransStruct measure)
        {
            this._baseVoltages = new short[this._voltagesCount][];
            List<short[]> countingList = new List<short[]>();
            List<double> voltageKoefs = new List<double>();
            this._maxU = double.MinValue;
            this._minU = double.MaxValue;
            for (int i = 0; i < this._voltagesCount; i++)
            {
                this._baseVoltages[i] = this._countingArray[i + this._currentsCount].Select<ushort, short>((a => unchecked((short) a))).ToArray();
            }
            for (int index = 0; index < measure.Uabc.Length; index++)
            {
                KanalTransUStruct side = measure.Uabc[index];
                if (index != measure.Uabc.Length - 1)
                {
                    if (side.InpUa != 0)
                    {
                        countingList.Add(this._baseVoltages[side.InpUa - 1]);
                        // For KthValue 100, the factor is 100 * 2 * 1.41421 / 256 ≈ 1.105 per
                        // count.
                        voltageKoefs.Add(((side.KthValue)*2*Math.Sqrt(2))/256);
                        string str = (side.KanalUType == StringsConfig.KanalUtype[0]) ? String.Format("Ua Uabc{0}(U{1})", index + 1, side.InpUa) : String.Format("Uab Uabc{0}(U{1})", index + 1, side.InpUa);
                        this._uNames.Add(str);
                    }
                }
                else
                {
                    if (side.InpUa != 0)
                    {
                        countingList.Add(this._baseVoltages[side.InpUa - 1]);
                        voltageKoefs.Add(((side.KthValue)*2*Math.Sqrt(2))/256);
                        string str = String.Format("Un(U{0})", side.InpUa);
                        this._uNames.Add(str);
                    }
                    // Leaving the loop here means InpUb and InpUc of the last Uabc entry are never
                    // read.
                    break;
                }
                if (side.InpUb != 0)
                {
                    countingList.Add(this._baseVoltages[side.InpUb - 1]);
                    voltageKoefs.Add(((side.KthValue)*2*Math.Sqrt(2))/256);
                    string str = (side.KanalUType == StringsConfig.KanalUtype[0]) ? String.Format("Ub Uabc{0}(U{1})", index + 1, side.InpUb) : String.Format("Ubc Uabc{0}(U{1})", index + 1, side.InpUb);
                    this._uNames.Add(str);
                }
                if (side.InpUc != 0)
                {
                    countingList.Add(this._baseVoltages[side.InpUc - 1]);
                    voltageKoefs.Add(((side.KthValue)*2*Math.Sqrt(2))/256);
                    string str = (side.KanalUType == StringsConfig.KanalUtype[0]) ? String.Format("Uc Uabc{0}(U{1})", index + 1, side.InpUc) : String.Format("Uca Uabc{0}(U{1})", index + 1, side.InpUc);
                    this._uNames.Add(str);
                }
            }

            this._voltages = new Double[countingList.Count][];
            for (int i = 0; i < countingList.Count; i++)
            {
                this._voltages[i] = countingList[i].Select<short, Double>(a => (voltageKoefs[i] * a)).ToArray();
                this._maxU = Math.Max(this._maxU, this._voltages[i].Max());
                this._minU = Math.Min(this._minU, this._voltages[i].Min());
            }
            // Keeps the raw rows in the same order as _voltages, _voltageKoefs and _uNames for
            // Save.
            this._baseVoltages = countingList.ToArray();
            this._voltageKoefs = voltageKoefs.ToArray();
        }
        #endregion [Ctor's]

        /// <summary>
        /// Ctor для загрузки осциллограммы из файла
        /// </summary>
        /// <param name="count">Количество</param>
        public CountingList(int count)
        {
            // The count fields still hold their defaults in a new instance; Load assigns its own
            // arrays, built from the files, in place of all of these.
            this._discrets = new ushort[this._discretsCount][];
            this._channels = new ushort[this._channelsCount][];
            this._currents = new double[this._currentsCount][];
            this._baseCurrents = new short[this._currentsCount][];
            this._voltages = new double[this._voltagesCount][];
            this._baseVoltages = new short[this._voltagesCount][];
            this._count = count;
        }

        /// <summary>
        /// Splits each word into 16 parallel 0/1 traces: retArray[j][i] is bit j of sample i as
        /// reported by Common.GetBit, and every trace has the length of the source row.
        /// </summary>
        private UInt16[][] DiscretArrayInit(UInt16[] sourseArray)
        {
            UInt16[][] retArray = new UInt16[16][];
            for (int i = 0; i < 16; i++)
            {
                retArray[i] = new UInt16[sourseArray.Length];
            }
            for (int i = 0; i < sourseArray.Length; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    retArray[j][i] = Common.GetBit(sourseArray[i], j) ? (UInt16) 1 : (UInt16) 0;
                }
            }
            return retArray;
        }
        
        /// <summary>
        /// Сохраняет осциллограмму
        /// </summary>
        public void Save(string filePath)
        {
            // Writes three files beside filePath with the extensions hdr, cfg and dat; Load finds
            // values by line and column position, so the order of lines and fields here must match
            // it.
            var hdrPath = Path.ChangeExtension(filePath, "hdr");
            using (StreamWriter hdrWr = new StreamWriter(hdrPath))
            {
                hdrWr.WriteLine(this._hdrString);
                for (int i = 0; i < this._channelsWithBase.Length; i++)
                {
                    // One K line per entry of _channelsWithBase, for example K1 = 5, 2; Load
                    // splits these at '=' and ','.
                    hdrWr.WriteLine("K{0} = {1}, {2}", i+ 1, this._channelsWithBase[i].Channel, this._channelsWithBase[i].Base);
                }
                // For 12 currents and 4 voltages this writes T12N4; Load reads it as the
                // second-to-last line because exactly one more line follows it.
                hdrWr.WriteLine(String.Format("T{0}N{1}",this._currents.Length, this._voltages.Length));
                hdrWr.WriteLine(1251);
            }
            var cfgPath = Path.ChangeExtension(filePath, "cfg");
            // The cfg file is written with code page 1251, while the hdr and dat writers use the
            // StreamWriter default encoding.
            using (StreamWriter cfgWr = new StreamWriter(cfgPath, false, Encoding.GetEncoding(1251)))
            {
                cfgWr.WriteLine("MP801,1,1991");
                // Gives the total signal count, then the analog and digital counts: 12 currents, 4
                // voltages, 24 discretes and 40 channels give 80,16A,64D.
                cfgWr.WriteLine(String.Format("{0},{1}A,{2}D", this._currents.Length + this._voltages.Length + this._discretsCount + this._channelsCount, this._currents.Length+this._voltages.Length, this._discretsCount + this._channelsCount));
                int ind = 1;
                for (int i = 0; i < this._currents.Length; i++)
                {
                    // A fixed '.' separator keeps the factor free of commas in any culture; Load
                    // splits the line on ',' and reads field 5, which is this factor.
                    NumberFormatInfo nfi = new NumberFormatInfo {NumberDecimalSeparator = "."};
                    cfgWr.WriteLine("{0},{1},,,A,{2},0,0,-32768,32767,1,1,P", ind, _iNames[i], this._currentsKoefs[i].ToString(nfi));
                    ind++;
                }
                for (int i = 0; i < this._voltages.Length; i++)
                {
                    NumberFormatInfo nfi = new NumberFormatInfo { NumberDecimalSeparator = "." };
                    cfgWr.WriteLine("{0},{1},,,V,{2},0,0,-32768,32767,1,1,P", ind, _uNames[i], this._voltageKoefs[i].ToString(nfi));
                    ind++;
                }
                for (int i = 0; i < this._discrets.Length; i++)
                {
                    cfgWr.WriteLine("{0},D{1},0", ind, i + 1);
                    ind++;
                }
                for (int i = 0; i < this._channels.Length; i++)
                {
                    // Any exception while getting the name, for example when _channels has more
                    // entries than _channelsWithBase, writes the name Error so the numbering still
                    // advances.
                    try
                    {
                        cfgWr.WriteLine("{0},K{1} ({2}),0", ind, i + 1, this._channelsWithBase[i].ChannelStr);
                        ind++;
                    }
                    catch (Exception)
                    {
                        cfgWr.WriteLine("{0},K{1} ({2}),0", ind, i + 1, "Error");
                        ind++;
                    }
                }
                // One WriteLine with embedded line breaks produces three cfg lines; Load finds the
                // third one, 1000,Len, by counting lines and strips the 1000, prefix to get the
                // sample count.
                cfgWr.WriteLine("50\r\n1\r\n1000,{0}", this._oscJournalStruct.Len);
                // The start and trigger timestamps follow; Load takes the text after the first
                // comma of each and subtracts one from the other.
                cfgWr.WriteLine(this._oscJournalStruct.GetFormattedDateTime);
                cfgWr.WriteLine(this._oscJournalStruct.GetFormattedDateTimeAlarm(this._alarm));
                cfgWr.WriteLine("ASCII");
            }
            var datPath = Path.ChangeExtension(filePath, "dat");
            using (StreamWriter datWr = new StreamWriter(datPath))
            {
                for (int i = 0; i < _count; i++)
                {
                    // Each row starts with the sample number and the sample number times 1000,
                    // both padded to six digits, so sample 3 gives 000003,003000. The raw,
                    // unscaled signed values follow in cfg channel order.
                    datWr.Write("{0:D6},{1:D6}", i, i * 1000);
                    foreach (var baseCurrent in this._baseCurrents)
                    {
                        datWr.Write(",{0}", baseCurrent[i]);
                    }
                    foreach (var baseVoltage in this._baseVoltages)
                    {
                        datWr.Write(",{0}", baseVoltage[i]);
                    }
                    foreach (var discret in this._discrets)
                    {
                        datWr.Write(",{0}", discret[i]);
                    }
                    foreach (var channel in this._channels)
                    {
                        datWr.Write(",{0}", channel[i]);
                    }
                    datWr.WriteLine();
                }
            }
        }

        /// <summary>
        /// Осциллограмма загружена
        /// </summary>
        public bool IsLoad { get; private set; }

        /// <summary>
        /// Возвращает путь до загруженного файла
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Загружает файлы для просмотра из формата COMTRADE
        /// </summary>
        /// <param name="filePath">Название файла</param>
        /// <returns>Загруженный класс подсчета</returns>
        public CountingList Load(string filePath, Mr7 device)
        {
            // Reads the three files written by Save and returns a new CountingList with scaled
            // traces. This instance only supplies the device and the discrete and channel counts,
            // and it sets those counts from the device when both are 0.
            this._device = device;
            var hdrPath = Path.ChangeExtension(filePath, "hdr");
            var hdrReaded = File.ReadAllLines(hdrPath);
            var hdrString = hdrReaded[0];
            // Splitting T12N4 on T and N with empty entries removed gives 12 and 4.
            var temp1 = hdrReaded[hdrReaded.Length - 2].Split(new[] { 'T', 'N' }, StringSplitOptions.RemoveEmptyEntries);
            int currentsCount = int.Parse(temp1[0]);
            int voltagesCount = int.Parse(temp1[1]);

            var cfgPath = Path.ChangeExtension(filePath, "cfg");
            var cfgReaded = File.ReadAllLines(cfgPath);
            var koefs = new double[currentsCount + voltagesCount];
            for (int ch = 2; ch < 2 + currentsCount + voltagesCount; ch++)
            {
                string a0 = cfgReaded[ch].Split(new[] {','})[5];
                NumberFormatInfo nfi = new NumberFormatInfo { NumberDecimalSeparator = "." };
                koefs[ch - 2] = Double.Parse(a0, nfi);
            }
            // The channel count comes from the DevicePlant string; a plant not listed here leaves
            // it at 0, so no K lines or channel columns are read. The discrete count is
            // DiskretsCount minus 2.
            if (this._discretsCount == 0 && this._channelsCount == 0)
            {
                switch (this._device.DevicePlant)
                {
                    case "T12N6D58R51":
                        this._channelsCount = 40;
                        break;
                    case "T12N5D58R51":
                    case "T9N8D58R51":
                        this._channelsCount = 72;
                        break;
                    case "T6N3D42R35":
                    case "T12N4D26R19":
                        this._channelsCount = 72;
                        break;
                }
                this._discretsCount = this._device.Info.DiskretsCount - 2;
            }
            var channelsWithBase = new ChannelWithBaseStruct[this._channelsCount];
            for (int ch= 0; ch < this._channelsCount; ch++)
            {
                // A line "K1 = 5, 2" split on '=' gives "K1 " and " 5, 2". Element 1 is then
                // split on ',' to get the channel number and the base.
                var chTemp = hdrReaded[1+ch].Split(new char[] {'='}, StringSplitOptions.RemoveEmptyEntries)[1].Split(new char[]{','}, StringSplitOptions.RemoveEmptyEntries);
                // Base is 0 when the K line has no value after the comma.
                channelsWithBase[ch] = new ChannelWithBaseStruct() {Channel = Convert.ToUInt16(chTemp[0]), Base = chTemp.Length > 1 ? Convert.ToByte(chTemp[1]) : (byte)0};
            }
            // Skips the two header lines, the analog and digital channel lines, and the two
            // single-value lines that come before the 1000,Len line.
            var countStrIndex = 2 + currentsCount + voltagesCount + this._discretsCount + this._channelsCount + 2;
            var count = int.Parse(cfgReaded[countStrIndex].Replace("1000,", string.Empty));
            var alarm = 0;
            // alarm becomes the difference between the trigger and start timestamps in
            // milliseconds; if either line is missing or cannot be parsed, it stays 0.
            try
            {
                string a1 = cfgReaded[countStrIndex + 1].Split(new char[] {','})[1];
                string a2 = cfgReaded[countStrIndex + 2].Split(new char[] {','})[1];
                alarm = (int) (DateTime.Parse(a2) - DateTime.Parse(a1)).TotalMilliseconds;
            }
            catch (Exception)
            {
                
            }

            // The new instance gets the sample count and alarm here; its arrays are assigned after
            // the dat file is parsed.
            var temp = new CountingList(count) {_alarm = alarm};

            var datPath = Path.ChangeExtension(filePath, "dat");
            var datReaded = File.ReadAllLines(datPath);

            var currents = new double [currentsCount][];
            var voltages = new double [voltagesCount][];
            var discrets = new UInt16[this._discretsCount][];
            var channels = new UInt16[this._channelsCount][];
            for (int i = 0; i < currents.Length; i++)
            {
                currents[i] = new double[count];
            }
            for (int i = 0; i < voltages.Length; i++)
            {
                voltages[i] = new double[count];
            }
            for (int i = 0; i < discrets.Length; i++)
            {
                discrets[i] = new UInt16[count];
            }
            for (int i = 0; i < channels.Length; i++)
            {
                channels[i] = new UInt16[count];
            }
            // Columns 0 and 1 hold the sample number and time, so values start at column 2 in cfg
            // order: currents, voltages, discretes, channels. Analog values are multiplied by
            // their factor, so a raw -1 with factor 1.726 gives -1.726; digital values are kept as
            // 0 or 1.
            for (int i = 0; i < datReaded.Length; i++)
            {
                var a = datReaded[i].Split(new char[]{','});
                for (int j = 0; j < currentsCount; j++)
                {
                    currents[j][i] = Convert.ToDouble(a[j + 2], System.Globalization.CultureInfo.InvariantCulture) * koefs[j];
                }
                for (int j = 0; j < voltagesCount; j++)
                {
                    voltages[j][i] = Convert.ToDouble(a[j + 2 + currentsCount], System.Globalization.CultureInfo.InvariantCulture) * koefs[j + currentsCount];
                }
                for (int j = 0; j < this._discretsCount; j++)
                {
                    discrets[j][i] = Convert.ToUInt16(a[j + 2 + currentsCount + voltagesCount]);
                }
                for (int j = 0; j < this._channelsCount; j++)
                {
                    channels[j][i] = Convert.ToUInt16(a[j + 2 + currentsCount + voltagesCount + this._discretsCount]);
                }
            }
            // The extremes are recomputed from the scaled values, as in the main constructor, so
            // viewers get the same range either way.
            temp._maxI = Double.MinValue;
            temp._minI = Double.MaxValue;
            for (int i = 0; i < currentsCount; i++)
            {
                temp._maxI = Math.Max(temp._maxI, currents[i].Max());
                temp._minI = Math.Min(temp._minI, currents[i].Min());
            }
            temp._maxU = Double.MinValue;
            temp._minU = Double.MaxValue;
            for (int i = 0; i < voltagesCount; i++)
            {
                temp._maxU = Math.Max(temp._maxU, voltages[i].Max());
                temp._minU = Math.Min(temp._minU, voltages[i].Min());
            }
            // Only the scaled traces, channel pairs, header and load state are set on the returned
            // instance.
            temp._currents = currents;
            temp._channels = channels;
            temp._discrets = discrets;
            temp._voltages = voltages;
            temp._channelsWithBase = channelsWithBase;
            temp._hdrString = hdrString;
            temp.IsLoad = true;
            temp.FilePath = filePath;
            return temp;
        }
    }
}
