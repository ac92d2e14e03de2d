/*
 * Adapts the shared oscilloscope base to the TZL device. Initialize fixes the channel layout and
 * sizes, and LoadOscilloscopeSettings has the device load its input signals before the base load
 * runs. CreateJournal turns the single settings record read from the device into a string
 * dictionary. PrepareData reads that dictionary back and uses it to scale the raw sample bytes
 * into plotted values and ComTrade rows. The dictionary is the hand-off between the two: the
 * transformer ratios, oscillogram size, alarm position and record stride are written as text by
 * CreateJournal, then parsed again by PrepareData, which writes TT and TTNP back into the device.
 * PrepareData needs _journal to hold such a dictionary before it runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using SYREDOR.Devices;
using Unicon.Common.Connection;

namespace SYREDOR.TZL
{
    /// <summary>
    /// Класс осцилографа для TZL
    /// </summary>
    public class TzlOscilloscope : Oscilloscope
    {
        #region [Private members]

        /// <summary>
        /// Экземпляр класса TZL
        /// </summary>
        private TZL _device;

        #endregion [Private members]


        #region [ctor's]

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="device"></param>
        public TzlOscilloscope(Device device) : base(device)
        {
            // The cast throws InvalidCastException for any device that is not a TZL. Keeping the
            // cast reference gives access to the TZL members (ratios, input signals) used below
            // without casting again.
            this._device = (TZL) device;
        }

        #endregion [ctor's]


        #region [Help members]

        /// <summary>
        /// Инициализация осцилографа
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // There are five current and five voltage channels, each four measured plus a drawn
            // Пуск marker, and 17 discrete channels. These counts must match the names added below
            // and the channel indices PrepareData writes.
            this._analogChannelsCnt = 5;
            this._uAnalogChannelsCnt = 5;
            this._diskretChannelsCnt = 17;
            // 0xFF + 1 gives 256.
            this._exchangeCnt = 0xFF + 1;
            this._oscilloscopeSize = 0x8000;
            this._pointCount = 3276;
            // The slot spans addresses 0x3800 to 0x3818.
            this._oscJournal = new Device.slot(0x3800, 0x3818);
            // CreateJournal builds the entry from _oscSettings; the one record the TZL reads is the
            // journal record of this slot (message, date and time words), so the two are one slot.
            this._oscSettings = this._oscJournal;
            this._journalLength = 24;
            AnalogChannels.Add("Ia");
            AnalogChannels.Add("Ib");
            AnalogChannels.Add("Ic");
            AnalogChannels.Add("In");
            AnalogChannels.Add("Пуск");
            AnalogUChannels.Add("Ua");
            AnalogUChannels.Add("Ub");
            AnalogUChannels.Add("Uc");
            AnalogUChannels.Add("Un");
            AnalogUChannels.Add("Пуск");
            // Indices 0 to 15 become Д1 to Д16, and the last of the 17, index 16, becomes Пуск.
            for (int i = 0; i < 17; i++)
            {
                if (i == 16)
                {
                    this.DiskretChannels.Add("Пуск");
                }
                else
                {
                    this.DiskretChannels.Add("Д" + (i + 1));
                }
            }
        }

        public override void LoadOscilloscopeSettings()
        {
            // The device's input signals are loaded first, then the base settings load.
            this._device.LoadInputSignals("LoadInputSignals");
            base.LoadOscilloscopeSettings();
        }

        /// <summary>
        /// Формирование журнала осциллограмм
        /// </summary>
        public override void CreateJournal()
        {
            Dictionary<string, string> oscJournal = new Dictionary<string, string>();

            // Used only to turn the message code in byte 1 into text.
            TZL.CAlarmJournal aj = new TZL.CAlarmJournal(_device);
            
            byte[] journalBuffer = Common.TOBYTES(this._journalBuffer,false);
            // The settings slot is unpacked to bytes. Byte 1 holds the message code, where 0 means
            // no message entry is added, and the odd bytes 3 to 15 hold the date and time fields
            // read below.
            byte[] oscSettingsBuffer = Common.TOBYTES(this._oscSettings.Value,true);
            _BUF = Common.TOBYTES(this._oscSettings.Value,true);

            if (oscSettingsBuffer[1] != 0)
            {
                oscJournal.Add("Сообщение", aj.GetMessageOsc((int)oscSettingsBuffer[1]));
            }
            
            string timestart = "";
            // The date is built from bytes 7, 5 and 3 in that order, each padded to two digits and
            // joined by '-'. For example, bytes 7=5, 5=12, 3=9 give "05-12-09"; a value above 99
            // prints three digits, since nothing caps it.
            for (int i = 7; i >= 3; i -= 2)
            {
                if (oscSettingsBuffer[i] > 9)
                {
                    if (i == 3)
                    {
                        timestart += oscSettingsBuffer[i].ToString();
                    }
                    else
                    {
                        timestart += oscSettingsBuffer[i].ToString() + "-";
                    }
                }
                else
                {
                    if (i == 3)
                    {
                        timestart += "0" + oscSettingsBuffer[i].ToString();
                    }
                    else
                    {
                        timestart += "0" + oscSettingsBuffer[i].ToString() + "-";
                    }
                }
            }
            timestart += "   ";
            // The time is built from bytes 9, 11, 13 and 15 joined by ':' with the same padding.
            // For example, 14, 3, 7, 250 gives "14:03:07:250".
            for (int i = 9; i <= 15; i += 2)
            {
                if (oscSettingsBuffer[i] > 9)
                {
                    if (i == 15)
                    {
                        timestart += oscSettingsBuffer[i].ToString();
                    }
                    else
                    {
                        timestart += oscSettingsBuffer[i].ToString() + ":";
                    }
                }
                else
                {
                    if (i == 15)
                    {
                        timestart += "0" + oscSettingsBuffer[i].ToString();
                    }
                    else
                    {
                        timestart += "0" + oscSettingsBuffer[i].ToString() + ":";
                    }
                }
            }
            this.DateTime = timestart;
            DeviceKtt  = this._device.TT.ToString();
            DeviceKttnp = this._device.TTNP.ToString();
            DeviceKtn = this._device.TN.ToString();
            DeviceKtnnp = this._device.TNNP.ToString();
            // Everything is stored as text so PrepareData can parse it back. Авария and
            // Байт_Отсчета carry KoefAvary and KoefZashiti, the alarm byte position and the record
            // stride that PrepareData depends on.
            oscJournal.Add("Дата-время", timestart);
            oscJournal.Add("Размер_осциллограммы", OscilloscopeSize.ToString());
            oscJournal.Add("Авария", KoefAvary.ToString());
            oscJournal.Add("Байт_Отсчета", KoefZashiti.ToString());
            oscJournal.Add("TT", this._device.TT.ToString());
            oscJournal.Add("TTНП", this._device.TTNP.ToString());
            oscJournal.Add("TН", this._device.TN.ToString());
            oscJournal.Add("TННП", this._device.TNNP.ToString());
            this._journal = oscJournal;
        }
        
        /// <summary>
        /// Подготовка данных к трансформации 
        /// </summary>
        /// <param name="data"></param>
        protected override void PrepareData(byte[] data)
        {
            
            // Dev falls back to "1" when the device type text is empty.
            if (base.Device.DeviceType.ToString() == "") { this.Dev = "1"; }
            else { this.Dev = base.Device.DeviceType.ToString(); }
            if (this._journal.ContainsKey("TT"))
            {
                // ushort.Parse throws FormatException or OverflowException on bad or out-of-range
                // text. A missing key leaves the device's current value in place.
                this._device.TT = ushort.Parse(this._journal["TT"]);
            }

            if (this._journal.ContainsKey("TTНП"))
            {
                this._device.TTNP = ushort.Parse(this._journal["TTНП"]);
            }

            if (this._journal.ContainsKey("TН"))
            {
                this._device.TNtoDevice = double.Parse(this._journal["TН"]);
            }

            if (this._journal.ContainsKey("TННП"))
            {
                this._device.TNNPtoDevice = double.Parse(this._journal["TННП"]);
            }

            if (this._journal.ContainsKey("Размер_осциллограммы"))
            {
                this._oscilloscopeSize = ushort.Parse(this._journal["Размер_осциллограммы"]);
                // This is integer division: the default 0x8000 gives 32768 / 18 = 1820 points,
                // with the last 8 bytes dropped.
                this.PointCount = this._oscilloscopeSize / 18;
            }

            if (this._journal.ContainsKey("Авария"))
            {
                this.KoefAvary = ushort.Parse(this._journal["Авария"]);
                this.RezervAvary = ushort.Parse(this._journal["Авария"]);
            }

            if (this._journal.ContainsKey("Байт_Отсчета"))
            {
                this.KoefZashiti = ushort.Parse(this._journal["Байт_Отсчета"]);
            }

            this.DeviceName = this.Device.DeviceType.ToString();

            int aTop = this.KoefAvary;
            int aBottom = this.KoefZashiti;
            
            double TT = this._device.TT;
            double TTNP = this._device.TTNP;
            // KoefI and KoefU rescale the neutral channels: 5·TTNP·KoefI equals 40·TT, and
            // 256·TNNP·KoefU equals 256·TN, so In and Un are drawn on the same scale as the
            // phases. Because this is double division, a zero TTNP or TNNP yields infinity or NaN
            // rather than an exception.
            KoefI = TT / TTNP * 8.0;
            KoefShkaliI = 40.0 * TT * 1.41;

            double TN = this._device.TN;
            double TNNP = this._device.TNNP;
            KoefU = TN / TNNP;
            KoefShkaliU = 256.0 * TN * 1.41;


            // Adds one BitArray per discrete channel, 17 as in Initialize, each _pointCount bits
            // long.
            for (int i = 0; i < 17; i++)
            {
                this._diskretData.Add(new BitArray(this._pointCount));
            }

            // Each sample is a record KoefZashiti bytes long at offset j·KoefZashiti. Words at +0
            // to +6 are Ia, Ib, Ic and In; +8 to +14 are Ua, Ub, Uc and Un; bytes +16 and +17 hold
            // the discrete bits. The loop ends at PointCount − 2, so the last point is not filled.
            for (int j = 0; j < this.PointCount - 1; j++)
            {
                int ii = 0;
                int computrade = 0;
                int iU = 0;
                int computrade2 = 0;

                // Raw words are offset binary around 32768: raw 49152 with TT = 100 gives
                // (16384/32768)·40·100·1.41 = 2820. ComTradeData keeps the raw word.
                // ComTradeDataCfg row k holds multiplier F/32768 and offset −F for full scale F,
                // so raw·a + b = F·(raw − 32768)/32768, the same mapping but with √2.
                double index = BitConverter.ToUInt16(data, j * KoefZashiti); ; // получение 16 бит слова
                this.ComTradeData[j][computrade++] = index;
                this.ComTradeDataCfg[computrade2][0] = TT * 40.0 * Math.Sqrt(2) / 32768;
                this.ComTradeDataCfg[computrade2++][1] = -1.0 * TT * 40.0 * Math.Sqrt(2);
                this._analogData[ii++][j] = ((index - 32768.0) / 32768.0) * 40.0 * TT * 1.41;

                index = BitConverter.ToUInt16(data, (j * KoefZashiti) + 2);
                this.ComTradeData[j][computrade++] = index;
                this.ComTradeDataCfg[computrade2][0] = TT * 40.0 * Math.Sqrt(2) / 32768;
                this.ComTradeDataCfg[computrade2++][1] = -1.0 * TT * 40.0 * Math.Sqrt(2);
                this._analogData[ii++][j] = ((index - 32768.0) / 32768.0) * 40.0 * TT * 1.41;

                index = BitConverter.ToUInt16(data, (j * KoefZashiti) + 4);
                this.ComTradeData[j][computrade++] = index;
                this.ComTradeDataCfg[computrade2][0] = TT * 40.0 * Math.Sqrt(2) / 32768;
                this.ComTradeDataCfg[computrade2++][1] = -1.0 * TT * 40.0 * Math.Sqrt(2);
                this._analogData[ii++][j] = ((index - 32768.0) / 32768.0) * 40.0 * TT * 1.41;

                index = BitConverter.ToUInt16(data, (j * KoefZashiti) + 6);
                this.ComTradeData[j][computrade++] = index;
                this.ComTradeDataCfg[computrade2][0] = TTNP * 5.0 * Math.Sqrt(2) / 32768;
                this.ComTradeDataCfg[computrade2++][1] = -1.0 * TTNP * 5.0 * Math.Sqrt(2);
                this._analogData[ii][j] = ((index - 32768.0) / 32768.0) * 5.0 * TTNP * 1.41 * this.KoefI;
                // aTop is a byte position, so dividing it by the stride gives the alarm sample.
                // For example, KoefAvary 9000 with stride 18 gives 500, so samples 0 to 500 draw
                // the current Пуск channel at −KoefShkaliI and later ones at +KoefShkaliI. The
                // integer division throws DivideByZeroException if KoefZashiti is 0.
                if (j <= aTop / KoefZashiti)
                {
                    this._analogData[4][j] = -KoefShkaliI;
                }
                else
                {
                    this._analogData[4][j] = KoefShkaliI;
                }

                index = BitConverter.ToUInt16(data, (j * KoefZashiti) + 8);
                this.ComTradeData[j][computrade++] = index;
                this.ComTradeDataCfg[computrade2][0] = TN * 256.0 * Math.Sqrt(2) / 32768;
                this.ComTradeDataCfg[computrade2++][1] = -1.0 * TN * 256 * Math.Sqrt(2);
                this._analogUData[iU++][j] = ((index - 32768.0) / 32768.0) * 256.0 * TN * 1.41;

                index = BitConverter.ToUInt16(data, (j * KoefZashiti) + 10);
                this.ComTradeData[j][computrade++] = index;
                this.ComTradeDataCfg[computrade2][0] = TN * 256.0 * Math.Sqrt(2) / 32768;
                this.ComTradeDataCfg[computrade2++][1] = -1.0 * TN * 256 * Math.Sqrt(2);
                this._analogUData[iU++][j] = ((index - 32768.0) / 32768.0) * 256.0 * TN * 1.41;

                index = BitConverter.ToUInt16(data, (j * KoefZashiti) + 12);
                this.ComTradeData[j][computrade++] = index;
                this.ComTradeDataCfg[computrade2][0] = TN * 256.0 * Math.Sqrt(2) / 32768;
                this.ComTradeDataCfg[computrade2++][1] = -1.0 * TN * 256 * Math.Sqrt(2);
                this._analogUData[iU++][j] = ((index - 32768.0) / 32768.0) * 256.0 * TN * 1.41;

                index = BitConverter.ToUInt16(data, (j * KoefZashiti) + 14);
                this.ComTradeData[j][computrade++] = index;
                this.ComTradeDataCfg[computrade2][0] = TNNP * 256.0 * Math.Sqrt(2) / 32768;
                this.ComTradeDataCfg[computrade2++][1] = -1.0 * TNNP * 256 * Math.Sqrt(2);
                this._analogUData[iU][j] = ((index - 32768.0) / 32768.0) * 256.0 * TNNP * 1.41 * this.KoefU;
                // The voltage Пуск channel switches at the same alarm sample, using the voltage
                // full scale KoefShkaliU.
                if (j <= aTop / KoefZashiti)
                {
                    this._analogUData[4][j] = -KoefShkaliU;
                }
                else
                {
                    this._analogUData[4][j] = KoefShkaliU;
                }

                int ij = 0;
                // ToInt16 reads two bytes in machine byte order. On a little-endian machine the
                // low 8 bits tested below are byte +16, giving Д1 to Д8, and the next read at +17
                // gives Д9 to Д16. Each bit is also appended as 0 or 1 to the ComTrade row after
                // its 8 analog columns.
                double index2 = (short)BitConverter.ToInt16(data, j * KoefZashiti + 16);
                while (ij < 8)
                {
                    this._diskretData[ij][j] = ((((int)index2 >> ij) & 1) != 0);
                    this.ComTradeData[j][computrade++] = ((((int)index2 >> ij) & 1) == 0) ? 0 : 1;
                    ij++;
                }
                int d = 0;
                double index3 = (short)BitConverter.ToInt16(data, j * KoefZashiti + 17);
                while (d < 8)
                {
                    this._diskretData[d + 8][j] = ((((int)index3 >> d) & 1) != 0);
                    this.ComTradeData[j][computrade++] = ((((int)index3 >> d) & 1) == 0) ? 0 : 1;
                    d++;
                }

                // Discrete Пуск is true up to and including the alarm sample and false after it,
                // matching the two analog markers.
                if (j <= aTop / KoefZashiti)
                {
                    this._diskretData[16][j] = true;
                }
                else
                {
                    this._diskretData[16][j] = false;
                }
            }
        }
        #endregion [Help members]
    }
}
