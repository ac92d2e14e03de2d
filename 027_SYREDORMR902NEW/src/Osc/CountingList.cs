/*
 * Turns one oscillogram record read from the device into scaled current and voltage traces and
 * unpacked discrete and channel traces, then writes or reads them as a .hdr/.cfg/.dat file set
 * laid out like COMTRADE. The device constructor reads the sample layout from the device's
 * oscilloscope options and splits the interleaved page words into one row per word position. It
 * then slices those rows in a fixed order: virtual differential/restraint currents, physical
 * currents, voltages, packed discrete words and packed channel words. Currents and voltages are
 * kept both raw and multiplied by per-row coefficients, and Save writes those coefficients into
 * the .cfg. Load parses the three files into a new instance and multiplies the raw .dat values by
 * the coefficients it reads back. Row offsets depend on the count fields, so GetCountingSettings
 * and InitParametrs must run before the current and voltage setup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Unicon.Common.Connection;
using SYREDOR.MR902NEW.Configuration;
using SYREDOR.MR902NEW.Configuration.Structures.Connections;
using SYREDOR.MR902NEW.Configuration.Structures.Oscope;
using SYREDOR.MR902NEW.Configuration.Structures.Osc;
using SYREDOR.MR902NEW.Configuration.Structures.ConfigTn;
using SYREDOR.MR902NEW.Osc.Structures;


namespace SYREDOR.MR902NEW.Osc
{
    public class CountingList
    {
        #region [Private fields]

        /// <summary>
        /// Number of 16-bit words in one sample. It sizes the rows of _countingArray and divides
        /// the page length into the sample count.
        /// </summary>
        private int _countingSize;
        /// <summary>
        /// Capacity of the current-name list for the plants that have 24 physical currents.
        /// </summary>
        private const int CURRENTS_MAX = 24;
        /// <summary>
        /// Number of discrete inputs. SetDiscrets uses it to decide how many packed words to unpack
        /// and whether the last word is only half used.
        /// </summary>
        private int _discretsCount;
        /// <summary>
        /// Number of logic channels. They follow the discretes in the packed words, and Save and
        /// Load write and read one column for each.
        /// </summary>
        private int _channelsCount;
        private int _currentsCount;
        private int _voltagesCount;
        private double[][] _voltages;
        private short[][] _baseVoltages;
        private readonly OscJournalStruct _oscJournalStruct;
        private readonly OscopeConfigStruct _oscConfig;
        private readonly ConfigTnStruct _configTnStruct;

        
        /// <summary>
        /// One row per word position within a sample, each row holding that word across all
        /// samples. Rows are consumed in order: virtual currents, physical currents, voltages, then
        /// packed bit words.
        /// </summary>
        private readonly ushort[][] _countingArray;
        /// <summary>
        /// One row per discrete input, each element 0 or 1 for a sample.
        /// </summary>
        private ushort[][] _discrets;
        /// <summary>
        /// Number of samples. The device constructor sets it to the page length divided by
        /// _countingSize, and Load passes the count taken from the .cfg.
        /// </summary>
        private int _count;
        /// <summary>
        /// Samples before the trigger, written to the .cfg as the trigger time. Load instead fills
        /// it with the millisecond gap between the start and trigger timestamps.
        /// </summary>
        private int _alarm;
        private double _minI;
        private double _maxI;
        private int[] _factors;
        private double[][] _currents;
        /// <summary>
        /// Multipliers in row order: first one per virtual current, then one per physical current.
        /// Save writes them as the channel multipliers in the .cfg.
        /// </summary>
        private List<double> _currentsKoefs;
        /// <summary>
        /// One multiplier per voltage row, in the same order as _baseVoltages.
        /// </summary>
        private List<double> _voltageKoefs;
        private double _minU;
        private double _maxU;
        /// <summary>
        /// Raw physical current samples, with each device word read as signed 16-bit.
        /// </summary>
        private short[][] _baseCurrents;
        /// <summary>
        /// кол-во дифф. и торм. токов
        /// </summary>
        private int _currentsVirtCount;
        /// <summary>
        /// токи
        /// </summary>
        private ushort[][] _baseCurrentsDiff;
        private string _stage;
        private string _dateTime;
        /// <summary>
        /// напряжения
        /// </summary>
        private string[] _uNames;
        /// <summary>
        /// Заголовок
        /// </summary>
        private string _hdrString;
        /// <summary>
        /// Channel and base pairs written as the "Kn = channel, base" lines of the .hdr. Save also
        /// uses ChannelStr from them as the fallback channel name.
        /// </summary>
        private ChannelWithBase[] _channelsWithBase;
        /// <summary>
        /// Есл лиа  мернеия есть дифф/торм токи
        /// </summary>
        private List<bool> _diffAndTormCurrent;
        /// <summary>
        /// Source of the plant string, the version and the channel tables. Load must set it before
        /// it picks default counts.
        /// </summary>
        private Mr902New _device;
        /// <summary>
        /// One row per logic channel, each element 0 or 1.
        /// </summary>
        private ushort[][] _channels;

        #endregion [Private fields]

        #region [Properties]

        /// <summary>
        /// True only on the instance that Load returns.
        /// </summary>
        public bool IsLoad { get; private set; }

        /// <summary>
        /// Path given to Load. Only a loaded instance has it set.
        /// </summary>
        public string FilePath { get; private set; }

        #endregion [Properties]

        /// <summary>
        /// Used by Load to create the result instance. It records the sample count, and Load then
        /// replaces every data array it needs.
        /// </summary>
        public CountingList(int count)
        {
            this._discrets = new ushort[_discretsCount][];
            this._channels = new ushort[_channelsCount][];
            this._currents = new double[_currentsCount][];
            this._baseCurrents = new short[_currentsCount][];
            this._voltages = new double[this._voltagesCount][];
            this._baseVoltages = new short[this._voltagesCount][];
            // Load reads this back as the number of rows to read from the .dat file.
            this._count = count;
        }

        /// <summary>
        /// Copies the sample layout counts from the device's oscilloscope settings. It must run
        /// before any array is sized or any row offset is computed.
        /// </summary>
        private void GetCountingSettings(OscSettingsStruct settings)
        {
            this._countingSize = settings.SizeCounting;
            this._currentsCount = settings.CurrentsCount;
            this._voltagesCount = settings.VoltagesCount;
            this._discretsCount = settings.DiscretsCount;
            this._channelsCount = settings.ChannelsCount;
            this._currentsVirtCount = settings.CurrentsVirtCount;
        }

        /// <summary>
        /// Fills the static _currentsNames with phase names for the plant string. Because the field
        /// is static, the list from the last call serves every instance. Save indexes it by
        /// physical current number, so a plant with more currents than names would run past the
        /// list.
        /// </summary>
        private void GetCurrentsName()
        {
            switch (this._device.Info.Plant)
            {
                case "T16N0D64R43":
                    // 16 names: five three-phase inputs plus the neutral current.
                    _currentsNames = new List<string>(16)
                    {
                    "Ia Пр.1","Ib Пр.1","Ic Пр.1",
                    "Ia Пр.2","Ib Пр.2","Ic Пр.2",
                    "Ia Пр.3","Ib Пр.3","Ic Пр.3",
                    "Ia Пр.4","Ib Пр.4","Ic Пр.4",
                    "Ia Пр.5","Ib Пр.5","Ic Пр.5",
                    "In"
                    };
                    break;
                case "T24N0D40R35":
                case "T24N0D24R51":
                case "T24N0D32R43":
                    // 24 names: eight three-phase inputs and no neutral.
                    _currentsNames = new List<string>(CURRENTS_MAX)
                    {
                    "Ia Пр.1","Ib Пр.1","Ic Пр.1",
                    "Ia Пр.2","Ib Пр.2","Ic Пр.2",
                    "Ia Пр.3","Ib Пр.3","Ic Пр.3",
                    "Ia Пр.4","Ib Пр.4","Ic Пр.4",
                    "Ia Пр.5","Ib Пр.5","Ic Пр.5",
                    "Ia Пр.6","Ib Пр.6","Ic Пр.6",
                    "Ia Пр.7","Ib Пр.7","Ic Пр.7",
                    "Ia Пр.8","Ib Пр.8", "Ic Пр.8",
                };
                    break;
                case "T12N4D64R43":
                    // 12 names: four three-phase inputs.
                    _currentsNames = new List<string>(12)
                    {
                    "Ia Пр.1","Ib Пр.1","Ic Пр.1",
                    "Ia Пр.2","Ib Пр.2","Ic Пр.2",
                    "Ia Пр.3","Ib Пр.3","Ic Пр.3",
                    "Ia Пр.4","Ib Пр.4", "Ic Пр.4",
                };
                    break;
                default:
                    // Unlisted plants get the same 16 names as the first case.
                    _currentsNames = new List<string>(16)
                    {
                    "Ia Пр.1","Ib Пр.1","Ic Пр.1",
                    "Ia Пр.2","Ib Пр.2","Ic Пр.2",
                    "Ia Пр.3","Ib Пр.3","Ic Пр.3",
                    "Ia Пр.4","Ib Пр.4","Ic Пр.4",
                    "Ia Пр.5","Ib Пр.5","Ic Пр.5",
                    "In"
                    };
                    break;
            }

        }
        /// <summary>
        /// Конструктор по данным с устройства
        /// </summary>
        public CountingList(Mr902New device, ushort[] pageValue, OscJournalStruct oscJournalStruct,
            AllConnectionStruct cnt, OscopeConfigStruct oscConfig, ConfigTnStruct _configTnStruct = null)
        {
            this._device = device;

            this._oscJournalStruct = oscJournalStruct;

            // Settings must be loaded first, because _countingSize sizes the array on the next
            // line.
            this.GetCountingSettings(_device.OscOptions.Value);

            this._countingArray = new ushort[_countingSize][];

            // Fills _countingArray and extracts discretes and channels while _voltagesCount still
            // holds the device value, so the bit-word offsets skip the voltage rows.
            this.InitParametrs(device, pageValue, oscJournalStruct, oscConfig, cnt);

            // Needs the rows that InitParametrs filled. It reads the virtual rows first and then
            // the physical rows.
            this.SetCountingCurrents(cnt);
            // Voltages are scaled only when the recording has voltage rows and a voltage
            // transformer setting was given. Otherwise the record is kept without its voltages.
            if (this._voltagesCount != 0 && _configTnStruct != null)
            {
                this.SetVoltagesCurrents(_configTnStruct);
            }
            else
            {
                // Zeroing the count after extraction means Save writes no voltage columns and puts
                // N0 in the .hdr. The discrete rows were already taken from the right offset.
                this._voltagesCount = 0;
            }
        }

        /// <summary>
        /// Splits the raw page into per-word rows, then unpacks discretes and channels and builds
        /// the header text. The caller must have sized _countingArray and loaded the counts before
        /// calling it.
        /// </summary>
        public void InitParametrs(Mr902New device, ushort[] pageValue, OscJournalStruct oscJournalStruct,
            OscopeConfigStruct oscConfig, AllConnectionStruct cnt = null)
        {
            this.GetCurrentsName();

            // Flags for the three virtual current groups, in the order SH1, SH2, PO. Save uses
            // them to choose which differential and restraint lines to write and to count the
            // extra analog channels, six per enabled group.
            _diffAndTormCurrent = new List<bool>(3)
            {
                oscConfig.SH1,
                oscConfig.SH2,
                oscConfig.PO,
            };

            // Versions above 3.0 take the channel table from AllChannelsVers303, and older
            // versions from AllChannels.
            if (device.Info.VersionDouble > 3.0)
            {
                this._channelsWithBase = this._device.AllChannelsVers303.Value.Rows;
            }
            else
            {
                this._channelsWithBase = this._device.AllChannels.Value.Rows;
            }
            // Samples recorded before the trigger. For example, Len 1000 and After 200 give 800.
            this._alarm = this._oscJournalStruct.Len - _oscJournalStruct.After;
            #region Разбиение осциллограмм на каналы
            // Integer division drops any trailing words that do not make a whole sample.
            this._count = pageValue.Length/_countingSize;
                     
            for (int i = 0; i < _countingSize; i++)
            {
                this._countingArray[i] = new ushort[_count];
            }

            // hh is the sample index and counter is the word position within the sample. For
            // example, with _countingSize 3 the page [a0,b0,c0,a1,b1,c1] gives row 0 = [a0,a1],
            // row 1 = [b0,b1] and row 2 = [c0,c1].
            int hh = 0;
            int counter = 0;

            foreach (ushort u in pageValue)
            {
                this._countingArray[counter][hh] = u;

                counter++;

                if (counter == _countingSize)
                {
                    hh++;

                    counter = 0;
                }
            }
            #endregion

            #region ДИскреты
            bool bb;
            
            // increment comes back as the number of whole packed words used by discretes. bb tells
            // whether the last discrete word was only half used, with its high 8 bits holding the
            // first channels.
            this._discrets = this.SetDiscrets(this._discretsCount, out int increment, out bb);
            #endregion

            #region каналы
            // Continues at the row where SetDiscrets stopped, using the same half-word flag.
            this._channels = this.SetChannels(this._channelsCount, increment, bb);
            #endregion
            // Text for the first .hdr line. Load later returns this line as the header.
            this._hdrString = "МР902 v" + this._device.DeviceVersion + " " + this._device.Info.Plant + " " + oscJournalStruct.GetDate
                + " " + oscJournalStruct.GetTime + " ступень - " + oscJournalStruct.Stage;
        }
        #region Установка токов
        /// <summary>
        /// Physical current scales come from AllItt with its first entry skipped, one entry for
        /// each three-phase group. The virtual currents all use IttJoin.
        /// </summary>
        private void SetCountingCurrents(AllConnectionStruct cnt)
        {
            List<ushort> factorsBase = cnt.AllItt.Skip(1).ToList();

            int maxValue = cnt.IttJoin;

            this.SetCountingCurrentsBase(factorsBase, maxValue);
        }

        /// <summary>
        /// Builds _currents with the virtual rows first, then the physical rows. Each multiplier is
        /// sqrt(2) × rating × 40 / 32767. For example, a rating of 1000 gives about 1.7264 per
        /// count. It also tracks the overall minimum and maximum current. _currentsKoefs must be
        /// filled in row order, because each row's scaled values read their multiplier by the same
        /// index.
        /// </summary>
        private void SetCountingCurrentsBase(List<ushort> factorsBase, int maxValue)
        {
            this._currentsKoefs = new List<double>();
            this._currents = new double[_currentsCount + this._currentsVirtCount][];
            
            this._baseCurrentsDiff = new ushort[this._currentsVirtCount][];
            this._baseCurrents = new short[_currentsCount][];

            this._maxI = Double.MinValue;
            this._minI = Double.MaxValue;

            // The virtual rows are all handled inside the first pass of the outer loop, and then
            // this flag turns off.
            bool b = this._currentsVirtCount != 0;

            int j = 0;
            for (int i = 0; i < _currentsCount + this._currentsVirtCount; i++)
            {
                // j picks the rating for the current row's three-phase group. With 18 virtual
                // rows, row 18 is processed with j = 0, j becomes 1 at row 21, and so on. Row 33
                // (the 16th physical current) uses factorsBase[5].
                if (i % 3 == 0 && i != 0)
                {
                    j++;
                }

                if (b)
                {
                    for (int k = 0; k < this._currentsVirtCount; k++)
                    {
                        // Virtual rows are copied as unsigned words and are not reinterpreted as
                        // signed. Save writes these same values to the .dat.
                        this._baseCurrentsDiff[k] = new ushort[this._countingArray[k].Length];
                        int mm = 0;
                        foreach (ushort u in this._countingArray[k])
                        {
                            this._baseCurrentsDiff[k][mm] = (u);
                            mm++;
                        }

                        // Every virtual row gets the same multiplier, based on IttJoin.
                        this._currentsKoefs.Add(Math.Sqrt(2.0) * (maxValue) * 40.0 / Int16.MaxValue);
                        
                        
                        // ToArray runs the query at once while k still holds this row's index. A
                        // deferred query would read a later k.
                        this._currents[k] = this._baseCurrentsDiff[k].Select(a => this._currentsKoefs[k] * a).ToArray();
                        this._maxI = Math.Max(_maxI, this._currents[k].Max());
                        this._minI = Math.Min(_minI, this._currents[k].Min());
                        // Advancing the outer index here leaves it at _currentsVirtCount when the
                        // inner loop ends, so the first physical row is handled in this same pass.
                        i++;
                    }

                    b = false;
                }
                // Physical rows are offset by the virtual count in _baseCurrents but not in
                // _countingArray. The cast reads words as signed, so 65535 becomes -1.
                _baseCurrents[i - this._currentsVirtCount] = _countingArray[i].Select(a => (short)a).ToArray();
                this._currentsKoefs.Add(Math.Sqrt(2.0) * factorsBase[j] * 40.0 / Int16.MaxValue);
                // _currentsKoefs[i] is the entry just added, because one multiplier was appended
                // per row in order. ToArray again fixes the value of i.
                this._currents[i] = _baseCurrents[i-this._currentsVirtCount].Select(a => this._currentsKoefs[i] * a).ToArray();
                this._maxI = Math.Max(_maxI, this._currents[i].Max());
                this._minI = Math.Min(_minI, this._currents[i].Min());
            }
        }
        #endregion

        //Установка напряжений
        private void SetVoltagesCurrents(ConfigTnStruct cnt)
        {
            // Voltage rows come right after all current rows in _countingArray. This method scales
            // each row and records the overall voltage minimum and maximum.
            this._voltages = new double[this._voltagesCount][];
            this._baseVoltages = new short[this._voltagesCount][];
            this._voltageKoefs = new List<double>();

            this._maxU = Double.MinValue;
            this._minU = Double.MaxValue;

            for (int i = 0; i < this._voltagesCount; i++)
            {
                this._baseVoltages[i] = this._countingArray[i+ _currentsCount+ _currentsVirtCount].Select(a => (short) a).ToArray();
                // The last voltage row uses the KtnnKoef ratio and all other rows use KtnfKoef.
                // The multiplier is ratio × 2 × sqrt(2) / 256, so a ratio of 1 gives about
                // 0.011049 per count.
                double kf = i == this._voltagesCount - 1 ? cnt.KtnnKoefDouble : cnt.KtnfKoefDouble;
                this._voltageKoefs.Add(kf * 2 * Math.Sqrt(2.0) / 256);
                this._voltages[i] = this._baseVoltages[i].Select(a => this._voltageKoefs[i] * a).ToArray();
                this._maxU = Math.Max(_maxU, this._voltages[i].Max());
                this._minU = Math.Min(_minU, this._voltages[i].Min());
            }
            // Both branches give the same four names, which Save indexes by voltage row.
            switch (_device.Info.Plant)
            {
                case "T12N4D64R43":
                    _uNames = new string[] { "Ua", "Ub", "Uc", "Un" };
                    break;
                default:
                    _uNames = new string[] { "Ua", "Ub", "Uc", "Un" };
                    break;
            }

        }

        /// <summary>
        /// Unpacks the discrete words that follow the voltage rows into one 0/1 row per bit. Worked
        /// cases: 40 discretes gives 2 full words plus 8 bits of a third (b true). 24 gives 1 word
        /// plus 8 bits. 64 gives 4 full words (b false). increment returns the number of words
        /// consumed whole, so the shared half word is not counted.
        /// </summary>
        private ushort[][] SetDiscrets(int discrCount, out int increment, out bool b)
        {
            List<ushort[]> discrets = new List<ushort[]>();
            increment = 0;
            b = false;
            int discrWrds = discrCount/16;

            // Counts of 32 and 64 are excluded from the half-word case. Any other count that
            // leaves a nonzero remainder here adds one more word, of which only the low 8 bits are
            // used.
            if (discrWrds % 16 != 0  && _discretsCount != 32 && _discretsCount != 64)
            {
                b = true;
                discrWrds++;
            }

            for (int discrWordCounter = 0; discrWordCounter < discrWrds; discrWordCounter++)
            {
                // In the shared last word only the first 8 bit rows are discretes. increment is
                // not advanced, so SetChannels reads the same word again.
                if (b && discrWordCounter == discrWrds - 1)
                {
                    var part2 = this.DiscretArrayInit(this._countingArray[_currentsCount + _currentsVirtCount + _voltagesCount +
                        increment]);
                    discrets.AddRange(part2.Take(8));
                    continue;
                }
                
                discrets.AddRange(this.DiscretArrayInit(this._countingArray[_currentsCount + _currentsVirtCount + _voltagesCount + increment++]));
            }

            // Copies the collected bit rows into an array in the same order.
            List<ushort[]> f = discrets;
            int disCounter = 0;
            ushort[][] disArray = new ushort[f.Count][];
            foreach (ushort[] ushorts in f)
            {
                disArray[disCounter] = ushorts;
                disCounter++;
            }
            return disArray;
        }

        /// <summary>
        /// Unpacks the channel bits that follow the discrete words. With a shared word (b true) it
        /// first takes the upper 8 bits of that word. For example, 88 channels after 40 discretes
        /// gives 8 bits, then 5 full words. After 64 discretes it gives 5 full words, then 8 bits
        /// of a sixth.
        /// </summary>
        private ushort[][] SetChannels(int channelsCount, int increment, bool b)
        {
            List<ushort[]> channelsArray = new List<ushort[]>();
            int chWrds = channelsCount/16;
            bool bitsOverflow;
            if (b)
            {
                // With 8 channels already in the shared word, the remainder is checked on the
                // other channels: (88 - 8) % 16 = 0, so no trailing half word is needed.
                bitsOverflow = (channelsCount-8) % 16 != 0;
                chWrds++;
            }
            else
            {
                bitsOverflow = channelsCount % 16 != 0;
            }
            
            if (bitsOverflow)
            {
                chWrds++;
            }

            for (int chWrdCounter = 0; chWrdCounter < chWrds; chWrdCounter++)
            {
                // Bit rows 8 to 15 of the shared word are the first channels. increment moves on
                // so the next word is read.
                if (b && chWrdCounter == 0)
                {
                    var part1 = this.DiscretArrayInit(this._countingArray[_currentsCount + _currentsVirtCount + _voltagesCount + increment++]);
                    channelsArray.AddRange(part1.Skip(8));
                    continue;
                }


                
                // A trailing half word adds only its low 8 bits, so the total matches
                // channelsCount.
                if (bitsOverflow && chWrdCounter == chWrds - 1)
                {
                    
                    var part2 = this.DiscretArrayInit(this._countingArray[_currentsCount + _currentsVirtCount + _voltagesCount + increment]);
                    channelsArray.AddRange(part2.Take(8));
                    continue;
                }

                channelsArray.AddRange(this.DiscretArrayInit(this._countingArray[this._currentsCount + _currentsVirtCount + this._voltagesCount + increment++]));
            }

            List<ushort[]> f = channelsArray;
            int chanCounter = 0;
            ushort[][] channelArray = new ushort[f.Count][];
            foreach (ushort[] ushorts in f)
            {
                channelArray[chanCounter] = ushorts;
                chanCounter++;
            }
            return channelArray;
        }

        /// <summary>
        /// Splits each packed word into 16 rows, where row j holds bit j of every sample as
        /// reported by Common.GetBit. The result is 16 rows of the input length, with values 0 or
        /// 1.
        /// </summary>
        private ushort[][] DiscretArrayInit(ushort[] sourseArray)
        {
            ushort[][] channelArray = new ushort[16][];

            for (int i = 0; i < 16; i++) 
            {
                channelArray[i] = new ushort[sourseArray.Length];
            }

            for (int i = 0; i < sourseArray.Length; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    channelArray[j][i] = (ushort)(Common.GetBit(sourseArray[i], j) ? 1 : 0);
                }
            }

            return channelArray;
        }

        /// <summary>
        /// Shared by all instances. GetCurrentsName overwrites it on each device construction.
        /// </summary>
        private static List<string> _currentsNames;

        /// <summary>
        /// Writes three files next to filePath with the same base name: .hdr with the header and
        /// channel table, .cfg with channel definitions and timing, and .dat with one raw sample
        /// per line. The column order in .dat must match the channel order in .cfg, because Load
        /// maps columns to .cfg multipliers by position.
        /// </summary>
        public void Save(string filePath)
        {
            // Only the extension changes, so "rec.xyz" becomes "rec.hdr", "rec.cfg" and "rec.dat".
            string hdrPath = Path.ChangeExtension(filePath, "hdr");

            using (StreamWriter hdrWriter = new StreamWriter(hdrPath))
            {
                hdrWriter.WriteLine(this._hdrString);
                // One "Kn = channel, base" line per channel. Load reads exactly _channelsCount of
                // these lines starting at the second line.
                for (int i = 0; i < this._channelsWithBase.Length; i++)
                {
                    hdrWriter.WriteLine(
                        "K{0} = {1}, {2}", i + 1, this._channelsWithBase[i].Channel, this._channelsWithBase[i].Base);
                }
                // Load finds this line as the second-to-last line and splits it on 'T' and 'N'.
                hdrWriter.WriteLine(string.Format("T{0}N{1}", this._currents.Length, this._voltagesCount));
                // Last .hdr line. Load skips it and reads the line before it.
                hdrWriter.WriteLine(1251);
            }
            
            // Forces a dot as the decimal separator so multipliers stay readable whatever the
            // current culture. Load parses them with the same format.
            NumberFormatInfo numberFormat = new NumberFormatInfo
            {
                NumberDecimalSeparator = "."
            };


            string cfgPath = Path.ChangeExtension(filePath, "cfg");
                
            // Code page 1251 is used so the Cyrillic channel names are written in a single-byte
            // encoding.
            using (StreamWriter cfgWriter = new StreamWriter(cfgPath, false, System.Text.Encoding.GetEncoding(1251)))
            {
                // First .cfg line. Load skips it and starts reading multipliers at the third line.
                cfgWriter.WriteLine("MR902,1");
                // Total channels, then analog and digital counts. Analog = physical currents + 6
                // per enabled virtual group + voltages. For example, 16 currents, two groups, 4
                // voltages, 64 discretes and 88 channels give "172,32A,152D".
                cfgWriter.WriteLine(string.Format("{0},", this._currentsCount  + _diffAndTormCurrent.Count(x => x == true) * 6 + this._voltagesCount + this._discretsCount + this._channelsCount)
                    + string.Format("{0}A,{1}D",this._currentsCount + _diffAndTormCurrent.Count(x => x == true) * 6 + this._voltagesCount, this._discretsCount + this._channelsCount));



                int kNumber = 1;
                // Each enabled group writes six differential/restraint lines. The multiplier slots
                // are fixed: SH1 uses 0–5, SH2 uses 6–11 and PO uses 12–17, whichever other groups
                // are on. The branches cover every combination of the three flags.
                if (_diffAndTormCurrent[0] && _diffAndTormCurrent[1] && _diffAndTormCurrent[2])
                {
                    cfgWriter.WriteLine("{0},IдСШ1a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[0].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[1].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ1b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[2].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[3].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ1c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[4].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[5].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[6].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[7].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[8].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[9].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[10].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[11].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОa,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[12].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОa,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[13].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОb,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[14].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОb,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[15].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОc,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[16].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОc,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[17].ToString(numberFormat));
                }
                else if (_diffAndTormCurrent[0] && _diffAndTormCurrent[1])
                {
                    cfgWriter.WriteLine("{0},IдСШ1a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[0].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[1].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ1b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[2].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[3].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ1c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[4].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[5].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[6].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[7].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[8].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[9].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[10].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[11].ToString(numberFormat));
                }
                else if (_diffAndTormCurrent[0] && _diffAndTormCurrent[2])
                {
                    cfgWriter.WriteLine("{0},IдСШ1a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[0].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[1].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ1b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[2].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[3].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ1c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[4].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[5].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОa,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[12].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОa,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[13].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОb,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[14].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОb,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[15].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОc,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[16].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОc,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[17].ToString(numberFormat));
                }
                else if (_diffAndTormCurrent[1] && _diffAndTormCurrent[2])
                {
                    cfgWriter.WriteLine("{0},IдСШ2a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[6].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[7].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[8].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[9].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[10].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[11].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОa,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[12].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОa,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[13].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОb,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[14].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОb,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[15].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОc,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[16].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОc,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[17].ToString(numberFormat));
                }
                else if (_diffAndTormCurrent[0])
                {
                    cfgWriter.WriteLine("{0},IдСШ1a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[0].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[1].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ1b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[2].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[3].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ1c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[4].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ1c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[5].ToString(numberFormat));
                }
                else if (_diffAndTormCurrent[1])
                {
                    cfgWriter.WriteLine("{0},IдСШ2a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[6].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2a,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[7].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[8].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2b,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[9].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдСШ2c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[10].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтСШ2c,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[11].ToString(numberFormat));
                }
                else if (_diffAndTormCurrent[2])
                {
                    cfgWriter.WriteLine("{0},IдПОa,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[12].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОa,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[13].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОb,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[14].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОb,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[15].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IдПОc,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[16].ToString(numberFormat));
                    cfgWriter.WriteLine("{0},IтПОc,,,A,{1},0,0,-32768,32767,1,1,P", kNumber++, this._currentsKoefs[17].ToString(numberFormat));
                }
                // Physical current multipliers start after the virtual ones, while names are
                // indexed from 0. Current i uses name i - _currentsVirtCount.
                if (_currentsVirtCount != 0)
                {
                    for (int i = _currentsVirtCount; i < this._currentsCount + this._currentsVirtCount; i++)
                    {
                        cfgWriter.WriteLine("{0},{1},,,A,{2},0,0,-32768,32767,1,1,P", kNumber, _currentsNames[i - _currentsVirtCount], this._currentsKoefs[i].ToString(numberFormat));
                        kNumber++;
                    }
                }
                else
                {
                    // With no virtual rows, multipliers and names share the same index.
                    for (int i = 0; i < this._currentsCount; i++)
                    {
                        cfgWriter.WriteLine("{0},{1},,,A,{2},0,0,-32768,32767,1,1,P", kNumber, _currentsNames[i], this._currentsKoefs[i].ToString(numberFormat));
                        kNumber++;
                    }
                }


                // Voltage lines use unit V and the per-row voltage multiplier. When voltages were
                // skipped, _voltagesCount is 0 and nothing is written.
                for (int i = 0; i < this._voltagesCount; i++)
                {
                    cfgWriter.WriteLine("{0},{1},,,V,{2},0,0,-32768,32767,1,1,P", kNumber, _uNames[i], this._voltageKoefs[i].ToString(numberFormat));
                    kNumber++;
                }
                
                for (int i = 0; i < this._discrets.Length; i++)
                {
                    // A signature equal to the default "Д{n}" is treated as no name, so the line
                    // shows just "Dn". Any other signature is added in parentheses.
                    string discretName = $"Д{i + 1}" == Strings.SignaturesForOsc[i] ? null : Strings.SignaturesForOsc[i];
                    if (string.IsNullOrEmpty(discretName))
                    {
                        cfgWriter.WriteLine("{0},D{1},0", kNumber, i + 1);
                    }
                    else
                    {
                        cfgWriter.WriteLine("{0},D{1} ({2}),0", kNumber, i + 1, discretName);
                    }
                    kNumber++;
                }

                for (int i = 0; i < this._channels.Length; i++)
                {
                    try
                    {
                        // A default "K{n}" signature is replaced by the channel's ChannelStr from
                        // the channel table. The signature list holds the discretes first, so
                        // channel i is at i + _discretsCount.
                        string chName = $"K{i + 1}" == Strings.SignaturesForOsc?[i + this._discretsCount]
                            ? this._channelsWithBase[i].ChannelStr
                            : Strings.SignaturesForOsc?[i + this._discretsCount];

                        // A name of "НЕТ" is written without a suffix.
                        if (chName == "НЕТ")
                        {
                            cfgWriter.WriteLine("{0},K{1},0", kNumber, i + 1);
                        }
                        else
                        {
                            cfgWriter.WriteLine("{0},K{1} ({2}),0", kNumber, i + 1, chName);
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception while naming the channel, such as an index past a list,
                        // still writes the line with "Error" as its name. Line numbering therefore
                        // stays aligned with the .dat columns.
                        cfgWriter.WriteLine("{0},K{1} ({2}),0", kNumber, i + 1, "Error");
                    }
                    kNumber++;
                }

                // Line frequency 50, then one sampling rate: 1000 samples per second up to sample
                // Len.
                cfgWriter.WriteLine("50");
                cfgWriter.WriteLine("1");
                cfgWriter.WriteLine("1000,{0}", this._oscJournalStruct.Len);
                // Start time, then trigger time. Load takes the part after the first comma of each
                // to compute the alarm offset.
                cfgWriter.WriteLine(this._oscJournalStruct.GetFormattedDateTime);
                cfgWriter.WriteLine(this._oscJournalStruct.GetFormattedDateTimeAlarm(this._alarm));
                cfgWriter.WriteLine("ASCII");
            }

            string datPath = Path.ChangeExtension(filePath, "dat");

            // Each row holds the sample number, the time in microseconds, the raw virtual
            // currents, physical currents, voltages, discretes and channels. Sample 5 starts
            // "000005,005000". Virtual rows are written whatever the group flags are.
            using (StreamWriter datWriter = new StreamWriter(datPath))
            {
                for (int i = 0; i < this._count; i++)
                {
                    // Sample i is written at i × 1000 µs, which matches the 1000 samples per
                    // second in the .cfg.
                    datWriter.Write("{0:D6},{1:D6}", i, i * 1000);
                    foreach (ushort[] item in this._baseCurrentsDiff)
                    {
                        datWriter.Write(",{0}", item[i]);
                    }

                    foreach (short[] item in this._baseCurrents)
                    {
                        datWriter.Write(",{0}", item[i]);
                    }

                    for (int j = 0; j < this._voltagesCount; j++)
                    {
                        datWriter.Write(",{0}", this._baseVoltages[j][i]);
                    }

                    foreach (ushort[] disc in this._discrets)
                    {
                        datWriter.Write(",{0}", disc[i]);
                    }

                    foreach (ushort[] chan in this._channels)
                    {
                        datWriter.Write(",{0}", chan[i]);
                    }

                    datWriter.WriteLine();
                }
            }
        }

        /// <summary>
        /// Загрузка по данным с жесткого диска
        /// </summary>
        public CountingList Load(string filePath, Mr902New device)
        {
            // Reads a file set written by Save and returns a new CountingList. The discrete and
            // channel counts come from this instance or from the plant defaults, not from the
            // files.
            this._device = device;
            string hdrPath = Path.ChangeExtension(filePath, "hdr");

            string[] hdrStrings = File.ReadAllLines(hdrPath);
            string header = hdrStrings[0];
            // When this instance has no counts, the plant decides them. All plants use 88
            // channels, with 64, 40 or 24 discretes. The .hdr and .cfg must have been written with
            // the same counts, or every later offset shifts.
            if (_discretsCount == 0 && _channelsCount == 0)
            {
                switch (this._device.Info.Plant)
                {
                    case "T16N0D64R43":
                        this._channelsCount = 88;
                        this._discretsCount = 64;
                        break;
                    case "T24N0D40R35":
                    case "T24N0D24R51":
                        this._channelsCount = 88;
                        this._discretsCount = 40;
                        break;
                    case "T24N0D32R43":
                        this._channelsCount = 88;
                        this._discretsCount = 40;
                        break;
                    default:
                        this._channelsCount = 88;
                        this._discretsCount = 24;
                        break;
                }
            }

            ChannelWithBase[] channelWithBases = new ChannelWithBase[this._channelsCount];
            // Each header line "Kn = channel, base" is split on '=', and its second part
            // on ','. A missing base is read as 0.
            for (int i = 0; i < this._channelsCount; i++)
            {
                // For example, "K3 = 12, 1" becomes ["12", "1"], giving channel 12 and base 1.
                string[] splitted = hdrStrings[1 + i].Split(new[] { '=' },
                                                          StringSplitOptions.RemoveEmptyEntries)[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                channelWithBases[i] = new ChannelWithBase
                {
                    Channel = Convert.ToUInt16(splitted[0]),
                    Base = splitted.Length > 1 ? Convert.ToByte(splitted[1]) : (byte)0
                };
            }

            // Splitting "T34N4" on 'T' and 'N' gives ["34","4"]: the row count of _currents,
            // including virtual rows, and the voltage count.
            string[] confStrings = hdrStrings[hdrStrings.Length-2].Split(new char[] { 'T', 'N'}, StringSplitOptions.RemoveEmptyEntries) ;
            int currCount = int.Parse(confStrings[0]);
            int volCount = int.Parse(confStrings[1]);
            string cfgPath = Path.ChangeExtension(filePath, "cfg");
            string[] cfgStrings = File.ReadAllLines(cfgPath);
            

            double[] factors = new double[currCount + volCount];
 
            for (int i = 2; i < 2 + currCount + volCount; i++)
            {
                string curstr = cfgStrings[i].Split(',')[5];
                NumberFormatInfo numberFormat = new NumberFormatInfo
                {
                    NumberDecimalSeparator = "."
                };
                factors[i - 2] = Double.Parse(curstr, numberFormat);
            }

            // Skips the two header lines, the analog lines, the digital lines, and the "50" and
            // "1" lines. For example, 34 + 4 analog, 64 discretes and 88 channels give index 194,
            // the "1000,Len" line.
            int len = 2 + currCount + volCount + _discretsCount + _channelsCount + 2;
            // Removing "1000," leaves the sample count.
            int count = int.Parse(cfgStrings[len].Replace("1000,", String.Empty));
            int alarm = 0;
            try
            {
                // The timestamp lines follow the count line. If either line is missing or fails to
                // parse, the catch leaves alarm at 0.
                string start = cfgStrings[len+1].Split(',')[1];
                string end = cfgStrings[len+2].Split(',')[1];
                alarm = (int)(DateTime.Parse(end) - DateTime.Parse(start)).TotalMilliseconds;
            }
            catch (Exception)
            {
            }
            // The new instance takes the sample count and alarm. Its other data fields are filled
            // below.
            CountingList countingList = new CountingList(count) {_alarm = alarm};

            string datPath = Path.ChangeExtension(filePath, "dat");

            
            string[] datStrings = File.ReadAllLines(datPath);

            double[][] currentsArray = new double[currCount][];
            ushort[][] discretsArray = new ushort[this._discretsCount][];
            ushort[][] channelsArray = new ushort[this._channelsCount][];
            double[][] voltagesArray = new double[volCount][];

            for (int i = 0; i < currentsArray.Length; i++)
            {
                currentsArray[i] = new double[count];
            }

            for (int i = 0; i < discretsArray.Length; i++)
            {
                discretsArray[i] = new ushort[count];
            }

            for (int i = 0; i < voltagesArray.Length; i++)
            {
                voltagesArray[i] = new double[count];
            }

            for (int i = 0; i < channelsArray.Length; i++)
            {
                channelsArray[i] = new ushort[count];
            }

            // One .dat line per sample. Columns 0 and 1 are the sample number and time, so data
            // starts at column 2.
            for (int cnt = 0; cnt < datStrings.Length; cnt++)
            {
                string[] splitted = datStrings[cnt].Split(',');
                for (int i = 0; i < currCount; i++)
                {
                    // The raw value times the .cfg multiplier gives the scaled current, with
                    // virtual rows first as Save wrote them.
                    currentsArray[i][cnt] = (Convert.ToDouble(splitted[i + 2], System.Globalization.CultureInfo.InvariantCulture)*factors[i]);
                }

                for (int i = 0; i < volCount; i++)
                {
                    // Voltage columns start after all current columns.
                    voltagesArray[i][cnt] = Convert.ToDouble(splitted[i + 2 + currCount], System.Globalization.CultureInfo.InvariantCulture) * factors[currCount + i];
                }

                for (int i = 0; i < this._discretsCount; i++)
                {
                    // Discrete columns follow the current and voltage columns.
                    discretsArray[i][cnt] = Convert.ToUInt16(splitted[i + 2 + currCount + volCount]);
                }

                for (int i = 0; i < this._channelsCount; i++)
                {
                    // Channel columns follow the discrete columns.
                    channelsArray[i][cnt] = Convert.ToUInt16(splitted[i + 2 + currCount + volCount + this._discretsCount]);
                }
            }

            // Recomputes the current and voltage ranges from the scaled values, as the device
            // constructor does.
            countingList._maxI = Double.MinValue;
            countingList._minI = Double.MaxValue;
            for (int i = 0; i < currCount; i++)
            {
                countingList._maxI = Math.Max(countingList._maxI, currentsArray[i].Max());
                countingList._minI = Math.Min(countingList._minI, currentsArray[i].Min());
            }

            countingList._maxU = Double.MinValue;
            countingList._minU = Double.MaxValue;
            for (int i = 0; i < volCount; i++)
            {
                countingList._maxU = Math.Max(countingList._maxU, voltagesArray[i].Max());
                countingList._minU = Math.Min(countingList._minU, voltagesArray[i].Min());
            }

            // Only the fields read from the files are set. Raw arrays and multiplier lists are
            // left unset on the loaded instance.
            countingList._currents = currentsArray;
            countingList._voltages = voltagesArray;
            countingList._channels = channelsArray;
            countingList._discrets = discretsArray;
            countingList._channelsWithBase = channelWithBases;
            countingList._hdrString = header;
            // Marks the instance as loaded from disk and records where it came from.
            countingList.IsLoad = true;
            countingList.FilePath = filePath;
            return countingList;
        }
    }
}
