/*
 * Turns a raw oscillogram page read from the device into per-signal sample arrays, saves them as a
 * COMTRADE-style set of hdr, cfg and dat files, and reads such a set back. The two page
 * constructors take the frame layout from the oscillograph options and split the flat page into
 * one row per word position. They then scale the current rows and the voltage rows, and unpack the
 * remaining rows bit by bit into discrete and channel signals. SetDiscrets hands SetChannels the
 * index of the next unread word and a flag for a half-used word, so these calls must run in this
 * order after the currents and voltages. Load fills a fresh instance built by the count-only
 * constructor from files in the format Save writes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Defenses.Ls;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Oscope;
using SYREDOR.MRUNIVERSAL.Osc.Structures;
using SYREDOR.Devices;
using Unicon.Common.Connection;

namespace SYREDOR.MRUNIVERSAL.Osc.HelpClasses
{
    /// <summary>
    /// Класс осцилограмм
    /// </summary>
    public class CountingList
    {
        /// <summary>
        /// Number of 16-bit words in one sample frame; the page is split into this many rows.
        /// </summary>
        private int _countingSize;

        /// <summary>
        /// Counts from the oscillograph options: currents take the first rows of _countingArray,
        /// voltages the next ones, and the rows after them hold packed discrete and channel bits.
        /// </summary>
        private int _discretsCount;
        private int _channelsCount;

        private int _currentsCount;
        private int _voltagesCount;
        /// <summary>
        /// Row r holds word r of every frame, so each row is one signal's time series of _count
        /// samples.
        /// </summary>
        private readonly ushort[][] _countingArray;
        /// <summary>
        /// Raw analog words reinterpreted as signed 16-bit; Save writes these unscaled to the dat
        /// file and puts the scale factor in the cfg file.
        /// </summary>
        private short[][] _baseCurrents;
        /// <summary>
        /// In the page constructors these start at their default 0, so the resulting range always
        /// includes zero; Load starts them from Double.MaxValue and Double.MinValue instead.
        /// </summary>
        public double _minI;
        public double _maxI;
        public double[][] _currents;
        private double[][] _voltages;
        private short[][] _baseVoltages;
        private double _minU;
        private double _maxU;
        /// <summary>
        /// Len minus After from the journal record; Save passes it to GetFormattedDateTimeAlarm for
        /// the trigger time stamp, and Load sets it to the milliseconds between the two cfg time
        /// stamps.
        /// </summary>
        private int _alarm;
        private OscJournalStruct _oscJournalStruct;
        /// <summary>
        /// One row per unpacked bit, each holding 0 or 1 per sample.
        /// </summary>
        public ushort[][] _channels;
        public ushort[][] _discrets;
        public int _count;

        /// <summary>
        /// Written as K lines to the hdr file; may be null when the second constructor gets no
        /// channels.
        /// </summary>
        private ChannelWithBase[] _channelsWithBase;
        private string _hdrString;

        /// <summary>
        /// Массив коэффициентов токов
        /// </summary>
        private double[] CurrentsKoefs { get; set; }

        /// <summary>
        /// Массив коэффициентов напряжений
        /// </summary>
        private double[] VoltageKoefs { get; set; }

        public readonly string[] _iNames = {"Ia", "Ib", "Ic", "In", "In1"};
        public readonly string[] _uFazNames = { "Ua", "Ub", "Uc", "Un", "Un1" };
        public readonly string[] _uLineNames = { "Uab", "Ubc", "Uca", "Un", "Un1" };
        /// <summary>
        /// Filled by the page constructors with either the phase or the line-to-line voltage names;
        /// Save indexes all these arrays by analog position.
        /// </summary>
        private List<string> _uNames = new List<string>();

        private MRUniversal _device;
        private DeviceInfo _deviceInfo;
        /// <summary>
        /// Builds the oscillogram from a live device, taking the frame layout from the device
        /// options.
        /// </summary>
        public CountingList(MRUniversal device, ushort[] pageValue, OscJournalStruct oscJournalStruct, MeasureTransStruct measure, ChannelWithBase[] channels)
        {
            this._device = device;
            this._channelsWithBase = channels;
            this._oscJournalStruct = oscJournalStruct;
            // Worked example: Len 1000 and After 300 give 700.
            this._alarm = this._oscJournalStruct.Len - this._oscJournalStruct.After;
            // A zero SizeCounting means the regular options hold no layout; the diagnostics
            // options are then used, because the division by _countingSize below needs a non-zero
            // frame size.
            this.GetCountingSettings(this._device.OscOptions.Value);
            if (this._countingSize == 0)
            {
                this.GetCountingSettings(this._device.OscOptionsDiagnostics.Value);
            }
            // Line-to-line names are used only when the voltage input equals the last entry of
            // Strings.InputBinding; any other input gives phase names.
            if (measure.ChannelU.Input == Strings.InputBinding.Last())
            {
                this._uNames.AddRange(this._uLineNames);
            }
            else
            {
                this._uNames.AddRange(this._uFazNames);
            }
            this._countingArray = new ushort[this._countingSize][];
            // Integer division: 3000 words with a frame size of 30 give 100 samples per row.
            this._count = pageValue.Length / this._countingSize;
            for (int i = 0; i < this._countingSize; i++)
            {
                this._countingArray[i] = new ushort[this._count];
            }
            int k = 0;
            int j = 0;
            // Deinterleaves the page: with a frame size of 3, words a0,b0,c0,a1,b1,c1 become rows
            // [a0,a1], [b0,b1], [c0,c1].
            foreach (ushort value in pageValue)
            {
                this._countingArray[j][k] = value;
                j++;
                if (j == this._countingSize)
                {
                    k++;
                    j = 0;
                }
            }
            // Analog rows must come first. SetDiscrets then reports how many bit words it consumed
            // and whether its last word was only half used, and SetChannels continues from that
            // point.
            this.SetCountinCurrents(measure);
            this.SetCountingVoltage(measure);
            this._discrets = this.SetDiscrets(this._discretsCount, out var increment, out var b);
            this._channels = this.SetChannels(this._channelsCount, increment, b);
            // Header text: device name, version, the pseudo plant when set or else the plant,
            // "Arc" when an arc sensor is present, then journal date, time and stage.
            this._hdrString = this._device.Info.Name + " v" + this._device.DeviceVersion + " " + ((this._device.Info.PsevdoPlant ?? this._device.Info.Plant) + " " + (this._device.Info.ArcSensor ? "Arc" : "")) + " " + oscJournalStruct.GetDate + " " + oscJournalStruct.GetTime + " ступень - " + oscJournalStruct.Stage;
        }
        /// <summary>
        /// Same steps as the device constructor, but uses the given DeviceInfo and options with no
        /// diagnostics fallback; channels may be omitted.
        /// </summary>
        public CountingList(DeviceInfo deviceInfo, OscOptionsStruct oscOptions, ushort[] pageValue, OscJournalStruct oscJournalStruct, MeasureTransStruct measure, ChannelWithBase[] channels = null)
        {
            this._deviceInfo = deviceInfo;
            this._channelsWithBase = channels;
            this._oscJournalStruct = oscJournalStruct;
            this._alarm = this._oscJournalStruct.Len - this._oscJournalStruct.After;
            this.GetCountingSettings(oscOptions);
            if (measure.ChannelU.Input == Strings.InputBinding.Last())
            {
                this._uNames.AddRange(this._uLineNames);
            }
            else
            {
                this._uNames.AddRange(this._uFazNames);
            }
            this._countingArray = new ushort[this._countingSize][];
            this._count = pageValue.Length / this._countingSize;
            for (int i = 0; i < this._countingSize; i++)
            {
                this._countingArray[i] = new ushort[this._count];
            }
            int k = 0;
            int j = 0;
            foreach (ushort value in pageValue)
            {
                this._countingArray[j][k] = value;
                j++;
                if (j == this._countingSize)
                {
                    k++;
                    j = 0;
                }
            }
            this.SetCountinCurrents(measure);
            this.SetCountingVoltage(measure);
            this._discrets = this.SetDiscrets(this._discretsCount, out var increment, out var b);
            this._channels = this.SetChannels(this._channelsCount, increment, b);
            this._hdrString = deviceInfo.Name + " v" + deviceInfo.Version + " " + ((deviceInfo.PsevdoPlant ?? deviceInfo.Plant) + " " + (deviceInfo.ArcSensor ? "Arc" : "")) + " " + oscJournalStruct.GetDate + " " + oscJournalStruct.GetTime + " ступень - " + oscJournalStruct.Stage;
        }

        /// <summary>
        /// Получение настроек Осц
        /// </summary>
        private void GetCountingSettings(OscOptionsStruct settings)
        {
            this._countingSize = settings.SizeCounting;
            this._currentsCount = settings.CurrentsCount;
            this._voltagesCount = settings.VoltagesCount;

            this._discretsCount = settings.DiscretsCount;
            this._channelsCount = settings.ChannelsCount;
        }
        /// <summary>
        /// Получение дискрет из байтов
        /// </summary>
        private ushort[][] SetDiscrets(int discrCount, out int increment, out bool b)
        {
            // Bit words needed are discrCount / 16, rounded up. When discrCount is not a multiple
            // of 16, the last word adds only its low 8 bits and is not counted in increment.
            // Example: 24 discretes read the first word in full (increment becomes 1), then the
            // low 8 bits of the second word, which yields 24 rows, increment 1 and b true.
            List<ushort[]> countDiscr = new List<ushort[]>();
            increment = 0;
            b = false;
            int i = discrCount / 16;

            // For MR741, exactly one word is unpacked into 16 rows whatever discrCount is;
            // increment ends at 1 and b stays false.
            if (this._device?.DeviceType == "MR741" || this._deviceInfo?.Name == "MR741")
            {
                countDiscr.AddRange(DiscretArrayInit(this._countingArray[this._currentsCount + this._voltagesCount + increment++]));

                return countDiscr.ToArray();
            }
            if (discrCount % 16 != 0)
            {
                b = true;
                i++;
            }
            for (int j = 0; j < i; j++)
            {
                // Half-used word: its upper 8 bits are left for SetChannels, so increment is not
                // advanced.
                if (b && j == i - 1)
                {
                    var r = DiscretArrayInit(this._countingArray[this._currentsCount + this._voltagesCount + increment]);
                    countDiscr.AddRange(r.Take(8));
                    continue;
                }
                countDiscr.AddRange(DiscretArrayInit(this._countingArray[this._currentsCount + this._voltagesCount + increment++]));
            }
            return countDiscr.ToArray();
        }
        /// <summary>
        /// Получение каналов из байтов
        /// </summary>
        private ushort[][] SetChannels(int channelsCount, int increment, bool b)
        {
            // Continues after the words SetDiscrets consumed. Example with b true and 24 channels:
            // (24 - 8) % 16 is 0, so b1 is false and i = 1 + 1 = 2. Pass 0 takes the upper 8 bits
            // of the shared word, and pass 1 takes a full word, giving 24 rows.
            List<ushort[]> countChnl = new List<ushort[]>();
            int i = channelsCount / 16;

            bool b1;
            if (b)
            {
                // With a shared word, its upper 8 bits are the first 8 channels, so only the
                // remaining count is tested for a partial tail, and one extra pass is added for
                // the shared word.
                b1 = ((channelsCount - 8) % 16) != 0;
                i++;
            }
            else
            {
                b1 = (channelsCount % 16) != 0;
            }
            // A partial tail word adds its low 8 bits, read without advancing increment.
            if (b1)
            {
                i++;
            }
            for (int j = 0; j < i; j++)
            {
                if (b && j == 0)
                {
                    var r = DiscretArrayInit(this._countingArray[this._currentsCount + this._voltagesCount + increment++]);
                    countChnl.AddRange(r.Skip(8));
                }
                else if (b1 && j == (i - 1))
                {
                    var r = DiscretArrayInit(this._countingArray[this._currentsCount + this._voltagesCount + increment]);
                    countChnl.AddRange(r.Take(8));
                }
                else
                {
                    countChnl.AddRange(DiscretArrayInit(this._countingArray[this._currentsCount + this._voltagesCount + increment++]));
                }
            }
            return countChnl.ToArray();
        }
        /// <summary>
        /// Получение токов из байтов
        /// </summary>
        private void SetCountinCurrents(MeasureTransStruct measure)
        {
            // Coefficient = rated value * 40 * 2 * sqrt(2) / 65536. Example: Ittl 100 gives 8000 *
            // 1.414214 / 65536 ≈ 0.17263, so a raw 1000 becomes about 172.6.
            this._currents = new double[this._currentsCount][];
            this._baseCurrents = new short[this._currentsCount][];
            var currentsKoefs = new double[this._currentsCount];
            for (int i = 0; i < this._currentsCount; i++)
            {
                // Casting to short turns words above 32767 negative, for example 65535 into -1.
                this._baseCurrents[i] = this._countingArray[i].Select(a => (short)a).ToArray();
                double value = 0.0;
                // Positions 0 to 2 use the phase rating, 3 and 4 the two extra inputs; any higher
                // position keeps 0, which makes its coefficient and all its samples 0.
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                        value = measure.ChannelI.Ittl;
                        break;
                    case 3:
                        value = measure.ChannelI.Ittx;
                        break;
                    case 4:
                        value = measure.ChannelI.Ittx1;
                        break;
                }
                currentsKoefs[i] = ((value * 40.0) * 2.0) * Math.Sqrt(2.0) / 65536.0;
                this._currents[i] = this._baseCurrents[i].Select(a => currentsKoefs[i] * (double)a).ToArray();
                this._maxI = Math.Max(this._maxI, this._currents[i].Max());
                this._minI = Math.Min(this._minI, this._currents[i].Min());
            }
            this.CurrentsKoefs = currentsKoefs;
        }
        /// <summary>
        /// Вычисление показаний напряжения
        /// </summary>
        private void SetCountingVoltage(MeasureTransStruct measure)
        {
            // Coefficient = ratio * 2 * sqrt(2) / 256. Example: KthlValue 100 gives 282.843 / 256
            // ≈ 1.10485 per raw unit.
            this._voltages = new double[this._voltagesCount][];
            this._baseVoltages = new short[this._voltagesCount][];
            var voltageKoefs = new double[this._voltagesCount];
            for (int i = 0; i < this._voltagesCount; i++)
            {
                // Voltage rows follow the current rows in each frame.
                this._baseVoltages[i] = this._countingArray[i + this._currentsCount].Select(a => (short)a).ToArray();
                double kth = 0.0;
                switch (i)
                {
                    case 0:
                    case 1:
                    case 2:
                        kth = measure.ChannelU.KthlValue;
                        break;
                    case 3:
                        kth = measure.ChannelU.KthxValue;
                        break;
                    case 4:
                        kth = measure.ChannelU.Kthx1Value;
                        break;
                }
                voltageKoefs[i] = (kth * 2.0) * Math.Sqrt(2.0) / 256.0;
                this._voltages[i] = this._baseVoltages[i].Select(a => voltageKoefs[i] * (double)a).ToArray();
                this._maxU = Math.Max(this._maxU, this._voltages[i].Max());
                this._minU = Math.Min(this._minU, this._voltages[i].Min());
            }
            this.VoltageKoefs = voltageKoefs;
        }
        /// <summary>
        /// Used by Load. On a fresh instance all counts are still 0, so these arrays are empty and
        /// only _count is set; Load then assigns the parsed arrays.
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
        /// Получение дискретов
        /// </summary>
        private ushort[][] DiscretArrayInit(ushort[] sourseArray)
        {
            // Returns 16 rows, where row x holds bit x of each source word as 1 or 0, as tested by
            // Common.GetBit. Example: a word 0x0005 puts 1 in rows 0 and 2 and 0 in the others.
            ushort[][] signalArray = new ushort[16][];
            for (int i = 0; i < 16; i++)
            {
                signalArray[i] = new ushort[sourseArray.Length];
            }
            for (int i = 0; i < sourseArray.Length; i++)
            {
                for (int x = 0; x < 16; x++)
                {
                    signalArray[x][i] = (ushort)(Common.GetBit(sourseArray[i], x) ? 1 : 0);
                }
            }
            return signalArray;
        }
        /// <summary>
        /// Writes three files next to filePath with extensions hdr, cfg and dat; Load expects
        /// exactly this layout.
        /// </summary>
        public void Save(string filePath)
        {
            string hdrPath = Path.ChangeExtension(filePath, "hdr");
            using (StreamWriter writerHdr = new StreamWriter(hdrPath))
            {
                writerHdr.WriteLine(this._hdrString);
                // _channelsWithBase may be null when it is missing in the constructor that uses the
                // default; then no channel lines are written.
                for (int i = 0; _channelsWithBase != null && i < _channelsWithBase.Length; i++)
                {
                    writerHdr.WriteLine("K{0} = {1}, {2}", i + 1, _channelsWithBase[i].Channel, _channelsWithBase[i].Base);
                }

                // Analog counts line, e.g. "T5N5"; Load finds it as the second-to-last hdr line,
                // so it and the next line must stay last and in this order.
                writerHdr.WriteLine($"T{this._currentsCount}N{this._voltagesCount}");
                // Code page number; the cfg file below is written in Windows-1251, while the hdr
                // writer uses the StreamWriter default encoding.
                writerHdr.WriteLine(1251);
            }
            // A dot separator keeps coefficients in the form Load parses back, whatever the
            // current culture.
            NumberFormatInfo format = new NumberFormatInfo {NumberDecimalSeparator = "."};
            string cfgPath = Path.ChangeExtension(filePath, "cfg");
            using (StreamWriter writerCfg = new StreamWriter(cfgPath, false, Encoding.GetEncoding(1251)))
            {
                // Only one of _device and _deviceInfo is set by a constructor; a null in string
                // concatenation adds nothing, so the station name comes from whichever is present.
                writerCfg.WriteLine(this._device?.Info.Name + this._deviceInfo?.Name + ",1");
                // Counts line: for example 5 currents, 5 voltages, 24 discretes and 24 channels
                // give "58,10A,48D".
                writerCfg.WriteLine($"{this._currents.Length + this._voltagesCount + this._discretsCount + this._channelsCount},{this._currents.Length + this._voltagesCount}A,{this._discretsCount + this._channelsCount}D");
                int j = 1;
                for (int i = 0; i < this._currentsCount; i++)
                {
                    // Field index 5 of each analog line holds the scale coefficient, which Load
                    // reads back; the value range covers the signed 16-bit raw values.
                    writerCfg.WriteLine("{0},{1},,,A,{2},0,0,-32768,32767,1,1,P", j, this._iNames[i], this.CurrentsKoefs[i].ToString(format));
                    j++;
                }
                for (int i = 0; i < this._voltagesCount; i++)
                {
                    writerCfg.WriteLine("{0},{1},,,V,{2},0,0,-32768,32767,1,1,P", j, this._uNames[i], this.VoltageKoefs[i].ToString(format));
                    j++;
                }
                for (int i = 0; i < this._discretsCount; i++)
                {
                    // A signature that differs from the default "Д{n}" is added in parentheses;
                    // otherwise only "D{n}" is written.
                    string temp = $"Д{i + 1}" != Strings.SignaturesForOsc[i] ? Strings.SignaturesForOsc[i] : null;
                    if (String.IsNullOrEmpty(temp))
                    {
                        writerCfg.WriteLine($"{j},D{i + 1},0");
                    }
                    else
                    {
                        writerCfg.WriteLine($"{j},D{i + 1} ({temp}),0");
                    }
                    j++;
                }
                for (int i = 0; i < this._channelsCount; i++)
                {
                    try
                    {
                        // Signatures for channels follow the discrete ones in
                        // Strings.SignaturesForOsc. If the signature differs from "K{n}", the
                        // channel's ChannelStr is used; otherwise the signature itself is used. A
                        // value of "НЕТ" gives no suffix.
                        string temp = $"K{i + 1}" != Strings.SignaturesForOsc?[i + this._discretsCount] ? _channelsWithBase[i].ChannelStr : Strings.SignaturesForOsc?[i + this._discretsCount];
                        if (temp == "НЕТ")
                            writerCfg.WriteLine("{0},K{1},0", j, i + 1);
                        else
                           writerCfg.WriteLine("{0},K{1} ({2}),0", j, i + 1, temp);
                        j++;
                    }
                    catch (Exception)
                    {
                        writerCfg.WriteLine("{0},K{1} ({2}),0", j, i + 1, "Error");
                        j++;
                    }
                }
                // Tail in COMTRADE configuration order: line frequency, number of sample rates,
                // the rate with the last sample number, start and trigger time stamps, and the
                // data file type.
                writerCfg.WriteLine("50");
                writerCfg.WriteLine("1");
                writerCfg.WriteLine("1000,{0}", _oscJournalStruct.Len);
                writerCfg.WriteLine(_oscJournalStruct.GetFormattedDateTime);
                writerCfg.WriteLine(_oscJournalStruct.GetFormattedDateTimeAlarm(this._alarm));
                writerCfg.WriteLine("ASCII");
            }
            string datPath = Path.ChangeExtension(filePath, "dat");
            using (StreamWriter writer = new StreamWriter(datPath))
            {
                for (int i = 0; i < this._count; i++)
                {
                    // Sample number and time stamp, e.g. row 3 gives "000003,003000"; each value
                    // that follows is a raw unscaled integer.
                    writer.Write($"{i:D6},{i * 1000:D6}");
                    foreach (short[] flt in this._baseCurrents)
                    {
                        writer.Write(",{0}",flt[i]);
                    }
                    for (int j = 0; j < _voltagesCount; j++)
                        writer.Write(",{0}",  _baseVoltages[j][i]);
                    foreach (var lst in this._discrets)
                    {
                        writer.Write(",{0}",lst[i]);
                    }
                    foreach (var lst in this._channels)
                    {
                        writer.Write(",{0}",lst[i]);
                    }
                    writer.WriteLine();
                }
            }
        }

        /// <summary>
        /// Флаг: осциллограмма загружена из файла
        /// </summary>
        public bool IsLoad { get; private set; }

        public string FilePath { get; private set; }

        /// <summary>
        /// Reads a saved set back into a new instance and returns it. Counts and the device are
        /// stored on the instance Load is called on, but the parsed data goes only to the returned
        /// one.
        /// </summary>
        public CountingList Load(string filePath, MRUniversal device)
        {
            this._device = device;
            // Channel count comes from the device's channel table: the newer table is used for
            // MR761 and MR762 from version 3.16 and for MR771 from 1.21.
            switch (device.DeviceType)
            {
                case "MR761":
                    if (device.Info.VersionDouble >= 3.16)
                        this._channelsCount = this._device.AllChannelsVers316.Value.Rows.Length;
                    else
                        this._channelsCount = this._device.AllChannels.Value.Rows.Length;
                    break;
                case "MR762":
                    if (device.Info.VersionDouble >= 3.16)
                        this._channelsCount = this._device.AllChannelsVers316.Value.Rows.Length;
                    else
                        this._channelsCount = this._device.AllChannels.Value.Rows.Length;
                    break;
                case "MR771":
                    if (device.Info.VersionDouble >= 1.21)
                        this._channelsCount = this._device.AllChannelsVers316.Value.Rows.Length;
                    else
                        this._channelsCount = this._device.AllChannels.Value.Rows.Length;
                    break;
                default:
                    this._channelsCount = this._device.AllChannels.Value.Rows.Length;
                    break;
            }

            switch (device.DeviceType)
            {
                case "MR761OBR":
                    this._discretsCount = InputLogicStructOBR.DiscretsCount;
                    break;
                default:
                    this._discretsCount = InputLogicStruct.DiscretsCount;
                    break;
            }

            string[] lines;
            string[] lines2 = Array.Empty<string>();
            string hdr;
            string[] k;
            int countChannels;
            int countU;
            ChannelWithBase[] channelsWithBase;
            // A path containing ".cfg" is loaded without its hdr file, so channel settings are
            // zeroed and the header is rebuilt from the device.
            if (filePath.Contains(".cfg"))
            {
                var cfg = Path.ChangeExtension(filePath, "cfg");
                lines = File.ReadAllLines(cfg);

                countChannels = 0;
                countU = 0;
                for (var index = 0; index < lines.Length; index++)
                {
                    // Line counting: every cfg line containing "I", except "ASCII", counts as a
                    // current, and every line containing "U" counts as a voltage.
                    if (lines[index].Contains("I") && lines[index] != "ASCII")
                        countChannels++;
                    if (lines[index].Contains("U")) countU++;
                }

                channelsWithBase = new ChannelWithBase[_channelsCount];
                for (int i = 0; i < _channelsCount; i++)
                {
                    channelsWithBase[i] = new ChannelWithBase { Channel = 0, Base = 0 };
                }

                hdr = _device.DeviceType + " " + _device.DeviceVersion + " " + (_device.Info.PsevdoPlant ?? _device.Info.Plant);
            }
            else
            {
                var hdrpath = Path.ChangeExtension(filePath, "hdr");
                lines2 = File.ReadAllLines(hdrpath);
                hdr = lines2[0];
                channelsWithBase = new ChannelWithBase[_channelsCount];
                for (int i = 0; i < _channelsCount; i++)
                {
                    // Parses "K1 = ch, base" lines: the text after '=' is split on commas, and a
                    // missing base becomes 0.
                    string[] ts = lines2[i + 1].Split(new[] { '=' }, StringSplitOptions.RemoveEmptyEntries)[1].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    channelsWithBase[i] = new ChannelWithBase { Channel = Convert.ToUInt16(ts[0]), Base = ts.Length > 1 ? Convert.ToByte(ts[1]) : (byte)0 };
                }

                // Second-to-last hdr line, e.g. "T5N5", split on T and N into the current and
                // voltage counts.
                k = lines2[lines2.Length - 2].Split(new char[] { 'T', 'N' }, StringSplitOptions.RemoveEmptyEntries);
                countChannels = Int32.Parse(k[0]);
                countU = Int32.Parse(k[1]);
                var cfgpath = Path.ChangeExtension(filePath, "cfg");
                lines = File.ReadAllLines(cfgpath);
            }

            // Coefficients are field 5 of the analog lines, which start at line index 2 of the cfg
            // file.
            var koefs = new double[countChannels + countU];
            for (var index = 2; index < 2 + countChannels + countU; index++)
            {
                var temp = lines[index].Split(',')[5];
                var format = new NumberFormatInfo { NumberDecimalSeparator = "." };
                koefs[index - 2] = double.Parse(temp, format);
            }
            // Skips the two count lines, every channel line, and the frequency and rate-count
            // lines to reach "1000,len". Example: 10 analogs, 24 discretes and 24 channels give
            // index 62.
            var numberDataRow = 2 + countChannels + countU + _discretsCount + _channelsCount + 2;
            var length = int.Parse(lines[numberDataRow].Replace("1000,", string.Empty));
            var alarm = 0;
            // The trigger offset is the millisecond difference between the time parts of the two
            // time-stamp lines; any parse failure leaves it 0.
            try
            {
                var d1 = lines[numberDataRow + 1].Split(',')[1];
                var d2 = lines[numberDataRow + 2].Split(',')[1];
                alarm = (int)(DateTime.Parse(d2) - DateTime.Parse(d1)).TotalMilliseconds;
            }
            catch (Exception)
            {
                alarm = 0;
            }


            // An object initializer can set the private _alarm because the code runs inside the
            // same class.
            var counter = new CountingList(length){_alarm = alarm};
            var dat = Path.ChangeExtension(filePath, "dat");
            var allCurrents = File.ReadAllLines(dat);
            var currents = new double[countChannels][];
            var voltages = new double[countU][];
            var discrets = new ushort[_discretsCount][];
            var channels = new ushort[_channelsCount][];
            for (int j = 0; j < currents.Length; j++)
            {
                currents[j] = new double[length];
            }

            for (int j = 0; j < voltages.Length; j++)
            {
                voltages[j] = new double[length];
            }

            for (int j = 0; j < discrets.Length; j++)
            {
                discrets[j] = new ushort[length];
            }

            for (int j = 0; j < channels.Length; j++)
            {
                channels[j] = new ushort[length];
            }
            // Each dat row: fields 0 and 1 are the sample number and time, then currents,
            // voltages, discretes and channels in the order Save writes them; analog values are
            // multiplied back by their coefficients.
            for (int i = 0; i < allCurrents.Length; i++)
            {
                var d = allCurrents[i].Split(',');
                for (int j = 0; j < countChannels; j++)
                {
                    currents[j][i] = Convert.ToDouble(d[j + 2], CultureInfo.InvariantCulture)*koefs[j];
                }
                for (int j = 0; j < countU; j++)
                {
                    voltages[j][i] = Convert.ToDouble(d[j + 2 + countChannels], CultureInfo.InvariantCulture) * koefs[j+ countChannels];
                }
                for (int j = 0; j < _discretsCount; j++)
                {
                    discrets[j][i] = Convert.ToUInt16(d[j + 2 + countChannels + countU]);
                }
                for (int j = 0; j < _channelsCount; j++)
                {
                    channels[j][i] = Convert.ToUInt16(d[j + 2+ countChannels + countU + _discretsCount]);
                }
            }

            // Starting from the extreme values makes the range span only the loaded samples.
            counter._maxI = Double.MinValue;
            counter._minI = Double.MaxValue;
            for (int i = 0; i < countChannels; i++)
            {
                counter._maxI = Math.Max(counter._maxI,currents[i].Max());
                counter._minI = Math.Min(counter._minI, currents[i].Min());
            }

            counter._maxU = Double.MinValue;
            counter._minU = Double.MaxValue;
            for (int i = 0; i < countU; i++)
            {
                counter._maxU = Math.Max(counter._maxU, voltages[i].Max());
                counter._minU = Math.Min(counter._minU, voltages[i].Min());
            }

            counter._currents = currents;
            counter._channels = channels;
            counter._discrets = discrets;
            counter._voltages = voltages;
            counter._channelsWithBase = channelsWithBase;
            counter._hdrString = hdr;
            counter.IsLoad = true;
            counter.FilePath = filePath;
            return counter;
        }
    }
}
