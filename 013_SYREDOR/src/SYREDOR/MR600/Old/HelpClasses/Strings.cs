/*
 * Holds the fixed Russian text lists used for an MR600 relay's signals, modes, voltage types and
 * journal messages, decodes that device's oscilloscope record, and offers several of the lists as
 * drop-down choices. Oscilloscope sets the base class's sizes and channel names in Initialize.
 * CreateJournal then turns the raw settings and journal buffers into a timestamp string and a
 * keyed dictionary stored in _journal. PrepareData reads the transformer ratios and device name
 * back from that dictionary before it scales each 10-byte sample into analog, discrete and
 * ComTrade arrays, so _journal must be filled before PrepareData runs. The TypeConverter classes
 * at the end each give one list to a property editor as a closed set of values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Unicon.Common.Connection;

namespace SYREDOR.MR600.Old.HelpClasses
{  
    /// <summary>
    /// Static text tables. Every property builds a new list on each read, so a caller can change
    /// the list it gets without affecting any other caller. Entries are positional: inserting or
    /// removing one shifts the index of every later entry.
    /// </summary>
    public class Strings
    {
        /// <summary>
        /// After the first few entries, names come in pairs with the "Инв." form first, so adding a
        /// single entry would misalign every pair after it. AllSignalsTypeConverter shows this list
        /// as its choices.
        /// </summary>
        public static List<string> All
        {
            get
            {
                return new List<string>(new string[] {"Нет", "Резерв Инв.", "Резерв","Осн. уставки","Резерв. уставки",
                "Неисправность Инв.", "Неисправность", "Сигнализация Инв.",  "Сигнализация", "Авария Инв.", "Авария", "Земля Инв.", "Земля", "U < 5В Инв.", "U < 5В", 
                "40>F>60 Гц Инв.", "40>F>60 Гц", "Д1 Инв.", "Д1", "Д2 Инв.", "Д2", "Д3 Инв.", "Д3", "Д4 Инв.", "Д4", "Д5 Инв.", "Д5", "Д6 Инв.", "Д6", 
                "Д7 Инв.", "Д7", "Д8 Инв.", "Д8", "Л1 Инв.", "Л1", "Л2 Инв.", "Л2", "Л3 Инв.", "Л3", "Л4 Инв.", "Л4", "Л5 Инв.", "Л5", "Л6 Инв.", "Л6", "Л7 Инв.", "Л7", 
                "Л8 Инв.", "Л8", "U> ИО Инв.", "U> ИО", "U> Инв.", "U>", "U>> ИО Инв.", "U>> ИО", "U>> Инв.", "U>>", "U>>> ИО Инв.", "U>>> ИО", "U>>> Инв.", "U>>>",
                "U>>>> ИО Инв.", "U>>>> ИО", "U>>>> Инв.", "U>>>>", "U< ИО Инв.", "U< ИО", "U< Инв.", "U<", "U<< ИО Инв.", "U<< ИО", "U<< Инв.", "U<<", 
                "U<<< ИО Инв.", "U<<< ИО", "U<<< Инв.", "U<<<", "U<<<< ИО Инв.", "U<<<< ИО", "U<<<< Инв.", "U<<<<", 
                "U0> ИО Инв.", "U0> ИО", "U0> Инв.", "U0>", "U0>> ИО Инв.", "U0>> ИО", "U0>> Инв.", "U0>>", "U0>>> ИО Инв.", "U0>>> ИО", "U0>>> Инв.", "U0>>>", "U0>>>> ИО Инв.", "U0>>>> ИО", "U0>>>> Инв.", "U0>>>>", 
                "U1< ИО Инв.", "U1< ИО", "U1< Инв.",
                "U1<", "U1<< ИО Инв.", "U1<< ИО", "U1<< Инв.", "U1<<", 
                "U2> ИО Инв.", "U2> ИО", "U2> Инв.", "U2>", "U2>> ИО Инв.", "U2>> ИО", "U2>> Инв.", "U2>>", 
                "F> ИО Инв.", "F> ИО", "F> Инв.", "F>", "F>> ИО Инв.", "F>> ИО", "F>> Инв.", "F>>", "F>>> ИО Инв.", "F>>> ИО", "F>>> Инв.", "F>>>", "F>>>> ИО Инв.", "F>>>> ИО", "F>>>> Инв.", "F>>>>", 
                "F< ИО Инв.", "F< ИО", "F< Инв.","F<", "F<< ИО Инв.", "F<< ИО", "F<< Инв.", "F<<", "F<<< ИО Инв.", "F<<< ИО", "F<<< Инв.", "F<<<", "F<<<< ИО Инв.", "F<<<< ИО", "F<<<< Инв.", "F<<<<", 
                "ВЗ-1 Инв.", "ВЗ-1", "ВЗ-2 Инв.", "ВЗ-2", "ВЗ-3 Инв.",
                "ВЗ-3", "ВЗ-4 Инв.", "ВЗ-4", "ВЗ-5 Инв.", "ВЗ-5", "ВЗ-6 Инв.", "ВЗ-6", "ВЗ-7 Инв.", "ВЗ-7", "ВЗ-8 Инв.", "ВЗ-8", "ВЛС1 Инв.", "ВЛС1", "ВЛС2 Инв.", "ВЛС2", "ВЛС3 Инв.",
                "ВЛС3", "ВЛС4 Инв.", "ВЛС4", "ВЛС5 Инв.", "ВЛС5", "ВЛС6 Инв.", "ВЛС6", "ВЛС7 Инв.", "ВЛС7", "ВЛС8 Инв.", "ВЛС8",
                "ВЗ-1 Возврат Инв.", "ВЗ-1 Возврат", "ВЗ-2 Возврат Инв", "ВЗ-2 Возврат", "ВЗ-3 Возврат Инв", "ВЗ-3 Возврат", "ВЗ-4 Возврат Инв", "ВЗ-4 Возврат",
                "ВЗ-5 Возврат Инв", "ВЗ-5 Возврат", "ВЗ-6 Возврат Инв", "ВЗ-6 Возврат", "ВЗ-7 Возврат Инв", "ВЗ-7 Возврат", "ВЗ-8 Возврат Инв", "ВЗ-8 Возврат", 
                "F< Возврат Инв", "F< Возврат", "F<< Возврат Инв", "F<< Возврат", "F<<< Возврат Инв", "F<<< Возврат", "F<<<<  Возврат Инв", "F<<<< Возврат",
                "XXXXX" });
            }
        }     

        /// <summary>
        /// "Нет", the Д1–Д8 pairs and "XXXXX"; External and Logic begin with the same entries in
        /// the same order.
        /// </summary>
        public static List<string> Diskret
        {
            get 
            {
                return new List<string>(new string[] { "Нет", "Д1 Инв.", "Д1", "Д2 Инв.", "Д2", "Д3 Инв.", "Д3", "Д4 Инв.",
                "Д4", "Д5 Инв.", "Д5", "Д6 Инв.", "Д6", "Д7 Инв.", "Д7", "Д8 Инв.", "Д8", "XXXXX" });
            }
        }

        /// <summary>
        /// Damage-code texts, with "Нет сообщений" at index 0 and "XXXXX" last, like the
        /// damage-type list below.
        /// </summary>
        public static List<string> AlarmJournalDamageCode
        {
            get
            {
                return new List<string>(new string[] { "Нет сообщений", "ВЗ-1", "ВЗ-2", "ВЗ-3", "ВЗ-4",
                "ВЗ-5", "ВЗ-6", "ВЗ-7", "ВЗ-8",  "U>", "U>>", "U>>>", "U>>>>", "U<", "U<<", "U<<<", "U<<<<",
                "U0>", "U0>>", "U0>>>", "U0>>>>", "U1<", "U1<<", "U2>", "U2>>", "F>", "F>>",
                "F>>>", "F>>>>", "F<", "F<<", "F<<<", "F<<<<", "XXXXX" });
            }
        }

        public static List<string> AlarmJournalDamageType
        {
            get
            {
                return new List<string>(new string[] { "Нет сообщений", "F", "Uo", "Ua",
                "Ub", "Uc", "Uab", "Ubc", "Uca", "U0", "U1", "U2", "XXXXX" });
            }
        }

        /// <summary>
        /// Repeated texts such as "Ошибка хранения данных" and "Сообщения нет" are kept as separate
        /// entries, so each holds its own position; merging duplicates would shift everything after
        /// them.
        /// </summary>
        public static List<string> SystemJournal
        {
            get
            {
                return new List<string>(new string[]
                {
                    "Журнал пуст",
                    "Ошибка хранения данных",
                    "Ошибка хранения данных",
                    "Неисправность вн. шины",
                    "Вн. шина исправна",
                    "Температура выше нормы",
                    "Температура в норме",
                    "Температура ниже нормы",
                    "Температура в норме",
                    "МСА неисправен",
                    "МСА исправен",
                    "МРВ1 неисправен",
                    "МРВ1 исправен",
                    "МРВ2 неисправен",
                    "МРВ2 исправен",
                    "МСД неисправен",
                    "МСД исправен",
                    "Ошибка контрольной суммы уставок",
                    "Ошибка контрольной суммы данных",
                    "Ошибка контрольной суммы данных",
                    "Ошибка журнала системы",
                    "Ошибка журнала аварий",
                    "Остановка часов",
                    "Сообщения нет",
                    "Сообщения нет",
                    "МЕНЮ уставки изменены",
                    "Пароль изменен",
                    "Сброс журнала системы",
                    "Сброс журнала аварий",
                    "Сброс ресурса выключателя",
                    "Сброс индикации",
                    "Сообщения нет",
                    "СДТУ - уставки изменены",
                    "Ошибка задающего генератора",
                    "Рестарт устройства",
                    "Устройство выключено",
                    "Устройство включено",
                    "Сообщения нет",
                    "МЕНЮ - Сброс осциллографа",
                    "СДТУ - Сброс осциллографа",
                    "Внешняя неисправность",
                    "Нет внешней неисправности",
                    "Частота вне диапазона",
                    "Частота в норме",
                    "Нет напряжения",
                    "Напряжение в норме",
                    "Небаланс АЦП",
                    "Баланс АЦП в норме",
                    "Несимметрия напряжения",
                    "Симметрия напряжения",
                    "Основные уставки",
                    "Резервные уставки",
                    "Внеш. резервные уставки",
                    "Сообщения нет",
                    "Меню-основные уставки",
                    "Меню-резервные уставки",
                    "СДТУ-основные уставки",
                    "СДТУ-резервные уставки",
                    "XXXXX",
                });
            }
        }

        /// <summary>
        /// Unlike the other lists, this one has no "Нет" at the start and no "XXXXX" at the end.
        /// Several names keep a trailing space ("U&gt; "), so an exact comparison against these
        /// entries must include it.
        /// </summary>
        public static List<string> Output
        {
            get
            {
                return new List<string>(new string[]{"Д1", "Д2", "Д3", "Д4", "Д5", "Д6", "Д7", "Д8", "Л1", "Л2", 
                "Л3", "Л4", "Л5", "Л6", "Л7", "Л8", "U> ИО", "U> ", "U>> ИО", "U>> ", "U>>> ИО", 
                "U>>> ", "U>>>> ИО", "U>>>> ", "U< ИО", "U< ", "U<< ИО", "U<< ", 
                "U<<< ИО", "U<<< ", "U<<<< ИО", "U<<<< ", "U0> ИО", "U0> ", "U0>> ИО", "U0>> ", 
                "U0>>> ИО", "U0>>> ", "U0>>>> ИО", "U0>>>> ", "U1< ИО","U1< ", "U1<< ИО", "U1<< ", 
                "U2> ИО", "U2> ", "U2>> ИО", "U2>> ", "F> ИО", "F> ", "F>> ИО", "F>> ", 
                "F>>> ИО", "F>>> ", "F>>>> ИО", "F>>>> ", "F< ИО", "F< ", "F<< ИО", "F<<", 
                "F<<< ИО", "F<<<", "F<<<< ИО", "F<<<< ", "ВЗ 1", "ВЗ 2", "ВЗ 3", "ВЗ 4", "ВЗ 5", "ВЗ 6", "ВЗ 7", "ВЗ 8" }); 
            }
        }


        /// <summary>
        /// Modes2 below is this list without "Контроль ИО", so from index 1 on the same index names
        /// different modes in the two lists.
        /// </summary>
        public static List<string> Modes
        {
            get 
            {
                return new List<string>(new string[] { "Выведено", "Контроль ИО", "Срабатывание", "Сигнализация",
                "Авария", "Осциллограф", "XXXXX" });
            }
        }

        public static List<string> Modes2
        {
            get
            {
                return new List<string>(new string[] { "Выведено", "Срабатывание", "Сигнализация",
                "Авария", "Осциллограф", "XXXXX" });
            }
        }

        public static List<string> ModesLight
        {
            get
            {
                return new List<string>(new string[] { "Выведено", "Введено", "XXXXX" });
            }
        }

        public static List<string> VoltageTypesU
        {
            get 
            {
                return new List<string>(new string[] { "Одно фазное", "Все фазные", "Одно линейное", "Все линейные", "XXXXX"});
            }
        }

        public static List<string> VoltageTypesU0
        {
            get
            {
                return new List<string>(new string[] { "Измеренное", "Рассчитанное", "XXXXX" });
            }
        }

        /// <summary>
        /// Only one real choice before the closing "XXXXX".
        /// </summary>
        public static List<string> VoltageTypesU12
        {
            get
            {
                return new List<string>(new string[] { "Рассчитанное", "XXXXX" });
            }
        }

        /// <summary>
        /// Same order as All from the Д pairs onward, but many direct names end in a space here
        /// ("U&gt; " against "U&gt;" in All), so text taken from one list won't match the other
        /// exactly.
        /// </summary>
        public static List<string> External
        {
            get
            {
                return new List<string>(new string[]{"Нет", "Д1 Инв.", "Д1", "Д2 Инв.", "Д2", "Д3 Инв.", "Д3", "Д4 Инв.", "Д4", "Д5 Инв.", "Д5", "Д6 Инв.", "Д6", "Д7 Инв.", "Д7", "Д8 Инв.", "Д8", 
                "Л1 Инв.", "Л1", "Л2 Инв.", "Л2", "Л3 Инв.", "Л3", "Л4 Инв.", "Л4", "Л5 Инв.", "Л5", "Л6 Инв.", "Л6", "Л7 Инв.", "Л7", "Л8 Инв.", "Л8", 
                "U> ИО Инв.", "U> ИО", "U> Инв.", "U> ", "U>> ИО Инв.", "U>> ИО", "U>> Инв.", "U>> ", 
                "U>>> ИО Инв.", "U>>> ИО", "U>>> Инв.", "U>>> ", "U>>>> ИО Инв.", "U>>>> ИО", "U>>>> Инв.", "U>>>> ", 
                "U< ИО Инв.", "U< ИО", "U< Инв.", "U< ", "U<< ИО Инв.", "U<< ИО", "U<< Инв.", "U<< ", 
                "U<<< ИО Инв.", "U<<< ИО", "U<<< Инв.", "U<<< ", "U<<<< ИО Инв.", "U<<<< ИО", "U<<<< Инв.", "U<<<< ",
                "U0> ИО Инв.", "U0> ИО", "U0> Инв.", "U0> ", 
                "U0>> ИО Инв.", "U0>> ИО", "U0>> Инв.", "U0>> ", 
                "U0>>> ИО Инв.", "U0>>> ИО", "U0>>> Инв.", "U0>>> ", 
                "U0>>>> ИО Инв.", "U0>>>> ИО", "U0>>>> Инв.", "U0>>>> ",
                "U1< ИО Инв.", "U1< ИО", "U1< Инв.", "U1< ", 
                "U1<< ИО Инв.", "U1<< ИО", "U1<< Инв.", "U1<< ",
                "U2> ИО Инв.", "U2> ИО", "U2> Инв.", "U2> ",
                "U2>> ИО Инв.", "U2>> ИО", "U2>> Инв.", "U2>> ",
                "F> ИО Инв.", "F> ИО", "F> Инв.", "F> ", 
                "F>> ИО Инв.", "F>> ИО", "F>> Инв.", "F>> ", 
                "F>>> ИО Инв.", "F>>> ИО", "F>>> Инв.", "F>>> ",
                "F>>>> ИО Инв.", "F>>>> ИО", "F>>>> Инв.", "F>>>> ",
                "F< ИО Инв.", "F< ИО", "F< Инв.", "F< ", 
                "F<< ИО Инв.", "F<< ИО", "F<< Инв.", "F<<", 
                "F<<< ИО Инв.", "F<<< ИО", "F<<< Инв.", "F<<<",
                "F<<<< ИО Инв.", "F<<<< ИО", "F<<<< Инв.", "F<<<< ",
                "XXXXX" });
            }
        }

        /// <summary>
        /// Diskret extended with the Л1–Л8 pairs, ahead of the same closing "XXXXX".
        /// </summary>
        public static List<string> Logic
        {
            get
            {
                return new List<string>(new string[] {"Нет", "Д1 Инв.", "Д1", "Д2 Инв.", "Д2", "Д3 Инв.", "Д3", "Д4 Инв.", "Д4", "Д5 Инв.", "Д5", "Д6 Инв.", "Д6", "Д7 Инв.", "Д7", "Д8 Инв.", "Д8", 
                "Л1 Инв.", "Л1", "Л2 Инв.", "Л2", "Л3 Инв.", "Л3", "Л4 Инв.", "Л4", "Л5 Инв.", "Л5", "Л6 Инв.", "Л6", "Л7 Инв.", "Л7", "Л8 Инв.", "Л8", "XXXXX" });
            }
        }
    }

    public class Oscilloscope : Devices.Oscilloscope
    {
        /// <summary>
        /// The device passed to the constructor, cast to MR600 so TN, TNNP, DeviceType and
        /// LoadInputSignals can be reached.
        /// </summary>
        private MR600 _device;

        public Oscilloscope(SYREDOR.Devices.Device device):base(device)
        {
            // The cast throws InvalidCastException when any other Device subclass is passed in.
            _device = (MR600)device;
        }

        /// <summary>
        /// base.Initialize runs first, so the values set below are the ones in effect afterwards.
        /// These counts must agree with PrepareData, which writes five analog rows and 17 discrete
        /// BitArrays.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            // Four measured voltages plus the "Авария" trace that PrepareData builds as analog row
            // 4.
            this._analogChannelsCnt = 5;
            // Sixteen bits from each sample's two discrete bytes, plus the marker that PrepareData
            // writes into index 16.
            this._diskretChannelsCnt = 17;
            this._exchangeCnt = 256;
            this._oscilloscopeSize = 0x8000;
            // _pointCount sizes every discrete BitArray in PrepareData and bounds its sample loop.
            this._pointCount = 0xCCC;
            this._oscJournal = new Devices.Device.slot(0x3800, 0x3818); //[14336] [14360]
            this._journalLength = 24;
            this.AnalogUChannels.Add("Ua");
            this.AnalogUChannels.Add("Ub");
            this.AnalogUChannels.Add("Uc");
            this.AnalogUChannels.Add("Uo");
            // "Авария" is both an analog and a discrete channel. PrepareData flips analog row 4
            // between -KoefShkaliU and +KoefShkaliU, and discrete row 16 between true and false,
            // at the same sample index.
            this.AnalogUChannels.Add("Авария");
            this.DiskretChannels.Add("Авария");
        }

        public override void LoadOscilloscopeSettings()
        {
            // The device's input signals are loaded before the base class loads the oscilloscope
            // settings.
            _device.LoadInputSignals();
            base.LoadOscilloscopeSettings();
        }

        /// <summary>
        /// Builds the result by appending characters from the last one down to the first, so "0011"
        /// becomes "1100". An empty input returns "", and null throws NullReferenceException at
        /// Length.
        /// </summary>
        public string Reverse(string revString)
        {
            string outstr = "";
            int k;
            for (k = revString.Length; k > 0; k--)
            {
                outstr = outstr + revString[k - 1].ToString();
            }
            return outstr;
        }

        /// <summary>
        /// Reads the odd bytes of the settings buffer into a date-time string for base.DateTime,
        /// then fills _journal from the journal buffer. PrepareData later parses some of these
        /// values back.
        /// </summary>
        public override void CreateJournal()
        {
            Dictionary<string, string> structure = new Dictionary<string, string>(14);
            MR600.CAlarmJournal ALARM_JOURNAL = new MR600.CAlarmJournal(this._device);
            // This local _BUF hides base._BUF. All formatting below reads the local array, while
            // base._BUF is filled by a second, identical TOBYTES call.
            byte[] _BUF = Common.TOBYTES(_oscSettings.Value, true);
            base._BUF = Common.TOBYTES(_oscSettings.Value, true);
            string time = "";
            // Walks bytes 7, 5 and 3, joining them with "-". For example, 21, 3 and 14 give
            // "21-03-14".
            for (int i = 7; i >= 3; i = i - 2)
            {
                // Values up to 9 get a leading zero; anything from 100 to 255 prints all three
                // digits, so the field width is not fixed.
                if (_BUF[i] > 9)
                {
                    if (i == 3)
                    {
                        time = time + _BUF[i].ToString();
                    }
                    else
                    {
                        time = time + _BUF[i].ToString() + "-";
                    }

                }
                else
                {
                    if (i == 3)
                    {
                        time = time + "0" + _BUF[i].ToString();
                    }
                    else
                    {
                        time = time + "0" + _BUF[i].ToString() + "-";
                    }
                }
            }
            // Three spaces separate the date part from the time part.
            time = time + "   ";
            // Walks bytes 9, 11, 13 and 15, joining them with ":". For example, 8, 5, 30 and 7
            // give "08:05:30:07".
            for (int i = 9; i <= 15; i = i + 2)
            {
                if (_BUF[i] > 9)
                {
                    if (i == 15)
                    {
                        time = time + _BUF[i].ToString();
                    }
                    else
                    {
                        time = time + _BUF[i].ToString() + ":";
                    }
                }
                else
                {
                    if (i == 15)
                    {
                        time = time + "0" + _BUF[i].ToString();
                    }
                    else
                    {
                        time = time + "0" + _BUF[i].ToString() + ":";
                    }

                }
            }
            base.DateTime = time;
            base.DeviceKtn = this._device.TN.ToString();
            base.DeviceKtnnp = this._device.TNNP.ToString();
            // The journal record uses fixed offsets: byte 8 holds the message, bytes 9–15 the
            // time, bytes 16 and 18 the code, and bytes 38 and 39 the discrete inputs.
            byte[] buffer = Common.TOBYTES(_journalBuffer, false);
            byte[] TIME = new byte[7];
            // ConstrainedCopy either copies all 7 bytes or throws, so a buffer shorter than 16
            // bytes never leaves TIME partly filled.
            Array.ConstrainedCopy(buffer, 9, TIME, 0, 7);
            structure.Add("Сообщение", ALARM_JOURNAL.GetMessage(buffer[8]));
            structure.Add("Дата-время", ALARM_JOURNAL.GetDateTime(TIME));
            structure.Add("Код", ALARM_JOURNAL.GetCode(buffer[16], buffer[18]));
            byte[] _lowerDiskret = new byte[] { buffer[38] };
            byte[] _higherDiskret = new byte[] { buffer[39] };
            // Each discrete byte becomes an 8-bit string through BitArray and BitsToString, and
            // Reverse then flips the order of whatever that string yields.
            structure.Add("Дискр.1-8", Reverse(Common.BitsToString(new System.Collections.BitArray(_lowerDiskret))));
            structure.Add("Дискр.8-16", Reverse(Common.BitsToString(new System.Collections.BitArray(_higherDiskret))));
            // These three keys must match the ContainsKey lookups in PrepareData exactly; if the
            // text differs, PrepareData silently keeps the device's current values.
            structure.Add("TН", this._device.TN.ToString());        
            structure.Add("TННП", _device.TNNP.ToString());
            structure.Add("Устройство", this._device.DeviceType.ToString());
            this._journal = structure;
        }

        protected override void PrepareData_OldVers(byte[] data)
        {
               
        }

        /// <summary>
        /// Restores the ratios and the device name from _journal, then decodes the raw sample
        /// buffer. Each 10-byte point holds four 16-bit analog words followed by two discrete
        /// bytes, and the loop fills analog, discrete and ComTrade rows in a fixed order.
        /// </summary>
        protected override void PrepareData(byte[] data)
        {
            this.Dev = "";
            if (_journal.ContainsKey("TН"))
            {
                // Double.Parse follows the current culture, as does the ToString in CreateJournal,
                // so the text parses on the same culture but can throw FormatException under
                // another culture.
                this._device.TN = Double.Parse(_journal["TН"]);
            }
            if (_journal.ContainsKey("TННП"))
            {
                this._device.TNNP = Double.Parse(_journal["TННП"]);
            }
            if (_journal.ContainsKey("Устройство"))
            {
                this.Dev = _journal["Устройство"];
            }
            this.DeviceName = Device.DeviceType.ToString();

            // Each point at or below c1Osc / freq_dor counts as before the trigger. For example,
            // with KoefZashiti = 4 the threshold is integer 3072. A KoefZashiti of 0 throws
            // DivideByZeroException at the first comparison.
            int c1Osc = 12288;  // количество точек до срабатывания
            int freq_dor = base.KoefZashiti;

            double ktn = this._device.TN; // читаем Ктн
            double ttnnp = this._device.TNNP;
            // A TNNP of 0 makes this double division give infinity or NaN instead of throwing.
            base.KoefU = ktn / ttnnp;
            // Full-scale voltage for the three phase channels; with TN = 100 it is 256 * 100 *
            // 1.41 = 36096.
            base.KoefShkaliU = 256 * ktn * 1.41;

            // A fresh set of 17 BitArrays is built on every call, so data from an earlier record
            // is not carried over.
            this._diskretData = new List<BitArray>();
            for (int i = 0; i < 17; i++)
            {
                this._diskretData.Add(new BitArray(_pointCount));
            }
            for (int i = 0; i < _pointCount - 1; i++)
            {
                // The indices restart at zero for each point: p walks the ComTradeData columns, o
                // walks the config rows, and d walks the analog rows.
                int o = 0;
                int s = 0;
                int p = 0;
                int d = 0;

                // The offset maps raw 0..65535 to about -K..+K. For example, raw 49152 gives
                // (49152 - 32768) / 32768 * K = 0.5K. data0 is a double, so the division is not
                // truncated.
                double data0 = BitConverter.ToUInt16(data, i * 10);
                this.ComTradeData[i][p++] = data0;
                // The config pair is a multiplier and an offset: raw * (K / 32768) - K equals the
                // scaled value computed two lines below. The pair is rewritten with the same
                // values at every point.
                this.ComTradeDataCfg[o][0] = (base.KoefShkaliU / 32768);
                this.ComTradeDataCfg[o++][1] = (-1) * base.KoefShkaliU;
                this._analogUData[d++][i] = (data0 - 32768) / 32768 * KoefShkaliU;

                data0 = BitConverter.ToUInt16(data, i * 10 + 2);
                this.ComTradeData[i][p++] = data0;
                this.ComTradeDataCfg[o][0] = (base.KoefShkaliU / 32768);
                this.ComTradeDataCfg[o++][1] = (-1) * base.KoefShkaliU;
                this._analogUData[d++][i] = (data0 - 32768) / 32768 * KoefShkaliU;
                
                data0 = BitConverter.ToUInt16(data, i * 10 + 4);
                this.ComTradeData[i][p++] = data0;
                this.ComTradeDataCfg[o][0] = (base.KoefShkaliU / 32768);
                this.ComTradeDataCfg[o++][1] = (-1) * base.KoefShkaliU;
                this._analogUData[d++][i] = (data0 - 32768) / 32768 * KoefShkaliU;
                
                data0 = BitConverter.ToUInt16(data, i * 10 + 6);
                this.ComTradeData[i][p++] = data0;
                // The fourth channel uses 5 * TNNP * 1.41 as its full scale instead of
                // KoefShkaliU, and d is not advanced because the marker below writes row 4
                // directly.
                this.ComTradeDataCfg[o][0] = (5 * ttnnp * 1.41 / 32768);
                this.ComTradeDataCfg[o++][1] = (-1) * 5 * ttnnp * 1.41;
                this._analogUData[d][i] = (data0 - 32768) / 32768 * 5 * ttnnp * 1.41;
               
                // The synthetic "Авария" trace sits at the negative full scale up to the trigger
                // threshold and at the positive full scale after it.
                if (i <= c1Osc / freq_dor)
                {
                    this._analogUData[4][i] = -KoefShkaliU;
                }
                else
                {
                    this._analogUData[4][i] = KoefShkaliU;
                }

                // ToInt16 reads bytes 8 and 9, but only the low 8 bits are tested. On a
                // little-endian machine those bits are byte 8, and they fill discrete rows 0–7 and
                // eight ComTrade columns.
                double data2 = BitConverter.ToInt16(data, i * 10 + 8);
                for (int j = 0; j < 8; j++)
                {
                    this._diskretData[j][i] = (((int)data2 >> j) & 1) == 0 ? false : true;
                    this.ComTradeData[i][p++] = (((int)data2 >> j) & 1) == 0 ? 0 : 1;
                }
                // This read starts at byte 9, so its low 8 bits are byte 9 and fill discrete rows
                // 8–15. The upper byte it also reads belongs to the next point and is ignored.
                double data3 = BitConverter.ToInt16(data, i * 10 + 9);
                for (int j = 0; j < 8; j++)
                {
                    this._diskretData[j + 8][i] = (((int)data3 >> j) & 1) == 0 ? false : true;
                    this.ComTradeData[i][p++] = (((int)data3 >> j) & 1) == 0 ? 0 : 1;
                }
                // Row 16 marks the pre-trigger part of the record as true, using the same
                // threshold as analog row 4.
                if (i <= c1Osc / freq_dor)
                {
                    this._diskretData[16][i] = true;
                }
                else
                {
                    this._diskretData[16][i] = false;
                }
            }
        }
    }

    /// <summary>
    /// StringConverter that turns a string property into a closed drop-down: both flags return
    /// true, so the editor offers only the listed values. The lists below include their "XXXXX"
    /// entry as a choice.
    /// </summary>
    public class AllSignalsTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return
                new TypeConverter.StandardValuesCollection(Strings.All);
        }
    }

    /// <summary>
    /// The only converter here whose choices are written inline rather than taken from Strings.
    /// </summary>
    public class BlinkerTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return
                new TypeConverter.StandardValuesCollection(new string[] { "Повторитель", "Блинкер" });
        }
    }

    /// <summary>
    /// Offers Strings.Modes, including "Контроль ИО"; Mode2TypeConverter offers the shorter Modes2,
    /// whose indices differ.
    /// </summary>
    public class ModeTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return
                new TypeConverter.StandardValuesCollection(Strings.Modes);
        }
    }

    /// <summary>
    /// Offers the two-state Strings.ModesLight plus its "XXXXX" entry.
    /// </summary>
    public class ModeLightTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return
                new TypeConverter.StandardValuesCollection(Strings.ModesLight);
        }
    }

    /// <summary>
    /// Offers Strings.External, whose trailing-space names differ from the names in All.
    /// </summary>
    public class ExternalDefensesTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return
                new TypeConverter.StandardValuesCollection(Strings.External);
        }
    }

    /// <summary>
    /// Offers Strings.Logic: the discrete and Л signals only.
    /// </summary>
    public class LogicTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return
                new TypeConverter.StandardValuesCollection(Strings.Logic);
        }
    }

    /// <summary>
    /// Offers Strings.Modes2. A value chosen here matches Modes by text, not by index.
    /// </summary>
    public class Mode2TypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return
                new TypeConverter.StandardValuesCollection(Strings.Modes2);
        }
    }
}
