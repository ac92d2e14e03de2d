/*
 * Turns a raw oscillogram page read from the relay into one sample series per recorded quantity,
 * and saves or loads it as a COMTRADE-style trio of .hdr, .cfg and .dat files. The device
 * constructor first splits the flat page into one row per word position of a sample. It then
 * scales the current rows (virtual differential and braking rows first, then real currents) and
 * the voltage rows by transformer-based coefficients. It unpacks the remaining words bit by bit
 * into discrete and channel series, and discretes and channels may share one word split at bit 8.
 * Order matters, because SetCountingVoltage replaces the count fields that later offsets, Save and
 * the file layout read. Save writes raw integers plus coefficients, and Load parses the same three
 * files back into a new instance holding scaled values, bounds and the alarm offset.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SYREDOR.MR901NEW;
using SYREDOR.MR901NEW.Configuration.Structures.Connections;
using SYREDOR.MR901NEW.Configuration.Structures.Ls;
using SYREDOR.MR901NEW.Configuration.Structures.Oscope;
using SYREDOR.MR901NEW.Osc.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MR901NEW.Osc.HelpClasses
{
    /// <summary>
    /// Holds one oscillogram: raw rows, scaled currents and voltages, 0/1 series for discretes and
    /// channels, and the header text. The device constructor fills everything, including the
    /// coefficients and raw arrays Save needs. Load fills only the scaled arrays, bit series,
    /// bounds, channel table and header.
    /// </summary>
    public class CountingList
    {
        //константы
        private const ushort CURRENTS_MAX = 24;

        //размеры
        private int _countingSize       ; //размер осциллограммы
        private int _discretsCount      ; //количество дискрет
        private int _channelsCount      ; //количество каналов
        private int _currentsCount      ; //количество токов
        private int _voltagesCount      ; //количество напряжений
        private int _currentsVirtCount  ; //количество виртуальных токов

        //переменные
        private List<string> _iNames; //имена токов

        private string[] _uNames; //имена напряжений

        /// <summary>
        /// Indexed [word position within a sample][sample number]; rows run virtual currents, real
        /// currents, voltages, then packed discrete and channel words.
        /// </summary>
        private readonly ushort[][] _countingArray; //массив полной осциллограммы
        private          short[][]  _baseCurrents ; //массив базовых токов
        /// <summary>
        /// Unsigned copies of the first _currentsVirtCount rows, written to .dat unchanged, whereas
        /// _baseCurrents reinterprets its rows as signed.
        /// </summary>
        private          ushort[][] _baseCurrentsDiff; //массив базовых уставок и торм. ступени ДЗТ
        
        /// <summary>
        /// Bounds over every scaled current row, virtual ones included; Load recomputes them for
        /// the instance it returns.
        /// </summary>
        public double _minI; //минимальное значение токов, вычисленных из осциллограммы
        public double _maxI; //максимальное значение токов, вычисленных из осциллограммы
        
        public double _minIDiff; //минимальное значение токов дифф и тормоза ДЗТ, вычисленных из осциллограммы
        public double _maxIDiff; //максимальное значение токов дифф и тормоза ДЗТ, вычисленных из осциллограммы

        public double[][] _currents;         //токи, вычисленные из осциллограммы
        private double[][] _voltages          ; //напряжения, вычисленные из осциллограммы

        private short[][] _baseVoltages       ; //массив базовых напряжений
        private double    _minU               ; //минимальное значение напряжений, вычисленных из осциллограммы
        private double    _maxU               ; //максимальное значение напряжений, вычисленных из осциллограммы
        /// <summary>
        /// Journal Len minus After; Save passes it to GetFormattedDateTimeAlarm for the
        /// trigger-time line, and Load recomputes it as the millisecond gap between the start and
        /// trigger times.
        /// </summary>
        private int        _alarm; //срабатывания токовых защит МодБаса

        private OscJournalStruct _oscJournalStruct; //запись журнала осциллографа

        //свойства
        public ushort[][] _channels; //дискретные каналы
        public ushort[][] _discrets; //дискреты
        public int        _count   ; //количество точек осциллограммы
        /// <summary>
        /// Channel table from the device configuration; Save writes each entry as a "K{n} =
        /// channel, base" line of .hdr, which Load parses back.
        /// </summary>
        private ChannelWithBase[] _channelsWithBase; //каналы с базой

        private string _hdrString; //Строка HDR файла
        /// <summary>
        /// Filled in row order, virtual coefficients first and then one per real current, so index
        /// i matches _currents[i].
        /// </summary>
        private List<double> _currentsKoefs; //коэffициенты токов
        private List<double> _voltageKoefs; //коэффициенты напряжений
        private MR901New _device;
        /// <summary>
        /// Three flags in fixed order SH1, SH2, PO; Save writes two analog lines for each set flag
        /// and picks the coefficient by the flag's position, not by how many set flags precede it.
        /// </summary>
        private List<bool> _diffAndTormCurrent;

        /// <summary>
        /// Builds the oscillogram from a page in which samples lie back to back, each _countingSize
        /// words long. Steps run in a fixed order: sizes, de-interleaving, currents, voltages,
        /// discretes, channels. Each later step reads rows at offsets computed from counts set
        /// earlier.
        /// </summary>
        public CountingList(MR901New device, ushort[] pageValue, OscJournalStruct oscJournalStruct, ConnectionsAndTransformer cnt, OscopeConfigStruct oscConfig)
        {
            _device = device;
            OscopeAllChannelsStruct.SetDeviceChannelsType(Strings.DevicePlant);
            _diffAndTormCurrent = new List<bool> { oscConfig.SH1, oscConfig.SH2, oscConfig.PO };

            // Versions above 3 keep their channel table in AllChannelsVer303; either table
            // supplies the rows Save writes to .hdr.
            if (_device.Info.VersionDouble > 3)
            {
                _channelsWithBase = _device.AllChannelsVer303.Value.Rows;
            }
            else
            {
                _channelsWithBase = _device.AllChannels.Value.Rows;
            }

            _oscJournalStruct = oscJournalStruct;
            _alarm            = _oscJournalStruct.Len - _oscJournalStruct.After;

            // Must run before the array is built, since _countingSize sets both the row count and,
            // through integer division, the number of samples.
            GetCountingSettings(this._device.OscOptions.Value);

            this._countingArray = new ushort[this._countingSize][];

            // For example, 1200 words with _countingSize 12 give 100 samples.
            this._count = pageValue.Length / this._countingSize;

            //заполнение массива осциллограммы

            for (int i = 0; i < this._countingSize; i++)
            {
                this._countingArray[i] = new ushort[this._count];
            }
            int index1 = 0;
            int index2 = 0;
            // Word k of every sample goes to row k: with _countingSize 3, [a0,b0,c0,a1,b1,c1]
            // becomes rows [a0,a1], [b0,b1], [c0,c1].
            foreach (var value in pageValue)
            {
                this._countingArray[index2][index1] = value;
                index2++;
                if (index2 == this._countingSize)
                {
                    index1++;
                    index2 = 0;
                }
            }

            //Токи
            SetCountingCurrents(cnt);

            //Напряжения
            if (this._voltagesCount != 0)
            {
                // Skipped when no voltages are recorded, which also keeps _currentsCount and
                // _voltagesCount as read from the settings, because SetCountingVoltage replaces
                // them with device info values.
                SetCountingVoltage(cnt.TN);
            }

            bool hasNp;
            int increment; //коэффициент увеличения счётчика для прибавления к дискретному массиву
            // increment returns how many whole words the discretes used. hasNp tells whether they
            // stopped halfway through a word whose upper 8 bits start the channels.
            this._discrets = this.SetDiscrets(this._discretsCount, out increment, out hasNp);
            // SetDiscrets yields 16 series per word read, so only the first _discretsCount are
            // kept.
            this._discrets = this._discrets.Take(this._discretsCount).ToArray();
            this._channels = this.SetChannels(this._channelsCount,increment,hasNp);
            //заполнение заголовка

            this._hdrString = "МР901 v" + this._device.DeviceVersion + " " + this._device.DevicePlant + " " + oscJournalStruct.GetDate +
                              " " +
                              oscJournalStruct.GetTime + " ступень - " + oscJournalStruct.Stage;
        }

        /// <summary>
        /// Copies the six sizes from the device's oscilloscope settings; every row offset in this
        /// class derives from them.
        /// </summary>
        private void GetCountingSettings(OscSettintsStruct settings)
        {
            this._countingSize      = settings.SizeCounting;
            this._currentsCount     = settings.CurrentsCount;
            this._voltagesCount     = settings.VoltagesCount;
            this._discretsCount     = settings.DiscretsCount;
            this._channelsCount     = settings.ChannelsCount;
            this._currentsVirtCount = settings.CurrentsVirtCount;
        }

        //Устанавливает значения дискрет
        private ushort[][] SetDiscrets(int discrCount, out int increment, out bool b) // увеcичевающая счётчика переменная
        {
            var collection = new List<ushort[]>();
            increment = 0;
            b = false;
            int count = discrCount / 16;
            //берём от дискрет по 16
            if ((count % 16 != 0)&&(this._discretsCount != 32)&&(this._discretsCount!=64)) //Проверка на НП
            {
                b = true;
                count++;
            }

            for (int i = 0; i < count; i++)
            {
                if (b && i == count - 1)
                {
                    // The shared word is read without advancing increment, so SetChannels starts
                    // from that same word and takes its upper half.
                    var tmp = this.DiscretArrayInit(this._countingArray[this._currentsCount + this._currentsVirtCount + this._voltagesCount + increment]);
                    collection.AddRange(tmp.Take(8));
                }
                else
                {
                    // Post-increment reads the word at the current offset, then moves increment
                    // past it.
                    collection.AddRange(this.DiscretArrayInit(this._countingArray[this._currentsCount + this._currentsVirtCount + this._voltagesCount+ increment++]));
                }
            }
            return collection.ToArray();
        }

        /// <summary>
        /// Unpacks channel words that follow the discrete words. When b is set, the first word is
        /// the shared one and only its series 8–15 are used, and a trailing half word gives only
        /// series 0–7. Example with b and 24 channels: count 1, plus 1 for the shared word, and (24
        /// − 8) % 16 is 0, so there is no tail and 8 + 16 = 24 series result. Without b, 40
        /// channels give count 2 plus a tail word: 16 + 16 + 8.
        /// </summary>
        private ushort[][] SetChannels(int channelsCount, int increment, bool b)
        {
            var collection = new List<ushort[]>();
            int count = channelsCount / 16;
            bool hasTail;
            //берём значения каналов

            if (b)
            {
                //НП и < 64 каналов. Увеличиваем счётчик
                hasTail = (channelsCount - 8) % 16 != 0;
                count++;
            }
            else
            {
                hasTail = channelsCount % 16 != 0;
            }
            if (hasTail)
            {
                count++;
            }
            //Если после вычитания остаётся обычный "хвост"

            for (int i = 0; i < count; i++)
            {
                // Skip(8) keeps series 8–15 of the shared word, and increment then advances past
                // it.
                if (b && i == 0)
                {
                    var tmp =
                        this.DiscretArrayInit(
                            this._countingArray[this._currentsCount + this._currentsVirtCount + this._voltagesCount + increment++]);
                    collection.AddRange(tmp.Skip(8));
                    continue;
                }
                // The tail word is read at increment without advancing, and only its series 0–7
                // are kept.
                if (hasTail && i == count - 1)
                {
                    var tmp =this.DiscretArrayInit(this._countingArray[this._currentsCount + this._currentsVirtCount + this._voltagesCount + increment]);
                    collection.AddRange(tmp.Take(8));
                    continue;
                }
                collection.AddRange(this.DiscretArrayInit(this._countingArray[this._currentsCount + this._currentsVirtCount + this._voltagesCount + increment++]));
            }
            return collection.ToArray();
        }
        

        //ф-я установки теоретических токов

        private void SetCountingCurrents(ConnectionsAndTransformer cnt)
        {
            // Skipping the first AllItt entry makes ittTt[k] the rating for real current k.
            List<ushort> ittTt = cnt.Connections.AllItt.Skip(1).ToList();
           int ittJoin = cnt.Connections.IttJoin;

            //получение номинал токов на основе замеров трансформаторов токов

            this._currentsKoefs = new List<double>();
            // Each coefficient is √2 · rating · 40 / 32767; with rating 1000 that is about 1.7264
            // per raw count.
            this._currents           = new double[this._currentsCount + this._currentsVirtCount][];
            this._baseCurrentsDiff   = new ushort[this._currentsVirtCount][];
            this._baseCurrents       = new short[this._currentsCount][];
            this._maxI               = Double.MinValue;
            this._minI               = Double.MaxValue;

            // whileTrue handles the virtual rows once, inside the first outer pass; the inner loop
            // advances i by _currentsVirtCount so that pass continues with the first real current.
            // With 3 virtual rows and 4 currents, the first pass fills rows 0–2 and then 3, and
            // later passes fill rows 4–6.
            bool whileTrue = this._currentsVirtCount != 0;
            for (int i = 0; i < this._currentsCount + this._currentsVirtCount; i++)
            {
                if (whileTrue)
                {
                    for (int j = 0; j < this._currentsVirtCount; j++)
                    {
                        // Virtual rows stay unsigned and all use ittJoin. Real rows below are cast
                        // to short, so a raw 65535 becomes −1.
                        this._baseCurrentsDiff[j] = new List<ushort>(this._countingArray[j]).ToArray();
                        this._currentsKoefs.Add(Math.Sqrt(2) * ittJoin * 40 / 32767);
                        this._currents    [j]     = this._baseCurrentsDiff[j].Select(a => this._currentsKoefs[j] * a).ToArray();
                        this._maxI               = Math.Max(this._maxI, this._currents[j].Max());
                        this._minI               = Math.Min(this._minI, this._currents[j].Min());

                        i++;
                    }
                    whileTrue                    = false;
                }
                // i − _currentsVirtCount maps the row index to the real-current index used by
                // _baseCurrents and ittTt.
                this._baseCurrents[i - this._currentsVirtCount] = new List<ushort>(this._countingArray[i]).Select(a => (short)a).ToArray();
                this._currentsKoefs.Add(Math.Sqrt(2) * ittTt[i - this._currentsVirtCount] * 40 / 32767);
                this._currents    [i]     = this._baseCurrents[i - this._currentsVirtCount].Select(a => this._currentsKoefs[i] * a).ToArray();
                this._maxI               = Math.Max(this._maxI, this._currents[i].Max());
                this._minI               = Math.Min(this._minI, this._currents[i].Min());
            }
        }

        //ф-я установки измеренных напряжений

        private void SetCountingVoltage(ParametersNTStruct measure)
        {
            //получение напр. на основе замеров трансформатора напряжений

            this._voltages          = new double[this._voltagesCount][];
            // Voltage rows follow all current rows. The coefficient is 2 · K · √2 / 256, where K
            // is KthxValue for the last voltage and KthlValue for the rest; with K = 100 that is
            // about 1.1049 per count.
            this._baseVoltages      = new short[this._voltagesCount][];
            this._voltageKoefs = new List<double>();
            this._maxU              = Double.MinValue;
            this._minU              = Double.MaxValue;
            for (int i = 0; i < this._voltagesCount; i++)
            {
                this._baseVoltages[i] = this._countingArray[i + this._currentsCount + this._currentsVirtCount].Select(
                    a => (short)a).ToArray();
                var koef = i == this._voltagesCount - 1 ? measure.KthxValue : measure.KthlValue;
                this._voltageKoefs.Add((koef * 2)*Math.Sqrt(2) / (256));
                this._voltages [i]    = this._baseVoltages[i].
                                            Select(a => this._voltageKoefs[i] * a).ToArray();
                this._maxU            = Math.Max(this._maxU, this._voltages[i].Max());
                this._minU            = Math.Min(this._minU, this._voltages[i].Min());
            }

            // From here on both counts come from device info rather than the oscilloscope
            // settings, and SetDiscrets, SetChannels and Save compute offsets and loop bounds from
            // these values.
            this._currentsCount = _device.Info.CurrentsCount;
            this._voltagesCount = _device.Info.VoltagesCount;

            // Names exist only for 4 or 5 voltages; any other count gives an empty array, while
            // Save indexes this array once per _voltagesCount.
            this._uNames = _device.Info.VoltagesCount == 5
                ? new[] { "Ua", "Ub", "Uc", "Un", "Un1" } : _device.Info.VoltagesCount == 4 ? new[] { "Ua", "Ub", "Uc", "Un" } : Array.Empty<string>();
        }

        //конструктор для прочтения файла осциллограммы
        public CountingList(int count)
        {
            // Load creates its result with this constructor; in a new instance every count field
            // is still 0, so these arrays stay empty until Load assigns its own.
            this._discrets         = new ushort[this._discretsCount][];
            this._channels         = new ushort[this._channelsCount][];
            this._currents         = new double[this._currentsCount][];
            this._baseCurrents     = new short[this._currentsCount][];
            this._voltages         = new double[this._voltagesCount][];
            this._baseVoltages     = new short[this._voltagesCount][];
            this._count            = count;
        }

        //массив дискрет  
        private ushort[][] DiscretArrayInit(ushort[] sourseArray) 
        {
            // Builds 16 series as long as the source row; row j gets 1 at sample i when
            // Common.GetBit(word, j) is true, else 0.
            var result = new ushort[16][];
            for (int i = 0; i < 16; i++)
            {
                result[i] = new ushort[sourseArray.Length];
            }

            for (int i = 0; i < sourseArray.Length; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    result[j][i] = (ushort)(Common.GetBit(sourseArray[i], j) ? 1 : 0);
                }
            }
            return result;
        }



        /// <summary>
        /// Сохранение осциллограммы
        /// </summary>
        public void Save(string filePath)
        {
            // Writes three files beside filePath with its extension replaced: .hdr with the header
            // and channel table, .cfg with channel definitions and scaling, and .dat with one line
            // of raw integers per sample. Only an instance built from a device page has the
            // coefficients and raw arrays used here.
            string hdrPath = Path.ChangeExtension(filePath, "hdr");

            using (var sw = new StreamWriter(hdrPath))
            {
                sw.WriteLine(this._hdrString);
                for (int i = 0; i < _channelsWithBase.Length; i++)
                {
                    // Each line reads like "K1 = 5, 2"; Load splits on '=' and ',' to recover
                    // channel and base.
                    sw.WriteLine(@"K{0} = {1}, {2}", i + 1, this._channelsWithBase[i].Channel, this._channelsWithBase[i].Base);
                }
                // Counts every current row, virtual ones included. Load reads this as the
                // second-to-last line, so the 1251 line must stay last.
                sw.WriteLine(string.Format("T{0}N{1}", this._currents.Length, this._voltagesCount));
                sw.WriteLine(1251);
            }

            var nfi = new NumberFormatInfo { NumberDecimalSeparator = "." };
            string cfgPath = Path.ChangeExtension(filePath, "cfg");

            // The .cfg file uses code page 1251 so Cyrillic labels such as IдСШ1 keep their
            // characters.
            using (var sr = new StreamWriter(cfgPath, false, Encoding.GetEncoding(1251)))
            {
                sr.WriteLine("MP901,1");
                // The count line lists all channels, then the analog count with suffix A, where
                // each set flag adds a differential and a braking current, then the digital count
                // with suffix D. Example: 6 currents, 4 voltages, SH1 and PO set, 64 discretes and
                // 32 channels give 110,14A,96D.
                sr.WriteLine($"{this._currentsCount + this._discretsCount + this._channelsCount + this._voltagesCount + _diffAndTormCurrent.Count(x => x) * 2}," + $"{this._currentsCount + this._voltagesCount + _diffAndTormCurrent.Count(x => x) * 2}A,{this._discretsCount + this._channelsCount}D");

                int index = 1;
                // Each set flag adds an Iд and an Iт line sharing the coefficient at the flag's
                // position. The chain covers all seven non-empty combinations, and each branch
                // leaves index one past its last line.
                if (_diffAndTormCurrent[0] && _diffAndTormCurrent[1] && _diffAndTormCurrent[2])
                {
                    // Analog line fields: number, name, two empty fields, unit, multiplier, offset
                    // 0, skew 0, raw range −32768..32767, ratio 1:1 and P.
                    sr.WriteLine($"{index},IдСШ1,,,A,{this._currentsKoefs[0].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтСШ1,,,A,{this._currentsKoefs[0].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IдСШ2,,,A,{this._currentsKoefs[1].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтСШ2,,,A,{this._currentsKoefs[1].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IдПО,,,A,{this._currentsKoefs[2].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтПО,,,A,{this._currentsKoefs[2].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    ++index;
                }
                else if (_diffAndTormCurrent[0] && _diffAndTormCurrent[1])
                {
                    sr.WriteLine($"{index},IдСШ1,,,A,{this._currentsKoefs[0].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтСШ1,,,A,{this._currentsKoefs[0].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IдСШ2,,,A,{this._currentsKoefs[1].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтСШ2,,,A,{this._currentsKoefs[1].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    ++index;
                }
                else if (_diffAndTormCurrent[0] && _diffAndTormCurrent[2])
                {
                    sr.WriteLine($"{index},IдСШ1,,,A,{this._currentsKoefs[0].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтСШ1,,,A,{this._currentsKoefs[0].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IдПО,,,A,{this._currentsKoefs[2].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтПО,,,A,{this._currentsKoefs[2].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    ++index;
                }
                else if (_diffAndTormCurrent[1] && _diffAndTormCurrent[2])
                {
                    sr.WriteLine($"{index},IдСШ2,,,A,{this._currentsKoefs[1].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтСШ2,,,A,{this._currentsKoefs[1].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IдПО,,,A,{this._currentsKoefs[2].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтПО,,,A,{this._currentsKoefs[2].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    ++index;
                }
                else if (_diffAndTormCurrent[0])
                {
                    sr.WriteLine($"{index},IдСШ1,,,A,{this._currentsKoefs[0].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтСШ1,,,A,{this._currentsKoefs[0].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    ++index;
                }
                else if (_diffAndTormCurrent[1])
                {
                    sr.WriteLine($"{index},IдСШ2,,,A,{this._currentsKoefs[1].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтСШ2,,,A,{this._currentsKoefs[1].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    ++index;
                }
                else if (_diffAndTormCurrent[2])
                {
                    sr.WriteLine($"{index},IдПО,,,A,{this._currentsKoefs[2].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    sr.WriteLine($"{++index},IтПО,,,A,{this._currentsKoefs[2].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    ++index;
                }
                if (this._currentsVirtCount != 0)
                {
                    // Real currents follow the virtual ones in _currentsKoefs, so i starts at
                    // _currentsVirtCount while labels restart at I1.
                    for (int i = this._currentsVirtCount; i < this._currentsCount + this._currentsVirtCount; i++)
                    {
                        sr.WriteLine($"{index},I{i - this._currentsVirtCount + 1},,,A,{this._currentsKoefs[i].ToString(nfi)},0,0,-32768,32767,1,1,P");
                        index++;

                    }
                }
                else
                {
                    for (int i = 0; i < this._currentsCount; i++)
                    {
                        sr.WriteLine($"{index},I{i + 1},,,A,{this._currentsKoefs[i].ToString(nfi)},0,0,-32768,32767,1,1,P");
                        index++;
                    }
                }
                for (int i = 0; i < this._voltagesCount; i++)
                {
                    sr.WriteLine($"{index},{this._uNames[i]},,,V,{this._voltageKoefs[i].ToString(nfi)},0,0,-32768,32767,1,1,P");
                    index++;
                }
                for (int i = 0; i < this._discrets.Length; i++)
                {
                    // A signature equal to the default "Д{n}" adds nothing, so such discretes get
                    // a bare D{n} label; others get the signature in parentheses.
                    string sign = string.Format("Д{0}", i + 1) == Strings.SignaturesForOsc[i] ? null : Strings.SignaturesForOsc[i];
                    if (string.IsNullOrEmpty(sign))
                    {
                        sr.WriteLine($"{index},D{i + 1},0");
                    }
                    else
                    {
                        sr.WriteLine($"{index},D{i + 1} ({sign}),0");
                    }
                    index++;
                }
                for (int i = 0; i < this._channels.Length; i++)
                {
                    try
                    {
                        // Channel signatures follow the discrete ones in the same list. A default
                        // "K{n}" is replaced by the channel's ChannelStr, and "НЕТ" gives a bare
                        // label.
                        string sign = string.Format("K{0}", i + 1) == Strings.SignaturesForOsc?[i + this._discretsCount] ? _channelsWithBase[i].ChannelStr : Strings.SignaturesForOsc?[i + this._discretsCount];
                        if (sign == "НЕТ")
                        {
                            sr.WriteLine($"{index},K{i + 1},0");
                        }
                        else
                        {
                            sr.WriteLine($"{index},K{i + 1} ({sign}),0");
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while building the label, such as an index past the
                        // signature list or channel table, still writes the line with Error, so
                        // numbering stays continuous.
                        sr.WriteLine($"{index},K{i + 1} ({"Error"}),0");
                    }
                    index++;
                }
                // Then come the 50 line, one sampling rate, 1000 samples per second up to sample
                // Len, start time, trigger time and the ASCII file type; Load finds the rate line
                // by counting lines up to here.
                sr.WriteLine("50");
                sr.WriteLine("1");
                sr.WriteLine($"1000,{this._oscJournalStruct.Len}");
                sr.WriteLine(this._oscJournalStruct.GetFormattedDateTime);
                sr.WriteLine(this._oscJournalStruct.GetFormattedDateTimeAlarm(this._alarm));

                sr.WriteLine("ASCII");

            }

            string datPath = Path.ChangeExtension(filePath, "dat");


            using (var sr = new StreamWriter(datPath))
            {
                for (int i = 0; i < this._count; i++)
                {
                    // Sample number and time stamp in microseconds at 1000 samples per second,
                    // both padded to at least six digits: sample 5 gives "000005,005000".
                    sr.Write($"{i:D6},{i * 1000:D6}"); //счётчик
                    // Raw integers in the order the .cfg lists analog and then digital channels; a
                    // reader multiplies analog values by the .cfg coefficient.
                    foreach (ushort[] ushorts in _baseCurrentsDiff)//токи
                    {
                        sr.Write($",{ushorts[i]}");
                    }
                    foreach (short[] shorts in this._baseCurrents)//токи
                    {
                        sr.Write($",{shorts[i]}");
                    }
                    for (int j = 0; j < this._voltagesCount; j++)//напряжения
                    {
                        sr.Write($",{this._baseVoltages[j][i]}");
                    }
                    foreach (var discrets in this._discrets)//дискреты
                    {
                        sr.Write($",{discrets[i]}");
                    }
                    foreach (var channel in this._channels)//каналы
                    { 
                        sr.Write($",{channel[i]}");
                    }
                    sr.WriteLine();
                }
            }
        }

        //загрузка осциллограммы
        public bool IsLoad { get; private set; }
        public string FilePath { get; private set; }

        /// <summary>
        /// Reads the files written by Save and returns a new instance with scaled values; the
        /// instance it is called on only keeps the device and counts set here. Discrete and channel
        /// counts come from the current device configuration, not from the files, so they must
        /// match what was saved.
        /// </summary>
        public CountingList Load(string filePath, MR901New device)
        {
            this._device = device;

            #region читаем строки из файла

            string hdrPath     = Path.ChangeExtension(filePath, "hdr");
            string[] hdrStrings = File.ReadAllLines(hdrPath);
            string hdrString   = hdrStrings[0];

            OscopeAllChannelsStruct.SetDeviceChannelsType(device.Info.Plant);
            // количество каналов осциллографа
            _channelsCount = _device.Info.VersionDouble > 3 ? _device.AllChannelsVer303.Value.Rows.Length : _device.AllChannels.Value.Rows.Length;
            _discretsCount = InputLogicStruct.DiscrestCount;

            ChannelWithBase[] channelsWithBase = new ChannelWithBase[this._channelsCount];

            for (int i = 0; i < _channelsCount; i++)
            {
                // From "K1 = 5, 2", takes the text after '=' and splits it on ','; a missing base
                // gives 0.
                string[] s = hdrStrings[1 + i].Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                channelsWithBase[i] = new ChannelWithBase
                {
                    Channel = Convert.ToUInt16(s[0]),
                    Base    = s.Length > 1 ? Convert.ToByte(s[1]) : (byte)0
                };
            }

            // A line such as "T6N4" splits on T and N into 6 currents and 4 voltages.
            string[] switches = hdrStrings[hdrStrings.Length - 2].Split(new[] { 'T', 'N' }, StringSplitOptions.RemoveEmptyEntries);
            int currentsCount = int.Parse(switches[0]);
            int voltagesCount = int.Parse(switches[1]);

            string cfgPath      = Path.ChangeExtension(filePath, "cfg");
            string[] cfgStrings  = File.ReadAllLines(cfgPath);
            double[] factors     = new double[currentsCount + voltagesCount];

            for (int i = 2; i < 2 + currentsCount + voltagesCount; i++)
            {
                string factor = cfgStrings[i].Split(',')[5];
                var nfi = new NumberFormatInfo { NumberDecimalSeparator = "." };
                factors[i - 2] = double.Parse(factor, nfi);
            }

            // Index of the "1000,Len" line: 2 header lines, the analog lines, the discrete and
            // channel lines, then the 50 line and the rate-count line. With 10 analog, 64 discrete
            // and 32 channel lines this is 2 + 10 + 96 + 2 = 110.
            int deltaTime = 2 + currentsCount + voltagesCount + _discretsCount + _channelsCount + 2;
            int count    = int.Parse(cfgStrings[deltaTime].Replace("1000,", string.Empty));
            int _alarmfile = 0;
            // Takes the field after the comma on the start and trigger lines; the alarm offset is
            // their gap in milliseconds, and any parse failure leaves it 0.
            try
            {
                string dateTime = cfgStrings[deltaTime + 1].Split(',')[1];
                string alarm = cfgStrings[deltaTime + 2].Split(',')[1];
                var timeFault = DateTime.Parse(alarm);
                var timeStart = DateTime.Parse(dateTime);
                _alarmfile = (int)(timeFault - timeStart).TotalMilliseconds;

            }
            catch (Exception)
            { }

            CountingList result = new CountingList(count) {_alarm = _alarmfile};
            

            string datPath = Path.ChangeExtension(filePath, "dat");
            string[] datStrings = File.ReadAllLines(datPath);
            double[][] currents = new double[currentsCount][];
            double[][] voltages = new double[voltagesCount][];
            ushort[][] discrets = new ushort[_discretsCount][];
            ushort[][] channels = new ushort[_channelsCount][];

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
                discrets[i] = new ushort[count];
            }
            for (int i = 0; i < channels.Length; i++)
            {
                channels[i] = new ushort[count];
            }

            #endregion

            #region задаём значения токов и напряжений из dat файла

            // Columns 0 and 1 hold the sample number and time stamp, so values start at column 2
            // in .dat order. Currents and voltages are multiplied by their factors, while
            // discretes and channels stay 0/1.
            try
            {
                for (int i = 0; i < datStrings.Length; i++)
                {
                    string[] s = datStrings[i].Split(',');

                    for (int j = 0; j < currentsCount; j++)
                    {
                        currents[j][i] = Convert.ToDouble(s[j + 2], CultureInfo.InvariantCulture) * factors[j];
                    }
                    for (int j = 0; j < voltagesCount; j++)
                    {
                        voltages[j][i] = Convert.ToDouble(s[j + 2 + currentsCount], CultureInfo.InvariantCulture) * factors[j + currentsCount];
                    }
                    for (int j = 0; j < _discretsCount; j++)
                    {
                        discrets[j][i] = Convert.ToUInt16(s[j + 2 + currentsCount + voltagesCount]);
                    }
                    for (int j = 0; j < this._channelsCount; j++)
                    {
                        channels[j][i] = Convert.ToUInt16(s[j + 2 + currentsCount + voltagesCount + _discretsCount]);
                    }
                }
            }
            catch (IndexOutOfRangeException)
            {
                // A row with too few fields, or more rows than count, aborts the pass. It is then
                // repeated in full without the last line, and a second failure is not caught here.
                datStrings = datStrings.Take(datStrings.Length - 1).ToArray();
                for (int i = 0; i < datStrings.Length; i++)
                {
                    string[] s = datStrings[i].Split(',');

                    for (int j = 0; j < currentsCount; j++)
                    {
                        currents[j][i] = Convert.ToDouble(s[j + 2], CultureInfo.InvariantCulture) * factors[j];
                    }
                    for (int j = 0; j < voltagesCount; j++)
                    {
                        voltages[j][i] = Convert.ToDouble(s[j + 2 + currentsCount], CultureInfo.InvariantCulture) * factors[j + currentsCount];
                    }
                    for (int j = 0; j < _discretsCount; j++)
                    {
                        discrets[j][i] = Convert.ToUInt16(s[j + 2 + currentsCount + voltagesCount]);
                    }
                    for (int j = 0; j < this._channelsCount; j++)
                    {
                        channels[j][i] = Convert.ToUInt16(s[j + 2 + currentsCount + voltagesCount + _discretsCount]);
                    }
                }
            }
           

            // Bounds are recomputed over the scaled values of every current row read from the
            // file.
            result._maxI = double.MinValue;
            result._minI = double.MaxValue;
            for (int i = 0; i < currentsCount; i++)
            {
                result._maxI = Math.Max(result._maxI, currents[i].Max());
                result._minI = Math.Min(result._minI, currents[i].Min());
            }

            result._maxU = double.MinValue;
            result._minU = double.MaxValue;
            for (int i = 0; i < voltagesCount; i++)
            {
                result._maxU = Math.Max(result._maxU, voltages[i].Max());
                result._minU = Math.Min(result._minU, voltages[i].Min());
            }
      

            #endregion

            // Coefficients, raw arrays and size fields other than those set by the constructor are
            // not filled on the result.
            result._currents         = currents;
            result._channels         = channels;
            result._discrets         = discrets;
            result._voltages         = voltages;
            result._channelsWithBase = channelsWithBase;

            result._hdrString        = hdrString;

            // IsLoad marks an instance that came from files, and FilePath keeps the path it was
            // read from.
            result.IsLoad   = true;
            result.FilePath = filePath;
            return result;
        }
    }

}
