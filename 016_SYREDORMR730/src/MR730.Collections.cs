/*
 * Decodes alarm journal records of the MR730 into text fields and holds the setting collections
 * for output relays, output indicators and external defenses. CreateMessage turns one raw byte
 * buffer into an AlarmRecord: code and message bytes are looked up in dictionaries, measured words
 * are scaled with the device's transformer ratios, and GetTypeValue formats the value of the
 * tripped parameter. Each collection splits a fixed-length word buffer into items in SetBuffer
 * (two words per relay or indicator, six per defense), and ToUshort packs the items back in the
 * same order. The items expose bit fields of their words as text and boolean properties for the
 * property grid and for XML attributes, and every read or write goes through the item's own stored
 * words.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Forms.Old;
using SYREDOR.Forms.Structures;
using SYREDOR.MBServer;
using SYREDOR.Interfaces;
using Unicon.Common.Connection;

namespace SYREDOR.MR730
{
    // Written from МР700 (015 MR700.Collections.cs), which holds the method half of the same CAlarmJournal
    // and the collection classes МР730 uses.
    public partial class MR730
    {
        public partial class CAlarmJournal
        {
            //Возвращает тип срабатывавшей защиты
            public string GetTypeValue(UInt16 damageWord, Byte typeByte, string code)
            {
                // Set only for "Обрыв провода", whose result is the text alone, without a value.
                bool flag = false;
                double val = 0;
                // The code is the text the type dictionary gives for the type byte; a code matched
                // by no case keeps val at 0 and still gets " = 0.00" appended.
                switch (code)
                {
                    case "U0":
                    case "U1":
                    case "U2":
                    case "Ua":
                    case "Ub":
                    case "Uc":
                        // Voltages are rounded to one decimal before the two-decimal format below,
                        // so 57.26 becomes 57.3 and is printed as "57.30".
                        val = Math.Round(Measuring.GetU(damageWord, _device.TN), 1);
                        break;
                    case "I0":
                    case "I1":
                    case "I2":
                    case "Ia":
                    case "Ib":
                    case "Ic":
                        // Phase and sequence currents use the TT ratio with the flag true; In and
                        // Ig below use TTNP with the flag false.
                        val = Measuring.GetI(damageWord, _device.TT, true);
                        break;
                    case "In":
                        val = Measuring.GetI(damageWord, _device.TTNP, false);
                        break;
                    case "Un":
                        val = Math.Round(Measuring.GetU(damageWord, _device.TN), 1);
                        break;
                    case "Pn":
                        // Pn is scaled by the product of TTNP and TNNP, cast to ushort, while the
                        // phase and sequence powers below use TT times TN.
                        val = Measuring.GetP(damageWord, (ushort)(_device.TTNP * _device.TNNP), false);
                        break;
                    case "Uab":
                    case "Ubc":
                    case "Uca":
                        val = Math.Round(Measuring.GetU(damageWord, _device.TN), 1);
                        break;
                    case "Pa":
                    case "Pb":
                    case "Pc":
                    case "P0":
                    case "P1":
                    case "P2":
                        val = Measuring.GetP(damageWord, (ushort)(_device.TT * _device.TN), true);
                        break;
                    case "I2/I1":
                        // The ratio I2/I1 uses the voltage scaling with the fixed factor 65536d
                        // instead of a device ratio.
                        val = Measuring.GetU(damageWord, 65536d);
                        break;
                    case "Ig":
                        val = Measuring.GetI(damageWord, _device.TTNP, false);
                        break;
                    case "Q":
                    case "F":
                        // Q and F take no device ratio, only the fixed coefficient K_25600.
                        val = Measuring.GetConstraintOnly(damageWord, ConstraintKoefficient.K_25600);
                        break;
                    case "Обрыв провода":
                        flag = true;
                        break;
                }
                // A type byte missing from the dictionary gives an empty string, including for the
                // wire break case.
                try
                {
                    if (flag)
                    {
                        return this._typeDictionary[typeByte];
                    }
                    // For a dictionary text "Ia" and val 12.3456 the result is "Ia = 12.35", with
                    // the current culture's decimal separator.
                    return (this._typeDictionary[typeByte] + $" = {val:F2}");
                }
                catch (KeyNotFoundException)
                {
                    return "";
                }
            }

            /// <summary>
            /// Builds one AlarmRecord from the raw buffer, where each word is two bytes with the
            /// low byte at the even index, as the TOWORD calls pair them.
            /// </summary>
            private AlarmRecord CreateMessage(byte[] buffer)
            {
                AlarmRecord alarm = new AlarmRecord();
                alarm.msg = this._msgDictionary[buffer[0]];
                // The time string takes the low bytes of words 3, 2 and 1 joined by dashes, then
                // those of words 4 to 7 joined by colons, each padded to two digits, so 5 prints
                // as "05".
                alarm.time = buffer[6].ToString("d2") + "-" + buffer[4].ToString("d2") + "-" + buffer[2].ToString("d2") +
                                 " " + buffer[8].ToString("d2") + ":" + buffer[10].ToString("d2") + ":" +
                                 buffer[12].ToString("d2") + ":" + buffer[14].ToString("d2");
                // Byte 19 is the same byte as buffer[0x13] below, so this change also affects the
                // type lookup: values above 28 become 27, while 28 itself is kept.
                if (buffer[19] > 28)
                {
                    buffer[19] = 27;
                }
                // Bit 7 of byte 16 picks the group text; the low seven bits of the same byte give
                // the code key below.
                string str = ((buffer[16] & 0x80) == 0) ? "основная" : "резерв.";
                string str2 = "";
                // Four characters from byte 18, taking bits 3, 0, 1 and 2 in that order, each
                // shown as "_", "A", "B" or "C" or as a space; byte 18 = 0x05 gives " A C".
                str2 = str2 + (((buffer[18] & 8) == 0) ? " " : "_");
                str2 = str2 + (((buffer[18] & 1) == 0) ? " " : "A");
                str2 = str2 + (((buffer[18] & 2) == 0) ? " " : "B");
                str2 = str2 + (((buffer[18] & 4) == 0) ? " " : "C");
                byte key = (byte) (buffer[0x10] & 0x7f);
                // A zero message byte leaves the code empty; key 0x21 gets its code text alone,
                // and every other key gets the code, the group and the phase characters.
                if (buffer[0] == 0)
                {
                    alarm.code = "";
                }
                else
                {
                    if (key == 0x21)
                    {
                        alarm.code = this._codeDictionary[key];
                    }
                    else
                    {
                        alarm.code = this._codeDictionary[key] + " " + str + " " + str2;
                    }
                }
                // A zero type byte leaves the value empty; otherwise the value word is built from
                // bytes 0x15 and 20, and any exception thrown while decoding it also leaves the
                // value empty.
                if (buffer[19] == 0)
                {
                    alarm.type_value = "";
                }
                else
                {
                    try
                    {
                        alarm.type_value = this.GetTypeValue(Common.TOWORD(buffer[0x15], buffer[20]),
                            buffer[0x13], this._typeDictionary[buffer[0x13]]);
                    }
                    catch (Exception)
                    {
                        alarm.type_value = "";
                    }
                }

                // From byte 0x16 on, each measured quantity is one word; the currents come first,
                // each scaled by GetI and formatted with two decimals.
                alarm.Ia = Measuring.GetI(Common.TOWORD(buffer[0x17], buffer[0x16]), this._device.TT, true).ToString("F2");
                alarm.Ib = Measuring.GetI(Common.TOWORD(buffer[0x19], buffer[0x18]), this._device.TT, true).ToString("F2");
                alarm.Ic = Measuring.GetI(Common.TOWORD(buffer[0x1b], buffer[0x1a]), this._device.TT, true).ToString("F2");
                alarm.I0 = Measuring.GetI(Common.TOWORD(buffer[0x1d], buffer[0x1c]), this._device.TT, true).ToString("F2");
                alarm.I1 = Measuring.GetI(Common.TOWORD(buffer[0x1f], buffer[30]), this._device.TT, true).ToString("F2");
                alarm.I2 = Measuring.GetI(Common.TOWORD(buffer[0x21], buffer[0x20]), this._device.TT, true).ToString("F2");
                // The last two currents, In and Ig, are scaled with TTNP and the flag false
                // instead of TT.
                alarm.In = Measuring.GetI(Common.TOWORD(buffer[0x23], buffer[0x22]), this._device.TTNP, false).ToString("F2");
                alarm.Ig = Measuring.GetI(Common.TOWORD(buffer[0x25], buffer[0x24]), this._device.TTNP, false).ToString("F2");
                // The frequency word gets no transformer ratio.
                alarm.F = Measuring.GetF(Common.TOWORD(buffer[0x27], buffer[0x26])).ToString("F2");
                alarm.Uab = Measuring.GetU(Common.TOWORD(buffer[0x29], buffer[40]), this._device.TN).ToString("F2");
                alarm.Ubc = Measuring.GetU(Common.TOWORD(buffer[0x2b], buffer[0x2a]), this._device.TN).ToString("F2");
                alarm.Uca = Measuring.GetU(Common.TOWORD(buffer[0x2d], buffer[0x2c]), this._device.TN).ToString("F2");
                alarm.U0 = Measuring.GetU(Common.TOWORD(buffer[0x2f], buffer[0x2e]), this._device.TN).ToString("F2");
                alarm.U1 = Measuring.GetU(Common.TOWORD(buffer[0x31], buffer[0x30]), this._device.TN).ToString("F2");
                alarm.U2 = Measuring.GetU(Common.TOWORD(buffer[0x33], buffer[50]), this._device.TN).ToString("F2");
                // Un is scaled with TNNP, while the other voltages use TN.
                alarm.Un = Measuring.GetU(Common.TOWORD(buffer[0x35], buffer[0x34]), this._device.TNNP).ToString("F2");
                
                // Bytes 0x36 and 0x37 each become an eight-bit BitArray that BitsToString turns
                // into text.
                byte[] inSignals1 = new byte[] { buffer[0x36] };
                byte[] inSignals2 = new byte[] { buffer[0x37] };
                alarm.inSignals1 = Common.BitsToString(new BitArray(inSignals1));
                alarm.inSignals2 = Common.BitsToString(new BitArray(inSignals2));
                return alarm;
            }
        }

        /// <summary>
        /// Output relay settings: 16 words holding 8 relays of two words each, in relay order.
        /// </summary>
        public class COutputRele : ICollection, IEnumerable
        {
            /// <summary>
            /// Размер коллекции
            /// </summary>
            public const int LENGTH = 16;

            /// <summary>
            /// Количество выходных реле
            /// </summary>
            public const int COUNT = 8;

            #region [Private fields]

            /// <summary>
            /// Коллекция выходный реле
            /// </summary>
            private List<OutputReleItem> _releList = new List<OutputReleItem>(COUNT);

            #endregion [Private fields]
            /// <summary>
            /// Инициализация новой коллекции
            /// </summary>
            public COutputRele()
            {
                // Starting from an all-zero buffer gives eight relays with zero words, so the
                // indexer and ToUshort work before any read.
                this.SetBuffer(new UInt16[LENGTH]);
            }

            /// <summary>
            /// Количество выходных реле
            /// </summary>
            [DisplayName("Количество")]
            public int Count => this._releList.Count;

            /// <summary>
            /// Реинициализация коллекции выходных реле
            /// </summary>
            /// <param name="values"></param>
            public void SetBuffer(UInt16[] values)
            {
                // The list is cleared before the length check, so a buffer of the wrong length
                // leaves the collection empty and throws.
                _releList.Clear();
                if (values.Length != LENGTH)
                {
                    throw new ArgumentOutOfRangeException("Rele values", LENGTH, "Output rele length must be 16");
                }
                // Words i and i+1 form relay i/2; for example, words 4 and 5 become relay 2.
                for (int i = 0; i < LENGTH; i += 2)
                {
                    _releList.Add(new OutputReleItem(values[i], values[i + 1]));
                }
            }

            /// <summary>
            /// Сериализация класса в UInt16 массив
            /// </summary>
            public UInt16[] ToUshort()
            {
                // Exactly COUNT items are packed, in list order; items appended past the eighth by
                // Add are not written.
                UInt16[] result = new UInt16[LENGTH];
                for (int i = 0; i < COUNT; i++)
                {
                    result[i * 2] = this._releList[i].Value[0];
                    result[i * 2 + 1] = this._releList[i].Value[1];
                }
                return result;
            }

            /// <summary>
            /// Индексатор класса
            /// </summary>
            public OutputReleItem this[int i]
            {
                get { return this._releList[i]; }
                // Setting replaces the item object; ToUshort then reads the new item's words.
                set { this._releList[i] = value; }
            }

            /// <summary>
            /// Appends after the items SetBuffer created, so Count grows beyond eight.
            /// </summary>
            public void Add(OutputReleItem item)
            {
                _releList.Add(item);
            }
            
            #region [ICollection_Members]
            public void CopyTo(Array array, int index)
            {
                //Не реализуется
            }

            [Browsable(false)]
            public bool IsSynchronized => false;

            [Browsable(false)]
            public object SyncRoot => this;
            
            #endregion [ICollection_Members]
            #region [IEnumerable_Members]
            public IEnumerator GetEnumerator()
            {
                return _releList.GetEnumerator();
            }
            #endregion [IEnumerable_Members]
        }

        /// <summary>
        /// One relay: the high byte of the first word is the blinker flag and its low byte is the
        /// signal index; the second word holds the impulse duration.
        /// </summary>
        public class OutputReleItem
        {
            #region [Private fields]

            private UInt16 _hiWord;

            private UInt16 _loWord;

            #endregion [Private fields]
            /// <summary>
            /// Заголовочная строка
            /// </summary>
            public override string ToString()
            {
                return "Выходное реле";
            }

            #region [Properties]

            /// <summary>
            /// Значения в словном виде
            /// </summary>
            [XmlAttribute("Значения")]
            [DisplayName("Значения")]
            [Description("Данные в словном виде")]
            [Category("Словный вид")]
            [Editor(typeof(RussianCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public UInt16[] Value
            {
                // The getter builds a new array on each call, so changing its elements does not
                // change the relay; the setter reads the first two elements only.
                get { return new UInt16[2] { this._hiWord, this._loWord }; }
                set
                {
                    this._hiWord = value[0];
                    this._loWord = value[1];
                }
            }
            #endregion [Properties]

            #region [ctor's]
            /// <summary>
            /// Инициализация нового выходного реле
            /// </summary>
            public OutputReleItem()
            {
            }
            /// <summary>
            /// Инициализация нового выходного реле
            /// </summary>
            public OutputReleItem(UInt16 hiWord, UInt16 loWord)
            {
                this.SetItem(hiWord, loWord);
            }
            #endregion [ctor's]

            /// <summary>
            /// Установка нового выходного реле
            /// </summary>
            public void SetItem(UInt16 hiWord, UInt16 loWord)
            {
                this._hiWord = hiWord;
                this._loWord = loWord;
            }

            [XmlIgnore]
            [Browsable(false)]
            public bool IsBlinker
            {
                get
                {
                    // Any nonzero high byte counts as a blinker; the setter writes 0xFF or 0 there
                    // and keeps the signal byte, so 0x0112 set to false becomes 0x0012.
                    return Common.HIBYTE(this._hiWord) != 0;
                }
                set
                {
                    if (value)
                    {
                        this._hiWord = Common.TOWORD(0xff, Common.LOBYTE(this._hiWord));
                    }
                    else
                    {
                        this._hiWord = Common.TOWORD(0, Common.LOBYTE(this._hiWord));
                    }
                }
            }

            [XmlAttribute("Тип")]
            [DisplayName("Тип")]
            [Description("Тип сигнала реле")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BlinkerTypeConverter))]
            public string Type
            {
                // Text view of IsBlinker; the setter accepts only "Блинкер" or "Повторитель" and
                // throws ArgumentException for any other text.
                get
                {
                    string result = "";
                    result = this.IsBlinker ? "Блинкер" : "Повторитель";
                    return result;
                }
                set
                {
                    if ("Блинкер" == value)
                    {
                        this.IsBlinker = true;
                    }
                    else if ("Повторитель" == value)
                    {
                        this.IsBlinker = false;
                    }
                    else
                    {
                        throw new ArgumentException("Rele type undefined", "Type");
                    }
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public byte SignalByte
            {
                get
                {
                    return Common.LOBYTE(this._hiWord);
                }
                set
                {
                    // Replaces the low byte of the first word and keeps the blinker byte.
                    this._hiWord = Common.TOWORD(Common.HIBYTE(this._hiWord), value);
                }
            }

            [XmlAttribute("Сигнал")]
            [DisplayName("Вид")]
            [Description("Вид сигнала реле")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(AllSignalsTypeConverter))]
            public string SignalString
            {
                get
                {
                    // An index beyond the signal list shows the list's last entry instead of
                    // throwing.
                    string result = Strings.All[Strings.All.Count - 1];
                    if (Common.LOBYTE(this._hiWord) < Strings.All.Count)
                    {
                        result = Strings.All[Common.LOBYTE(this._hiWord)];
                    }
                    return result;
                }
                set
                {
                    // A text not in Strings.All gives IndexOf -1, which the byte cast turns into
                    // 255; the getter then shows the last entry if the list has 255 entries or
                    // fewer.
                    byte signal = (byte)Strings.All.IndexOf(value);
                    this._hiWord = Common.TOWORD(Common.HIBYTE(this._hiWord), signal);
                }
            }

            [XmlAttribute("Импульс")]
            [DisplayName("Импульс")]
            [Description("Длительность импульса реле")]
            [Category("Текстовый вид")]
            public ulong ImpulseUlong
            {
                get
                {
                    // Grid and XML view of the second word as a duration converted by
                    // Measuring.GetTime and SetTime; ImpulseUshort below gives the raw word.
                    return Measuring.GetTime(this._loWord);
                }
                set
                {
                    this._loWord = Measuring.SetTime(value);
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public UInt16 ImpulseUshort
            {
                get
                {
                    return this._loWord;
                }
                set
                {
                    this._loWord = value;
                }
            }
        }

        /// <summary>
        /// Output indicator settings with the same 16-word, 8-item layout as the relays; the second
        /// word of each item holds three reset flags instead of an impulse.
        /// </summary>
        public class COutputIndicator : ICollection, IEnumerable
        {
            private List<OutputIndicatorItem> _indList = new List<OutputIndicatorItem>(COUNT);
            /// <summary>
            /// Размер коллекции
            /// </summary>
            public const int LENGTH = 16;

            /// <summary>
            /// Количество индикаторов
            /// </summary>
            public const int COUNT = 8;
            public void Add(OutputIndicatorItem item)
            {
                _indList.Add(item);
            }
            #region [ICollection_Members]
            public void CopyTo(Array array, int index)
            {
                //Не реализуется
            }

            [Browsable(false)]
            public bool IsSynchronized => false;

            [Browsable(false)]
            public object SyncRoot => this;
            #endregion [ICollection_Members]
            #region [IEnumerable_Members]
            public IEnumerator GetEnumerator()
            {
                return _indList.GetEnumerator();
            }
            #endregion [IEnumerable_Members]

            /// <summary>
            /// Количество выходных индикаторов
            /// </summary>
            [DisplayName("Количество")]
            public int Count => this._indList.Count;

            /// <summary>
            /// Инициализация новой коллекции
            /// </summary>
            public COutputIndicator()
            {
                // Starting from an all-zero buffer gives eight indicators with zero words.
                this.SetBuffer(new UInt16[LENGTH]);
            }

            /// <summary>
            /// Реинициализация коллекции выходных индикаторов
            /// </summary>
            /// <param name="values"></param>
            public void SetBuffer(UInt16[] values)
            {
                // As with the relays, the list is emptied before the length check, so a wrong
                // length leaves the collection empty and throws.
                _indList.Clear();
                if (values.Length != LENGTH)
                {
                    throw new ArgumentOutOfRangeException("Output Indicator values", LENGTH, "Output indicator length must be 16");
                }
                for (int i = 0; i < LENGTH; i += 2)
                {
                    _indList.Add(new OutputIndicatorItem(values[i], values[i + 1]));
                }
            }

            /// <summary>
            /// Сериализация класса в UInt16 массив
            /// </summary>
            public UInt16[] ToUshort()
            {
                // Exactly COUNT items are packed; items appended by Add past the eighth are not
                // written.
                UInt16[] result = new UInt16[LENGTH];
                for (int i = 0; i < COUNT; i++)
                {
                    result[i * 2] = this._indList[i].Value[0];
                    result[i * 2 + 1] = this._indList[i].Value[1];
                }
                return result;
            }

            /// <summary>
            /// Индексатор класса
            /// </summary>
            public OutputIndicatorItem this[int i]
            {
                get { return this._indList[i]; }
                set { this._indList[i] = value; }
            }
        }

        /// <summary>
        /// One indicator: the first word has the same blinker byte and signal byte as a relay, and
        /// bits 0 to 2 of the second word are the reset flags.
        /// </summary>
        public class OutputIndicatorItem
        {
            #region [Private fields]

            private UInt16 _hiWord;

            private UInt16 _loWord;

            #endregion [Private fields]
            /// <summary>
            /// Заголовочная строка
            /// </summary>
            public override string ToString()
            {
                return "Выходной индикатор";
            }

            #region [Properties]

            /// <summary>
            /// Значения в словном виде
            /// </summary>
            [XmlAttribute("Значения")]
            [DisplayName("Значения")]
            [Description("Данные в словном виде")]
            [Category("Словный вид")]
            [Editor(typeof(RussianCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public UInt16[] Value => new UInt16[2] { this._hiWord, this._loWord };

            #endregion [Properties]

            #region [ctor's]
            /// <summary>
            /// Инициализация новой выходного индикатора
            /// </summary>
            public OutputIndicatorItem()
            {
            }
            /// <summary>
            /// Инициализация новой выходного индикатора
            /// </summary>
            public OutputIndicatorItem(UInt16 hiWord, UInt16 loWord)
            {
                this.SetItem(hiWord, loWord);
            }
            #endregion [ctor's]

            /// <summary>
            /// Установка нового выходного индикатора
            /// </summary>
            public void SetItem(UInt16 hiWord, UInt16 loWord)
            {
                this._hiWord = hiWord;
                this._loWord = loWord;
            }

            [XmlIgnore]
            [Browsable(false)]
            public bool IsBlinker
            {
                get
                {
                    // Any nonzero high byte means blinker; the setter writes 0xFF or 0 and keeps
                    // the signal byte.
                    return Common.HIBYTE(this._hiWord) != 0;
                }
                set
                {
                    if (value)
                    {
                        this._hiWord = Common.TOWORD(0xff, Common.LOBYTE(this._hiWord));
                    }
                    else
                    {
                        this._hiWord = Common.TOWORD(0, Common.LOBYTE(this._hiWord));
                    }
                }
            }

            [XmlAttribute("Тип")]
            [DisplayName("Тип")]
            [Description("Тип сигнала индикатора")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BlinkerTypeConverter))]
            public string Type
            {
                get
                {
                    string result = "";
                    result = this.IsBlinker ? "Блинкер" : "Повторитель";
                    return result;
                }
                set
                {
                    if ("Блинкер" == value)
                    {
                        this.IsBlinker = true;
                    }
                    else if ("Повторитель" == value)
                    {
                        this.IsBlinker = false;
                    }
                    else
                    {
                        // Any text other than the two type names throws.
                        throw new ArgumentException("Rele type undefined", "Type");
                    }
                }
            }

            [XmlIgnore]
            [Browsable(false)]
            public byte SignalByte
            {
                get
                {
                    return Common.LOBYTE(this._hiWord);
                }
                set
                {
                    this._hiWord = Common.TOWORD(Common.HIBYTE(this._hiWord), value);
                }
            }

            [XmlAttribute("Сигнал")]
            [DisplayName("Вид")]
            [Description("Вид сигнала индикатора")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(AllSignalsTypeConverter))]
            public string SignalString
            {
                get
                {
                    // An out-of-range signal index shows the list's last entry.
                    string result = Strings.All[Strings.All.Count - 1];
                    if (Common.LOBYTE(this._hiWord) < Strings.All.Count)
                    {
                        result = Strings.All[Common.LOBYTE(this._hiWord)];
                    }
                    return result;
                }
                set
                {
                    // Unknown text becomes byte 255 through the cast of IndexOf's -1.
                    byte signal = (byte)Strings.All.IndexOf(value);
                    this._hiWord = Common.TOWORD(Common.HIBYTE(this._hiWord), signal);
                }
            }

            [XmlAttribute("Индикация")]
            [DisplayName("Сигнал индикации")]
            [Description("Сигнал 'сброс индикации'")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool Indication
            {
                // Indication is bit 0, Alarm bit 1 and System bit 2 of the second word; each
                // setter changes only its own bit, so 0x0005 reads as Indication and System true,
                // Alarm false.
                get { return (this._loWord & 1) != 0; }
                set
                {
                    this._loWord = value ? (UInt16)(this._loWord | 1) : (UInt16)(this._loWord & ~1);
                }
            }

            [XmlAttribute("Авария")]
            [DisplayName("Ж. аварий")]
            [Description("Сигнал 'сброс журнала аварий'")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool Alarm
            {
                get { return (this._loWord & 2) != 0; }
                set
                {
                    this._loWord = value ? (UInt16)(this._loWord | 2) : (UInt16)(this._loWord & ~2);
                }
            }

            [XmlAttribute("Система")]
            [DisplayName("Ж. системы")]
            [Description("Сигнал 'сброс журнала системы'")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool System
            {
                get { return (this._loWord & 4) != 0; }
                set
                {
                    this._loWord = value ? (UInt16)(this._loWord | 4) : (UInt16)(this._loWord & ~4);
                }
            }
        }
        /// <summary>
        /// External defense settings: 48 words holding 8 defenses of 6 words each.
        /// </summary>
        public class CExternalDefenses : ICollection, IEnumerable
        {
            /// <summary>
            /// Размер коллекции
            /// </summary>
            public const int LENGTH = 48;

            /// <summary>
            /// Количество внешних защит
            /// </summary>
            public const int COUNT = 8;

            #region [Private fields]

            /// <summary>
            /// Коллекция внешних защит
            /// </summary>
            private List<ExternalDefenseItem> _defenseList = new List<ExternalDefenseItem>(8);

            #endregion [Private fields]
            /// <summary>
            /// Инициализация новой коллекции
            /// </summary>
            public CExternalDefenses()
            {
                // An all-zero buffer gives eight defenses with zero words.
                this.SetBuffer(new UInt16[LENGTH]);
            }
            #region [IEnumerable_Members]
            public void Add(ExternalDefenseItem item)
            {
                _defenseList.Add(item);
            }
            #endregion [IEnumerable_Members]
            /// <summary>
            /// Реинициализация коллекции внешних защит
            /// </summary>
            /// <param name="buffer"></param>
            public void SetBuffer(UInt16[] buffer)
            {
                // The list is cleared before the length check, so a buffer other than 48 words
                // leaves the collection empty and throws.
                this._defenseList.Clear();
                if (buffer.Length != LENGTH)
                {
                    throw new ArgumentOutOfRangeException("External defense values", LENGTH, "External defense length must be 48");
                }
                // Each six-word slice is copied into its own new array, so the items share no
                // storage with the buffer; defense k gets words 6k to 6k+5, so defense 3 gets
                // words 18 to 23.
                for (int i = 0; i < LENGTH; i += 6)
                {
                    UInt16[] defenseBytes = new UInt16[6];
                    Array.ConstrainedCopy(buffer, i, defenseBytes, 0, 6);
                    this._defenseList.Add(new ExternalDefenseItem(defenseBytes));
                }
            }

            /// <summary>
            /// Количество внешних защит
            /// </summary>
            [DisplayName("Количество")]
            public int Count => this._defenseList.Count;

            /// <summary>
            /// Сериализация класса в UInt16 массив
            /// </summary>
            public UInt16[] ToUshort()
            {
                UInt16[] result = new UInt16[LENGTH];
                // Packs Count items rather than COUNT; with a ninth item appended by Add, its copy
                // would start at word 54 of a 48-word array and throw.
                for (int i = 0; i < Count; i++)
                {
                    Array.ConstrainedCopy(this._defenseList[i].Values, 0, result, i*6, 6);
                }
                return result;
            }

            /// <summary>
            /// Индексатор класса
            /// </summary>
            public ExternalDefenseItem this[int i]
            {
                get { return this._defenseList[i]; }
                // Setting replaces the whole defense item at that position.
                set { this._defenseList[i] = value; }
            }
            #region [ICollection_Members]
            public void CopyTo(Array array, int index)
            {
                //Не реализуется
            }

            [Browsable(false)]
            public bool IsSynchronized => false;

            [Browsable(false)]
            public object SyncRoot => this;
            #endregion [ICollection_Members]
            #region [IEnumerable_Members]
            public IEnumerator GetEnumerator()
            {
                return this._defenseList.GetEnumerator();
            }
            #endregion [IEnumerable_Members] 
        }

        public partial class ExternalDefenseItem
        {
            /// <summary>
            /// Размер коллекции
            /// </summary>
            public const int LENGTH = 6;
            /// <summary>
            /// Инициализация новой внешней защиты
            /// </summary>
            public ExternalDefenseItem()
            {
            }
            /// <summary>
            /// Инициализация новой внешней защиты
            /// </summary>
            /// <param name="buffer"></param>
            public ExternalDefenseItem(UInt16[] buffer)
            {
                this.SetItem(buffer);
            }
            /// <summary>
            /// Заголовочная строка
            /// </summary>
            public override string ToString()
            {
                return "Внешняя защита";
            }

            #region [Private fields]

            /// <summary>
            /// Starts as six zero words; SetItem replaces this array with the one it is given.
            /// </summary>
            private UInt16[] _values = new UInt16[LENGTH];

            #endregion [Private fields]
            #region [Properties]

            /// <summary>
            /// Значения в словном виде
            /// </summary>
            [XmlAttribute("Значения")]
            [DisplayName("Значения")]
            [Description("Данные в словном виде")]
            [Category("Словный вид")]
            [Editor(typeof(RussianCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
            public UInt16[] Values
            {
                // The getter returns the stored array itself, so changing its elements changes the
                // defense; the setter checks the length and stores the given array without copying
                // it.
                get { return this._values; }
                set { this.SetItem(value); }
            }

            /// <summary>
            /// Установка новой внешней защиты
            /// </summary>
            /// <param name="buffer"></param>
            public void SetItem(UInt16[] buffer)
            {
                // Only a six-word array is accepted; any other length throws and leaves the
                // previous words in place.
                if (buffer.Length != LENGTH)
                {
                    throw new ArgumentOutOfRangeException("External defense item value", LENGTH, "External defense item length must be 6");
                }
                this._values = buffer;
            }
            #endregion [Properties]

            [XmlAttribute("Режим")]
            [DisplayName("Режим")]
            [Description("Режим работы защиты")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(ModeTypeConverter))]
            public string Mode
            {
                get
                {
                    // The mode is bits 0 to 2 of word 0 as GetBits reads them; a value past the
                    // end of ModesExternal shows the list's last entry.
                    ushort num = Common.GetBits(this._values[0], 0, 1, 2);
                    if (num >= Strings.ModesExternal.Count)
                    {
                        num = (byte) (Strings.ModesExternal.Count - 1);
                    }
                    return Strings.ModesExternal[num];
                }
                set
                {
                    // The list index of the given text is written into bits 0 to 2 of word 0
                    // through SetBits.
                    this._values[0] = Common.SetBits(this._values[0], (ushort) Strings.ModesExternal.IndexOf(value), 0, 1, 2);
                }
            }

            [XmlAttribute("Сброс")]
            [DisplayName("Сброс")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool Reset
            {
                // Reset is bit 13 (0x0d) of word 0, handled through GetBit and SetBit.
                get { return Common.GetBit(this._values[0], 0x0d); }
                set
                {
                    this._values[0] = Common.SetBit(this._values[0], 0x0d, value);
                }
            }

            [XmlAttribute("АВР")]
            [DisplayName("АВР")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool AVR
            {
                // AVR is bit 5 (0x20); APV, UROV and APV_Return below are bits 6, 7 and 15, and
                // each setter changes only its own bit, so word 0x2061 reads as Reset, AVR and APV
                // true and UROV false.
                get { return (this._values[0] & 0x20) != 0; }
                set
                {
                    this._values[0] = value ? (UInt16) (this._values[0] | 0x20) : (UInt16) (this._values[0] & ~0x20);
                }
            }

            [XmlAttribute("АПВ")]
            [DisplayName("АПВ")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool APV
            {
                get { return (this._values[0] & 0x40) != 0; }
                set
                {
                    this._values[0] = value ? (UInt16) (this._values[0] | 0x40) : (UInt16) (this._values[0] & ~0x40);
                }
            }

            [XmlAttribute("УРОВ")]
            [DisplayName("УРОВ")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool UROV
            {
                get { return (this._values[0] & 0x80) != 0; }
                set
                {
                    this._values[0] = value ? (UInt16) (this._values[0] | 0x80) : (UInt16) (this._values[0] & ~0x80);
                }
            }

            [XmlAttribute("Возврат_АПВ")]
            [DisplayName("АПВ возврата")]
            [Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool APV_Return
            {
                get { return (this._values[0] & 0x8000) != 0; }
                set
                {
                    this._values[0] = value ? (UInt16) (this._values[0] | 0x8000) : (UInt16) (this._values[0] & ~0x8000);
                }
            }
        }
    }
}
