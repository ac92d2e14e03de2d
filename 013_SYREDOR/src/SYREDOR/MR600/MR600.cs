/*
 * Models an MR600 relay device over Modbus. Each group of settings lives in a slot, a register
 * range whose Value is a ushort array, and typed properties read and write words of those arrays
 * either directly or through helper collections. Load methods queue slot reads, and
 * mb_CompleteExchange matches each finished query by base name plus DeviceNumber, converts the
 * read bytes to words, rebuilds the collections through SetBuffer and raises the matching event.
 * Save methods and Serialize first copy the collections back into the slot arrays with ToUshort
 * and only then write them. Journals are read one record per query, and each successful completion
 * queues the next record.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR600.Old.Forms;
using SYREDOR.MR600.Old.HelpClasses;
using SYREDOR.Forms.Old;
using SYREDOR.MR600.BSBGL;
using SYREDOR.MR600.Old.Osc;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.MR600.New;
using SYREDOR.MR600.New.Forms;
using SYREDOR.MR600.New.Configuration;
using SYREDOR.MR600.Old.Structures;
using SYREDOR.Forms.Properties;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;


namespace SYREDOR.MR600
{
    /// <summary>
    /// The MB setter must run before any exchange. It calls Init, which builds the journal slots,
    /// and it attaches mb_CompleteExchange, which is the only route by which load results reach the
    /// typed state held here.
    /// </summary>
    public class MR600 : Device, IDeviceView, INodeView, IDeviceVersion
    {
        #region [Constants]
        /// <summary>
        /// Upper bound for time settings. TIMELIMIT_ERROR_MSG states the same range [0 - 3000000]
        /// for messages shown on user input.
        /// </summary>
        public const ulong TIMELIMIT = 3000000;
        public const string TIMELIMIT_ERROR_MSG = "Введите число в диапазоне [0 - 3000000]";
        /// <summary>
        /// Number of system journal records. Init creates this many slots, and the record chain in
        /// mb_CompleteExchange stops queuing once the next index reaches this value.
        /// </summary>
        public const int SYSTEMJOURNAL_RECORD_CNT = 128;
        public const string JURNAL_CLEAR = "Журнал пуст";
        /// <summary>
        /// Number of alarm journal records. Besides sizing the alarm slots, its value 32 is reused
        /// in the external-defense packing code as half of the 64-word CExternalDefenses buffer.
        /// </summary>
        public const int ALARMJOURNAL_RECORD_CNT = 32;
        private const int INPUT_LOGIC_START = 8;
        private const int INPUT_LOGIC_COUNT = 8;
        #endregion
        #region [Private fields]
        /// <summary>
        /// Only the MR600(Modbus) constructor creates this object and the memory entities below, so
        /// they stay null when the parameterless constructor is used.
        /// </summary>
        private Mr600DeviceV2 _mr600DeviceV2;
        /// <summary>
        /// The discrete database entity starts at 0x1900, but the Forms getter moves its start
        /// address to 0x1800 when the converted device version is below 2.06.
        /// </summary>
        private MemoryEntity<DiscretDataBase> _discretDataBase;
        private MemoryEntity<DateTimeStruct> _dateTime;
        private MemoryEntity<DateTimeStructOld> _dateTimeOld;
        private MemoryEntity<AnalogDataBase> _analogDataBase;
        private MemoryEntity<MeasuringTransformator> _transformator;
        /// <summary>
        /// Decoded system journal records. mb_CompleteExchange appends to this collection as each
        /// record query succeeds, and neither Init nor LoadSystemJournal clears it.
        /// </summary>
        private CSystemJournal _systemJournalRecords = new CSystemJournal();
        /// <summary>
        /// Alarm journal collection. Init replaces it with a new CAlarmJournal(this), so every
        /// assignment of MB discards records read earlier.
        /// </summary>
        private CAlarmJournal _alarmJournalRecords;
        /// <summary>
        /// The relay and indicator collections mirror parts of _outputSignals, from word 24 and
        /// word 8. They are rebuilt from the slot on load and copied back into it before a save or
        /// Serialize.
        /// </summary>
        private COutputRele _outputRele = new COutputRele();
        private COutputIndicator _outputIndicator = new COutputIndicator();
        /// <summary>
        /// Main and reserve groups of external defenses. On the device each group is spread over
        /// the two external-defense slots and repacked on load and save (see SaveExternalDefenses).
        /// </summary>
        private CExternalDefenses _cexternalDefensesMain = new CExternalDefenses();
        private CExternalDefenses _cexternalDefensesResereve = new CExternalDefenses();
        /// <summary>
        /// Main and reserve setting groups for voltage and frequency defenses. Each maps one-to-one
        /// onto a 64-word slot through ToUshort and SetBuffer.
        /// </summary>
        private CVoltageDefenses _cvoltageDefensesMain = new CVoltageDefenses();
        private CVoltageDefenses _cvoltageDefensesReserve = new CVoltageDefenses();
        private CFrequenceDefenses _cFrequenceDefensesMain = new CFrequenceDefenses();
        private CFrequenceDefenses _cFrequenceDefensesReserve = new CFrequenceDefenses();
        #endregion [Private fields]


        #region [Device's slots]

        /// <summary>
        /// Input signal words are [0] ТН, [1] ТННП, [4] group switch, [5] indication reset, [7] ТН
        /// fault input, and [8..15] one logic word per input channel. The MeasuringTransformator
        /// entity created in the constructor uses the same start address 0x1180.
        /// </summary>
        private slot _inputSignals = new slot(0x1180, 0x1198);
        /// <summary>
        /// Output signal words are [0..5] the fault, signalization and alarm relays with their
        /// times, [8..19] six indicators, [24..55] sixteen relays and [56..95] eight output-logic
        /// channels of five words each. These 96 words equal 0x11F8 - 0x1198.
        /// </summary>
        private slot _outputSignals = new slot(0x1198, 0x11F8);
        /// <summary>
        /// The eight external defenses are split across these two slots. _externalDefenses1 holds
        /// words 0..3 of every item and _externalDefenses2 holds words 4..7; in each slot the main
        /// group fills the first 32 words and the reserve group the next 32.
        /// </summary>
        private slot _externalDefenses1 = new slot(0x1100, 0x1140);
        private slot _externalDefenses2 = new slot(0x1140, 0x1180);
        /// <summary>
        /// Each voltage and frequency slot spans 0x40, which matches the 64-word LENGTH of its
        /// collection.
        /// </summary>
        private slot _voltageDefensesMain = new slot(0x1000, 0x1040);
        private slot _voltageDefensesReserve = new slot(0x1040, 0x1080);
        private slot _frequenceDefensesMain = new slot(0x1080, 0x10C0);
        private slot _frequenceDefensesReserve = new slot(0x10C0, 0x1100);
        /// <summary>
        /// One-word register written by SelectConstraintGroup: 0 selects the main group and 1
        /// selects the reserve group.
        /// </summary>
        private slot _constraintSelector = new slot(0x400, 0x401);

        /// <summary>
        /// Init fills these arrays with one slot per record. Slot n is read by the query named
        /// LoadSJRecord{n}_{DeviceNumber} or LoadALRecord{n}_{DeviceNumber}, and the completion
        /// handler parses n back out of that name.
        /// </summary>
        private slot[] _systemJournal = new slot[SYSTEMJOURNAL_RECORD_CNT];
        private slot[] _alarmJournal = new slot[ALARMJOURNAL_RECORD_CNT];
        /// <summary>
        /// RemoveAlarmJournal and RemoveSystemJournal set these flags, and the matching Load method
        /// clears them. mb_CompleteExchange checks them before queuing the next record, so a
        /// removal ends the record chain.
        /// </summary>
        private bool _stopAlarmJournal = false;
        private bool _stopSystemJournal = false;

        /// <summary>
        /// Start word of the output-logic area in _outputSignals. Channel c occupies five words
        /// from 56 + 5c, so channel 7 ends at word 95.
        /// </summary>
        public const int OUTPUTLOGIC_OFFSET = 56;
        #endregion [Device's slots]
        #region [Properties]

        /// <summary>
        /// XmlIgnore keeps the journals out of XML serialization of the device. The setter swaps in
        /// the collection that the completion handler appends to.
        /// </summary>
        [Browsable(false), XmlIgnore]
        public CSystemJournal SystemJournal
        {
            get { return this._systemJournalRecords; }
            set { this._systemJournalRecords = value; }
        }
        /// <summary>
        /// Журнал аварий
        /// </summary>
        [Browsable(false), XmlIgnore]
        public CAlarmJournal AlarmJournal
        {
            get { return this._alarmJournalRecords; }
            set { this._alarmJournalRecords = value; }
        }
        #endregion [Properties]

        #region [Events]
        /// <summary>
        /// Событие сообщающее, что входные сингналы загружены
        /// </summary>
        public event Handler InputSignalsLoadOK;

        /// <summary>
        /// Событие сообщающее, что произошла ошибка при чтении входных сигналов
        /// </summary>
        public event Handler InputSignalsLoadFail;

        /// <summary>
        /// Событие сообщающее, что входные сингналы записаны
        /// </summary>
        public event Handler InputSignalsSaveOK;

        /// <summary>
        /// Событие сообщающее, что произошла ошибка при записи входных сигналов
        /// </summary>
        public event Handler InputSignalsSaveFail;

        /// <summary>
        /// Событие сообщающее, что внешние защиты загружены
        /// </summary>
        public event Handler ExternalDefensesLoadOK;

        /// <summary>
        /// Событие сообщающее, что произошла ошибка при чтении внешних защит
        /// </summary>
        public event Handler ExternalDefensesLoadFail;

        /// <summary>
        /// Событие сообщающее, что внешние защиты записаны
        /// </summary>
        public event Handler ExternalDefensesSaveOK;

        /// <summary>
        /// Событие сообщающее, что произошла ошибка при записи внешних защит
        /// </summary>
        public event Handler ExternalDefensesSaveFail;

        /// <summary>
        /// Событие сообщающее, что системный журнал прочитан
        /// </summary>
        public event Handler SystemJournalLoadOk;

        /// <summary>
        /// Событие сообщающее, что конкретная запись системного журнала прочитана
        /// </summary>
        public event IndexHandler SystemJournalRecordLoadOk;

        /// <summary>
        /// Событие сообщающее, что произошла ошибка при чтении конкретной записи системного журнала
        /// </summary>
        public event IndexHandler SystemJournalRecordLoadFail;

        /// <summary>
        /// Событие сообщающее, что журнал аварий прочитан
        /// </summary>
        public event Handler AlarmJournalLoadOk;

        /// <summary>
        /// Событие сообщающее, что конкретная запись журнала аварий прочитана
        /// </summary>
        public event IndexHandler AlarmJournalRecordLoadOk;

        /// <summary>
        /// Событие сообщающее, что произошла ошибка при чтении конкретной записи журнала аварий
        /// </summary>
        public event IndexHandler AlarmJournalRecordLoadFail;

        /// <summary>
        /// Событие сообщающее, что выходные сингналы загружены
        /// </summary>
        public event Handler OutputSignalsLoadOK;

        /// <summary>
        /// Событие сообщающее, что произошла ошибка при чтении выходных сигналов
        /// </summary>
        public event Handler OutputSignalsLoadFail;

        /// <summary>
        /// Событие сообщающее, что выходные сингналы записаны
        /// </summary>
        public event Handler OutputSignalsSaveOK;

        /// <summary>
        /// Событие сообщающее, что произошла ошибка при записи выходных сигналов
        /// </summary>
        public event Handler OutputSignalsSaveFail;
        #endregion [Events]

        /// <summary>
        /// Builds the journal slots and the alarm journal without a Modbus link. Mr600DeviceV2 and
        /// the memory entities stay null.
        /// </summary>
        public MR600()
        {
            Init();
        }

        /// <summary>
        /// Assigning MB first runs its setter, which calls Init and subscribes to exchange
        /// completion; only then are the memory entities created with their start addresses and
        /// 0x40 lengths. The two date-time entities share address 0x200 and differ only in the
        /// structure used, one named for writing and one for reading.
        /// </summary>
        public MR600(Modbus mb)
        {
            this.MB = mb;
            this._mr600DeviceV2 = new Mr600DeviceV2(this);
            this._discretDataBase = new MemoryEntity<DiscretDataBase>("Дискретная база данных", this, 0x1900, 0x40);
            this._dateTimeOld = new MemoryEntity<DateTimeStructOld>("Дата и время запись", this, 0x200, 0x40);
            this._dateTime = new MemoryEntity<DateTimeStruct>("Дата и время чтение", this, 0x200, 0x40);
            this._analogDataBase = new MemoryEntity<AnalogDataBase>("Аналоговая база данных", this, 0x1800, 0x40);
            this._transformator = new MemoryEntity<MeasuringTransformator>("Измерительный трансформатор", this, 0x1180, 0x40);
        }

        /// <summary>
        /// Modbus протокол
        /// </summary>
        [XmlIgnore, TypeConverter(typeof(RussianExpandableObjectConverter))]
        public override Modbus MB
        {
            get
            {
                return this.mb;
            }
            // A null value is ignored and keeps the current link. Otherwise each assignment reruns
            // Init, which recreates the alarm journal and all journal slots, and adds
            // mb_CompleteExchange to CompleteExchange again.
            set
            {
                if (null == value)
                    return;
                this.mb = value;
                Init();
                this.mb.CompleteExchange += mb_CompleteExchange;
            }
        }

        /// <summary>
        /// Marks the device as versioned, creates a fresh alarm journal bound to this device and
        /// rebuilds every journal slot.
        /// </summary>
        private void Init()
        {
            base.HaveVersion = true;

            _alarmJournalRecords = new CAlarmJournal(this);

            //Создаем слоты системного журнала
            ushort address = 0x2000;
            ushort step = 0x08;
            // System records sit 16 apart from 0x2000 and each slot spans 8. Record 127 therefore
            // starts at 0x2000 + 127 * 16 = 0x27F0.
            for (int i = 0; i < SYSTEMJOURNAL_RECORD_CNT; i++)
            {
                this._systemJournal[i] = new slot(address, (ushort)(address + step));
                address += 16;
            }

            //Создаем слоты журнала аварий
            address = 0x2800;
            step = 0x18;
            // Alarm records sit 64 apart from 0x2800 and each slot spans 0x18. Record 31 starts at
            // 0x2800 + 31 * 64 = 0x2FC0.
            for (int i = 0; i < ALARMJOURNAL_RECORD_CNT; i++)
            {
                this._alarmJournal[i] = new slot(address, (ushort)(address + step));
                address += 64;
            }
        }
        public Mr600DeviceV2 Mr600DeviceV2 => this._mr600DeviceV2;

        public MemoryEntity<DiscretDataBase> DiscretDataBase => this._discretDataBase;

        public MemoryEntity<DateTimeStruct> DateTime => this._dateTime;

        public MemoryEntity<DateTimeStructOld> DateTimeOld => this._dateTimeOld;

        public MemoryEntity<AnalogDataBase> AnalogDataBase => this._analogDataBase;

        public MemoryEntity<MeasuringTransformator> Transformator => this._transformator;

        #region Выходные сигналы

        /// <summary>
        /// Exposes only the low byte of word 0, as eight bits. The setter replaces the whole word
        /// with the value that Common.BitsToUshort builds from the given array.
        /// </summary>
        [XmlIgnore]
        [DisplayName("Реле неисправности"), Description("Реле неисправности"), Category("Выходные сигналы")]
        [Editor(typeof(BitsEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianObjectConverter))]
        public BitArray OutputDispepairRele
        {
            get
            {
                return new BitArray(new byte[] { Common.LOBYTE(this._outputSignals.Value[0]) });
            }
            set
            {
                this._outputSignals.Value[0] = Common.BitsToUshort(value);
            }
        }

        /// <summary>
        /// Время реле неисправности
        /// </summary>
        [XmlElement("Время_неисправности")]
        [DisplayName("Время неисправности"), Description("Время реле неисправности"), Category("Выходные сигналы")]
        public ulong OutputDispepairTime
        {
            // Word 1 stores the fault relay time in device encoding. Measuring.GetTime and
            // Measuring.SetTime convert between that encoding and the displayed number.
            get { return Measuring.GetTime(this._outputSignals.Value[1]); }
            set { this._outputSignals.Value[1] = Measuring.SetTime(value); }
        }

        [XmlElement("Реле_сигнализация")]
        [DisplayName("Реле сигнализация"), Description("Реле сигнализация"), Category("Выходные сигналы")]
        [TypeConverter(typeof(RussianObjectConverter))]
        public string OutputSignalizationRele
        {
            // Word 2 is an index into Strings.All, and an index past the end is shown as the last
            // entry. The setter stores IndexOf, so a string not in the list gives -1, which the
            // cast turns into 0xFFFF, and the getter then also shows it as the last entry.
            get
            {
                ushort val = this._outputSignals.Value[2];
                if (Strings.All.Count <= val)
                    val = (ushort)(Strings.All.Count - 1);
                return Strings.All[val];
            }
            set { this._outputSignals.Value[2] = (ushort)Strings.All.IndexOf(value); }
        }

        /// <summary>
        /// Время реле сигнализации
        /// </summary>
        [XmlElement("Время_сигнализации")]
        [DisplayName("Время сигнализации"), Description("Время реле сигнализации"), Category("Выходные сигналы")]
        public ulong OutputSignalizationTime
        {
            get { return Measuring.GetTime(this._outputSignals.Value[3]); }
            set { this._outputSignals.Value[3] = Measuring.SetTime(value); }
        }

        /// <summary>
        /// Реле авария
        /// </summary>
        [XmlElement("Реле_авария")]
        [DisplayName("Реле авария"), Description("Реле авария"), Category("Выходные сигналы")]
        [TypeConverter(typeof(RussianObjectConverter))]
        public string OutputAlarmRele
        {
            // Uses the same index scheme as the signalization relay, on word 4, with its time in
            // word 5.
            get
            {
                ushort val = this._outputSignals.Value[4];
                if (Strings.All.Count <= val)
                    val = (ushort)(Strings.All.Count - 1);
                return Strings.All[val];
            }
            set { this._outputSignals.Value[4] = (ushort)Strings.All.IndexOf(value); }
        }

        /// <summary>
        /// Время реле аварии
        /// </summary>
        [XmlElement("Время_аварии")]
        [DisplayName("Время аварии"), Description("Время реле аварии"), Category("Выходные сигналы")]
        public ulong OutputAlarmTime
        {
            get { return Measuring.GetTime(this._outputSignals.Value[5]); }
            set { this._outputSignals.Value[5] = Measuring.SetTime(value); }
        }

        /// <summary>
        /// Returns the live collection. Edits to its items reach the device only after
        /// SaveOutputSignals, or reach a file only after Serialize, copies them into
        /// _outputSignals.
        /// </summary>
        [XmlElement("Выходные_реле")]
        [DisplayName("Выходные реле"), Category("Выходные сигналы")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public COutputRele OutputRele => this._outputRele;

        /// <summary>
        /// Выходные индикаторы
        /// </summary>
        [XmlElement("Выходные_индикаторы")]
        [DisplayName("Выходные индикаторы"), Category("Выходные сигналы")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public COutputIndicator OutputIndicator => this._outputIndicator;

        /// <summary>
        /// Reads channel 0..7 as 72 bits taken from the five words at 56 + 5 * channel.
        /// Common.TOBYTES turns those words into ten bytes, or 80 bits, and the last eight bits are
        /// dropped. For channel 2 the words are 66..70.
        /// </summary>
        public BitArray GetOutputLogicSignals(int channel)
        {
            if (channel < 0 || channel > 7)
                throw new ArgumentOutOfRangeException("Channel");

            ushort[] source1 = new ushort[5];
            Array.ConstrainedCopy(this._outputSignals.Value, OUTPUTLOGIC_OFFSET + channel * 5, source1, 0, 5);
            BitArray csource1 = new BitArray(Common.TOBYTES(source1,false));
            BitArray result1 = new BitArray(72);

            for (int i = 0; i < result1.Count; i++)
                result1[i] = csource1[i];
            return result1;
        }

        /// <summary>
        /// Requires exactly 72 bits and packs them least significant bit first, so bit k goes to
        /// bit k % 16 of word k / 16. Five words are needed because 72/16 + 1 = 5, and the top
        /// eight bits of the fifth word stay zero. For example, bits 0 and 17 set give the words
        /// {0x0001, 0x0002, 0, 0, 0}.
        /// </summary>
        public void SetOutputLogicSignals(int channel, BitArray values)
        {
            if (channel < 0 || channel > 7)
                throw new ArgumentOutOfRangeException("Channel");
            if (72 != values.Count)
                throw new ArgumentOutOfRangeException("OutputLogic bits count");

            ushort[] result = new ushort[72/16+1];
            for (int i = 0; i < 72/16+1; i++)
            {
                for (int j = 0; j < 16; j++)
                {
                    // Leaves the inner loop once all 72 bits are consumed. This happens only in
                    // the last word, at i = 4 and j = 8.
                    if (i * 16 + j < 72)
                    {
                        if (values[i * 16 + j] == true)
                            result[i] += (ushort)Math.Pow(2, j);
                    }
                    else break;
                }
            }

            // Only this channel's five words change. Nothing is sent until SaveOutputSignals
            // writes the whole slot.
            Array.ConstrainedCopy(result, 0, this._outputSignals.Value, OUTPUTLOGIC_OFFSET + channel * 5, 5);
        }
        #endregion [Output Signals]

        #region [Input Signals]

        /// <summary>
        /// Word 0 holds the ТН coefficient and word 1 holds ТННП. Both are converted with
        /// K_Undefine through Measuring.GetConstraint and Measuring.SetConstraint.
        /// </summary>
        [XmlElement("ТН")]
        [DisplayName("ТН"), Description("Коэффициент ТН"), Category("Параметры тока и напряжений")]
        public double TN
        {
            get
            {
                return Measuring.GetConstraint(this._inputSignals.Value[0],
                                               ConstraintKoefficient.K_Undefine);
            }
            set
            {
                this._inputSignals.Value[0] = Measuring.SetConstraint(value,
                                                                      ConstraintKoefficient.K_Undefine);
            }
        }

        [XmlElement("ТННП")]
        [DisplayName("ТННП"), Description("Коэффициент ТННП"), Category("Параметры тока и напряжений")]
        public double TNNP
        {
            get
            {
                return Measuring.GetConstraint(this._inputSignals.Value[1],
                                               ConstraintKoefficient.K_Undefine);
            }
            set
            {
                this._inputSignals.Value[1] = Measuring.SetConstraint(value,
                                                                      ConstraintKoefficient.K_Undefine);
            }
        }

        /// <summary>
        /// Сигнал переключения групп уставок
        /// </summary>
        [XmlElement("Переключение_уставок")]
        [DisplayName("Переключение уставок"), Description("Переключение на резервную группу уставок"), Category("Входные сигналы")]
        [TypeConverter(typeof(LogicTypeConverter))]
        public string ConstraintGroup
        {
            // Word 4 indexes Strings.Diskret. It uses the same clamp to the last entry, and the
            // same 0xFFFF result for an unknown string, as the other list-backed properties.
            get
            {
                ushort val = this._inputSignals.Value[4];
                if (Strings.Diskret.Count <= val)
                    val = (ushort)(Strings.Diskret.Count - 1);
                return Strings.Diskret[val];
            }
            set { this._inputSignals.Value[4] = (ushort)Strings.Diskret.IndexOf(value); }
        }

        /// <summary>
        /// Сигнал сброса индикации
        /// </summary>
        [XmlElement("Сброс_инидикации")]
        [DisplayName("Сброс инидикации"), Description("Сигнал сброса инидикации"), Category("Входные сигналы")]
        [TypeConverter(typeof(LogicTypeConverter))]
        public string IndicationReset
        {
            // Word 5 indexes Strings.Logic rather than Strings.Diskret, with the same clamp and
            // unknown-string behaviour.
            get
            {
                ushort val = this._inputSignals.Value[5];
                if (Strings.Logic.Count <= val)
                    val = (ushort)(Strings.Logic.Count - 1);
                return Strings.Logic[val];
            }
            set { this._inputSignals.Value[5] = (ushort)Strings.Logic.IndexOf(value); }
        }

        /// <summary>
        /// Внешний сингал отказа ТН
        /// </summary>
        [XmlElement("Неисправность_ТН")]
        [DisplayName("Неисправность ТН"), Description("Внешний сингал отказа ТН"), Category("Входные сигналы")]
        public string TN_Dispepair
        {
            // Word 7 is an index into Strings.Diskret and is clamped and stored like
            // ConstraintGroup.
            get
            {
                ushort val = this._inputSignals.Value[7];
                if (Strings.Diskret.Count <= val)
                    val = (ushort)(Strings.Diskret.Count - 1);
                return Strings.Diskret[val];
            }
            set { this._inputSignals.Value[7] = (ushort)Strings.Diskret.IndexOf(value); }
        }

        /// <summary>
        /// Получаем логические сигналы входа
        /// </summary>
        /// <param name="channel"></param>
        public LogicState[] GetInputLogicSignals(int channel)
        {
            // Each of the eight input channels is one word at index 8 + channel. SetLogicStates
            // decodes it into a fresh array, so an input whose low bit is clear keeps the zero
            // value of LogicState.
            if (channel < 0 || channel >= 8)
                throw new ArgumentOutOfRangeException("Channel");

            LogicState[] logic = new LogicState[8];
            SetLogicStates(this._inputSignals.Value[8 + channel], ref logic);

            return logic;
        }

        /// <summary>
        /// Устанавливаем значения логических сигналов входа
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="logicSignals"></param>
        public void SetInputLogicSignals(int channel, LogicState[] logicSignals)
        {
            // Encodes eight states into one word. Да sets bit i, Инверс sets both bit i and bit i
            // + 8, and any other state leaves both bits clear. For example, input 0 Да and input 2
            // Инверс give 0x0001 + 0x0004 + 0x0400 = 0x0405. logicSignals must have at least eight
            // elements.
            if (channel < 0 || channel >= 8)
                throw new ArgumentOutOfRangeException("Channel");
            ushort lo = 0;
            for (int i = 0; i < 8; i++)
            {
                if (LogicState.Да == logicSignals[i])
                    lo += (ushort)Math.Pow(2, i);
                if (LogicState.Инверс == logicSignals[i])
                {
                    lo += (ushort)Math.Pow(2, i);
                    lo += (ushort)Math.Pow(2, i + 8);
                }
            }
            // Replaces this channel's word. It reaches the device only through SaveInputSignals.
            this._inputSignals.Value[8 + channel] = lo;
        }

        /// <summary>
        /// Reverses SetInputLogicSignals. A set bit in the low byte gives Да, and Да whose matching
        /// high-byte bit is also set becomes Инверс. A high bit without its low bit is ignored, so
        /// 0x0405 decodes back to Да at input 0 and Инверс at input 2.
        /// </summary>
        private void SetLogicStates(ushort value, ref LogicState[] logicArray)
        {
            byte lo = Common.LOBYTE(value);
            byte hi = Common.HIBYTE(value);
            for (int i = 0; i < 8; i++)
            {
                logicArray[i] = (0 != (lo & (byte)Math.Pow(2, i))) ? LogicState.Да : logicArray[i];
                logicArray[i] = logicArray[i] == LogicState.Да && this.IsLogicEquals(hi, i) ? LogicState.Инверс : logicArray[i];
            }
        }

        /// <summary>
        /// Returns true when bit pow of hiByte is set. pow must be 0..7 for the byte mask to make
        /// sense.
        /// </summary>
        private bool IsLogicEquals(byte hiByte, int pow)
        {
            return ((byte)Math.Pow(2, pow) == (hiByte & (byte)Math.Pow(2, pow)));
        }

        #endregion [Input Signals]

        #region [Defenses]
        #region [External defenses]

        /// <summary>
        /// Внешние защиты - основная группа уставок
        /// </summary>
        [XmlElement("Внешние_защиты_основные")]
        [DisplayName("Внешние защиты основные"), Description("Внешние защиты - основная группа уставок"), Category("Внешние защиты")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CExternalDefenses ExternalDefensesMain
        {
            get { return this._cexternalDefensesMain; }
            // The collection may be replaced. SaveExternalDefenses and Serialize skip the external
            // defenses unless both groups still hold exactly CExternalDefenses.COUNT items.
            set { this._cexternalDefensesMain = value; }
        }
        /// <summary>
        /// Внешние защиты - резервная группа уставок
        /// </summary>
        [XmlElement("Внешние_защиты_резервные")]
        [DisplayName("Внешние защиты резервные"), Description("Внешние защиты - резервная группа уставок"), Category("Внешние защиты")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CExternalDefenses ExternalDefensesReserve
        {
            get { return this._cexternalDefensesResereve; }
            set { this._cexternalDefensesResereve = value; }
        }
        #endregion [External defenses]

        #region [Voltage defenses]
        /// <summary>
        /// Загружает защиты по напряжению
        /// </summary>
        public void LoadVoltageDefenses()
        {
            // Queues the reserve group before the main group. Only the main query's completion
            // raises VoltageDefensesLoadOk or VoltageDefensesLoadFail; the reserve reply just
            // updates its data, and only on success.
            this.LoadSlot(DeviceNumber, this._voltageDefensesReserve, "LoadVoltageDefensesReserve" + this.DeviceNumber, this);
            this.LoadSlot(DeviceNumber, this._voltageDefensesMain, "LoadVoltageDefensesMain" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Сохраняет защиты по напряжению
        /// </summary>
        public void SaveVoltageDefenses()
        {
            // The collections are copied into the slot arrays first because SaveSlot writes the
            // slot values. The reserve group is queued first, and only the main save's completion
            // raises the save events.
            Array.ConstrainedCopy(this.VoltageDefensesMain.ToUshort(), 0, this._voltageDefensesMain.Value, 0, CVoltageDefenses.LENGTH);
            Array.ConstrainedCopy(this.VoltageDefensesReserve.ToUshort(), 0, this._voltageDefensesReserve.Value, 0, CVoltageDefenses.LENGTH);
            this.SaveSlot(DeviceNumber, this._voltageDefensesReserve, "SaveVoltageDefensesReserve" + this.DeviceNumber, this);
            this.SaveSlot(DeviceNumber, this._voltageDefensesMain, "SaveVoltageDefensesMain" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Raised from mb_CompleteExchange for the main-group voltage queries only.
        /// </summary>
        public event Handler VoltageDefensesLoadOk;
        public event Handler VoltageDefensesLoadFail;
        public event Handler VoltageDefensesSaveOk;
        public event Handler VoltageDefensesSaveFail;

        /// <summary>
        /// Защиты по напряжению - основная группа уставок
        /// </summary>
        [XmlElement("Защиты_напряжения_основные")]
        [DisplayName("Основная группа"), Description("Защиты по напряжению - основная группа уставок")]
        [Category("Защиты по напряжению")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CVoltageDefenses VoltageDefensesMain
        {
            get { return this._cvoltageDefensesMain; }
            set { this._cvoltageDefensesMain = value; }
        }

        /// <summary>
        /// Защиты по напряжению - резервная группа уставок
        /// </summary>
        [XmlElement("Защиты_напряжения_резервные")]
        [DisplayName("Резервная группа"), Description("Защиты по напряжению - резервная группа уставок")]
        [Category("Защиты по напряжению")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CVoltageDefenses VoltageDefensesReserve
        {
            get { return this._cvoltageDefensesReserve; }
            set { this._cvoltageDefensesReserve = value; }
        }
        #endregion [Voltage defenses]

        #region [Frequency defenses]

        /// <summary>
        /// Загружает защиты по частоте
        /// </summary>
        public void LoadFrequenceDefenses()
        {
            // Uses the same queue order and event rule as LoadVoltageDefenses, applied to the
            // frequency slots.
            this.LoadSlot(DeviceNumber, this._frequenceDefensesReserve, "LoadFrequenceDefensesReserve" + this.DeviceNumber, this);
            this.LoadSlot(DeviceNumber, this._frequenceDefensesMain, "LoadFrequenceDefensesMain" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Сохраняет защиты по частоте
        /// </summary>
        public void SaveFrequenceDefenses()
        {
            // Uses the same copy-then-write order as SaveVoltageDefenses. Each ToUshort result is
            // exactly 64 words long.
            Array.ConstrainedCopy(this.FrequenceDefensesMain.ToUshort(), 0, this._frequenceDefensesMain.Value, 0, CFrequenceDefenses.LENGTH);
            Array.ConstrainedCopy(this.FrequenceDefensesReserve.ToUshort(), 0, this._frequenceDefensesReserve.Value, 0, CFrequenceDefenses.LENGTH);
            this.SaveSlot(DeviceNumber, this._frequenceDefensesReserve, "SaveFrequenceDefensesReserve" + this.DeviceNumber, this);
            this.SaveSlot(DeviceNumber, this._frequenceDefensesMain, "SaveFrequenceDefensesMain" + this.DeviceNumber, this);
        }
        /// <summary>
        /// Raised from mb_CompleteExchange for the main-group frequency queries only.
        /// </summary>
        public event Handler FrequenceDefensesLoadOk;
        public event Handler FrequenceDefensesLoadFail;
        public event Handler FrequenceDefensesSaveOk;
        public event Handler FrequenceDefensesSaveFail;

        /// <summary>
        /// Защиты по частоте - основная группа уставок
        /// </summary>
        [XmlElement("Защиты_по_частоте_основные")]
        [DisplayName("Основная группа"), Description("Защиты по частоте - основная группа уставок"), Category("Защиты по частоте")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CFrequenceDefenses FrequenceDefensesMain
        {
            get { return this._cFrequenceDefensesMain; }
            set { this._cFrequenceDefensesMain = value; }
        }

        /// <summary>
        /// Защиты по частоте - резервная группа уставок
        /// </summary>
        [XmlElement("Защиты_по_частоте_резервные")]
        [DisplayName("Резервная группа"), Description("Защиты по частоте - резервная группа уставок"), Category("Защиты по частоте")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CFrequenceDefenses FrequenceDefensesReserve
        {
            get { return this._cFrequenceDefensesReserve; }
            set { this._cFrequenceDefensesReserve = value; }
        }
        #endregion [Frequency defenses]
        #endregion [Defenses]

        #region [General members]

        /// <summary>
        /// Queues a read of the input-signal slot. The reply is handed to the base Raise overload
        /// together with the slot by reference, and that call raises InputSignalsLoadOK or
        /// InputSignalsLoadFail.
        /// </summary>
        public void LoadInputSignals()
        {
            this.LoadSlot(DeviceNumber, this._inputSignals, "LoadInputSignals" + this.DeviceNumber, this);
        }

        /// <summary>
        /// The reply replaces the slot words and rebuilds OutputRele and OutputIndicator before the
        /// events fire.
        /// </summary>
        public void LoadOutputSignals()
        {
            this.LoadSlot(DeviceNumber, this._outputSignals, "LoadOutputSignals" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Загружает внешние защиты
        /// </summary>
        public void LoadExternalDefenses()
        {
            // Rebuilding any item needs both slots. The first reply is therefore only stored, and
            // the collections are rebuilt and the events raised when LoadExternalDefenses2
            // completes, using whatever the first slot holds at that moment.
            this.LoadSlot(DeviceNumber, this._externalDefenses1, "LoadExternalDefenses1" + this.DeviceNumber, this);
            this.LoadSlot(DeviceNumber, this._externalDefenses2, "LoadExternalDefenses2" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Сохраняет внешние защиты
        /// </summary>
        public void SaveExternalDefenses()
        {
            // Both groups must hold exactly eight items, because ToUshort packs whatever items
            // exist. Otherwise the method returns without writing anything or raising an event.
            if (CExternalDefenses.COUNT != this.ExternalDefensesMain.Count || CExternalDefenses.COUNT != this.ExternalDefensesReserve.Count)
                return;
            ushort[] mainArray = this.ExternalDefensesMain.ToUshort();
            ushort[] resereArray = this.ExternalDefensesReserve.ToUshort();
            // Walks each 8-word item of the ToUshort arrays. Words 0..3 go to _externalDefenses1
            // and words 4..7 go to _externalDefenses2, both at index i / 2, and the reserve group
            // lands 32 words further on. For item 2 (i = 16), the main words go to indices 8..11
            // of each slot and the reserve words to indices 40..43.
            for (int i = 0; i < CExternalDefenses.LENGTH; i += ExternalDefenseItem.LENGTH)
            {
                Array.ConstrainedCopy(mainArray, i, this._externalDefenses1.Value, i / 2, ExternalDefenseItem.LENGTH / 2);
                Array.ConstrainedCopy(mainArray, i + ExternalDefenseItem.LENGTH / 2, this._externalDefenses2.Value, i / 2, ExternalDefenseItem.LENGTH / 2);
                Array.ConstrainedCopy(resereArray, i, this._externalDefenses1.Value, i / 2 + ALARMJOURNAL_RECORD_CNT, ExternalDefenseItem.LENGTH / 2);
                Array.ConstrainedCopy(resereArray, i + ExternalDefenseItem.LENGTH / 2, this._externalDefenses2.Value, i / 2 + ALARMJOURNAL_RECORD_CNT, ExternalDefenseItem.LENGTH / 2);
            }
            // Both slots are written, but the handler here raises the save events only when
            // SaveExternalDefenses2 completes.
            this.SaveSlot(DeviceNumber, this._externalDefenses1, "SaveExternalDefenses1" + this.DeviceNumber, this);
            this.SaveSlot(DeviceNumber, this._externalDefenses2, "SaveExternalDefenses2" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Relays and indicators are copied into their areas of the slot only when their counts
        /// equal COUNT; otherwise that area keeps its previous words. Words 0..5 and the logic area
        /// need no copy because their setters write into the slot directly.
        /// </summary>
        public void SaveOutputSignals()
        {
            if (COutputRele.COUNT == this.OutputRele.Count)
                Array.ConstrainedCopy(this.OutputRele.ToUshort(), 0, this._outputSignals.Value, COutputRele.OFFSET, COutputRele.LENGTH);
            if (COutputIndicator.COUNT == this.OutputIndicator.Count)
                Array.ConstrainedCopy(this.OutputIndicator.ToUshort(), 0, this._outputSignals.Value, COutputIndicator.OFFSET, COutputIndicator.LENGTH);
            this.SaveSlot(DeviceNumber, this._outputSignals, "SaveOutputSignals" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Input properties write straight into the slot, so the save needs no copy step before it.
        /// </summary>
        public void SaveInputSignals()
        {
            this.SaveSlot(DeviceNumber, this._inputSignals, "SaveInputSignals" + this.DeviceNumber, this);
        }

        /// <summary>
        /// The diagnostic, analog and date-time queries are addressed by base name plus
        /// DeviceNumber. The quick and slow variants pass that name to the base MakeQueryQuick or
        /// MakeQuerySlow.
        /// </summary>
        public void MakeDiagnosticQuick()
        {
            this.MakeQueryQuick("LoadDiagnostic" + this.DeviceNumber);
        }

        public void MakeAnalogSignalsQuick()
        {
            this.MakeQueryQuick("LoadAnalogSignals" + this.DeviceNumber);
        }

        public void MakeDiagnosticSlow()
        {
            this.MakeQuerySlow("LoadDiagnostic" + this.DeviceNumber);
        }

        public void MakeAnalogSignalsSlow()
        {
            MakeQuerySlow("LoadAnalogSignals" + this.DeviceNumber);
        }

        public void MakeDateTimeQuick()
        {
            this.MakeQueryQuick("LoadDateTime" + this.DeviceNumber);
        }

        public void MakeDateTimeSlow()
        {
            this.MakeQuerySlow("LoadDateTime" + this.DeviceNumber);
        }

        /// <summary>
        /// Pauses or resumes this device's date-time query by name.
        /// </summary>
        public void SuspendDateTime(bool suspend)
        {
            this.MB.SuspendQuery("LoadDateTime" + this.DeviceNumber, suspend);
        }
        /// <summary>
        /// Writes 0 for the main group or 1 for the reserve group into the one-word selector at
        /// 0x400. No completion branch in mb_CompleteExchange matches this query name.
        /// </summary>
        public void SelectConstraintGroup(bool mainGroup)
        {
            this._constraintSelector.Value[0] = mainGroup ? (ushort)0 : (ushort)1;
            this.SaveSlot(this.DeviceNumber, this._constraintSelector, string.Format("МР600 №{0} переключение группы уставок", this.DeviceNumber), this);
        }

        /// <summary>
        /// Finds this device's system record queries with the regular expression
        /// LoadSJRecord(\d+)_N and pauses or resumes each one.
        /// </summary>
        public void SuspendSystemJournal(bool suspend)
        {
            List<Query> queries = this.MB.GetQueryByExpression("LoadSJRecord(\\d+)_" + this.DeviceNumber);
            for (int i = 0; i < queries.Count; i++)
            {
                this.MB.SuspendQuery(queries[i].name, suspend);
            }
        }

        /// <summary>
        /// Does the same as SuspendSystemJournal for the alarm record queries.
        /// </summary>
        public void SuspendAlarmJournal(bool suspend)
        {
            List<Query> queries = this.MB.GetQueryByExpression("LoadALRecord(\\d+)_" + this.DeviceNumber);

            for (int i = 0; i < queries.Count; i++)
            {
                this.MB.SuspendQuery(queries[i].name, suspend);
            }
        }

        /// <summary>
        /// Removes the queued alarm record queries and sets _stopAlarmJournal, so a completion
        /// handled afterwards does not queue the next record. LoadAlarmJournal clears the flag
        /// again.
        /// </summary>
        public void RemoveAlarmJournal()
        {
            List<Query> queries = this.MB.GetQueryByExpression("LoadALRecord(\\d+)_" + this.DeviceNumber);

            for (int i = 0; i < queries.Count; i++)
            {
                this.MB.RemoveQuery(queries[i].name);
            }
            this._stopAlarmJournal = true;
        }

        /// <summary>
        /// Does the same as RemoveAlarmJournal for the system journal and _stopSystemJournal.
        /// </summary>
        public void RemoveSystemJournal()
        {
            List<Query> queries = this.MB.GetQueryByExpression("LoadSJRecord(\\d+)_" + this.DeviceNumber);

            for (int i = 0; i < queries.Count; i++)
            {
                this.MB.RemoveQuery(queries[i].name);
            }
            this._stopSystemJournal = true;
        }

        /// <summary>
        /// Starts the chain at record 0. Each successful non-empty reply queues the next index
        /// until SYSTEMJOURNAL_RECORD_CNT. An empty record ends the chain with SystemJournalLoadOk,
        /// and a failed reply raises SystemJournalRecordLoadFail and queues nothing more.
        /// </summary>
        public void LoadSystemJournal()
        {
            this.LoadSlot(DeviceNumber, this._systemJournal[0], "LoadSJRecord0_" + this.DeviceNumber, this);
            this._stopSystemJournal = false;
        }

        /// <summary>
        /// Queues an input-signal read first when that slot is not yet loaded. It then clears the
        /// stop flag and starts the alarm record chain at index 0.
        /// </summary>
        public void LoadAlarmJournal()
        {
            if (!this._inputSignals.Loaded)
                this.LoadInputSignals();
            this._stopAlarmJournal = false;
            this.LoadSlot(DeviceNumber, this._alarmJournal[0], "LoadALRecord0_" + this.DeviceNumber, this);
        }

        /// <summary>
        /// Sets bit 0 of the device through the base SetBit and reports the request under a
        /// descriptive query name.
        /// </summary>
        public void ConfirmConstraint()
        {
            this.SetBit(DeviceNumber, 0, true, "МР600 запрос подтверждения", this);
        }

        /// <summary>
        /// Reads a settings file written by Serialize. Each slot comes from the base64 text of one
        /// child of МР600_уставки, and the collections are then rebuilt from the slots the same way
        /// the load replies rebuild them.
        /// </summary>
        public void Deserialize(string binFileName)
        {
            XmlDocument binDoc = new XmlDocument();
            // Setting XmlResolver to null stops XmlDocument from resolving external resources
            // while it loads the file.
            binDoc.XmlResolver = null;
            try
            {
                binDoc.Load(binFileName);
            }
            catch (XmlException)
            {
                throw new FileLoadException("Файл уставок МР600 поврежден", binFileName);
            }

            // A missing node makes SelectSingleNode return null. The resulting
            // NullReferenceException becomes the same FileLoadException that unparsable XML
            // produces.
            try
            {
                this.DeserializeSlot(binDoc, "/МР600_уставки/Входные_сигналы", this._inputSignals);
                this.DeserializeSlot(binDoc, "/МР600_уставки/Выходные_сигналы", this._outputSignals);
                this.DeserializeSlot(binDoc, "/МР600_уставки/Защиты_внешние1", this._externalDefenses1);
                this.DeserializeSlot(binDoc, "/МР600_уставки/Защиты_внешние2", this._externalDefenses2);
                this.DeserializeSlot(binDoc, "/МР600_уставки/Защиты_напряжения_основные", this._voltageDefensesMain);
                this.DeserializeSlot(binDoc, "/МР600_уставки/Защиты_напряжения_резервные", this._voltageDefensesReserve);
                this.DeserializeSlot(binDoc, "/МР600_уставки/Защиты_частоты_основные", this._frequenceDefensesMain);
                this.DeserializeSlot(binDoc, "/МР600_уставки/Защиты_частоты_резервные", this._frequenceDefensesReserve);
            }
            catch (NullReferenceException)
            {
                throw new FileLoadException("Файл уставок МР600 поврежден", binFileName);
            }

            // Обработка внешних защит
            ushort[] externalMainValue = new ushort[CExternalDefenses.LENGTH];
            ushort[] externalReserveValue = new ushort[CExternalDefenses.LENGTH];

            // Rejoins the split halves: main is the first 32 words of each slot and reserve is the
            // last 32. CExternalDefenses.SetBuffer then takes item k's words 0..3 from index 4k
            // and its words 4..7 from index 32 + 4k.
            Array.ConstrainedCopy(this._externalDefenses1.Value, 0, externalMainValue, 0, ALARMJOURNAL_RECORD_CNT);
            Array.ConstrainedCopy(this._externalDefenses2.Value, 0, externalMainValue, ALARMJOURNAL_RECORD_CNT, ALARMJOURNAL_RECORD_CNT);

            Array.ConstrainedCopy(this._externalDefenses1.Value, ALARMJOURNAL_RECORD_CNT, externalReserveValue, 0, ALARMJOURNAL_RECORD_CNT);
            Array.ConstrainedCopy(this._externalDefenses2.Value, ALARMJOURNAL_RECORD_CNT, externalReserveValue, ALARMJOURNAL_RECORD_CNT, ALARMJOURNAL_RECORD_CNT);

            this.ExternalDefensesMain.SetBuffer(externalMainValue);
            this.ExternalDefensesReserve.SetBuffer(externalReserveValue);

            // Обработка защит по напряжению
            this.VoltageDefensesMain.SetBuffer(this._voltageDefensesMain.Value);
            // SetBuffer receives the slot array itself and splits it into new per-item arrays. It
            // throws ArgumentOutOfRangeException if the file held a slot whose length is not 64.
            this.VoltageDefensesReserve.SetBuffer(this._voltageDefensesReserve.Value);

            // Обработка сигналов
            ushort[] releValues = new ushort[COutputRele.LENGTH];
            // The relay and indicator areas are cut out of the output slot at their OFFSET and
            // LENGTH.
            Array.ConstrainedCopy(this._outputSignals.Value, COutputRele.OFFSET, releValues, 0, COutputRele.LENGTH);
            this.OutputRele.SetBuffer(releValues);

            ushort[] indValues = new ushort[COutputIndicator.LENGTH];
            Array.ConstrainedCopy(this._outputSignals.Value, COutputIndicator.OFFSET, indValues, 0, COutputIndicator.LENGTH);
            this.OutputIndicator.SetBuffer(indValues);

            // Обработка защит по частоте
            this.FrequenceDefensesMain.SetBuffer(this._frequenceDefensesMain.Value);
            this.FrequenceDefensesReserve.SetBuffer(this._frequenceDefensesReserve.Value);
        }

        /// <summary>
        /// Replaces the slot's Value with the decoded words. Common.TOWORDS gets the same true flag
        /// that SerializeSlot passes to Common.TOBYTES.
        /// </summary>
        private void DeserializeSlot(XmlDocument doc, string nodePath, slot slot)
        {
            slot.Value = Common.TOWORDS(Convert.FromBase64String(doc.SelectSingleNode(nodePath).InnerText), true);
        }

        /// <summary>
        /// Copies every collection into its slot before writing, with the same packing as the Save
        /// methods, so the file holds what would be sent to the device. External defenses are
        /// skipped, keeping the old slot words, unless both groups hold eight items.
        /// </summary>
        public void Serialize(string binFileName)
        {
            XmlDocument doc = new XmlDocument();
            doc.AppendChild(doc.CreateElement("МР600_уставки"));

            //преобразование выходных защит
            if (COutputRele.COUNT == this.OutputRele.Count)
                Array.ConstrainedCopy(this.OutputRele.ToUshort(), 0, this._outputSignals.Value, COutputRele.OFFSET, COutputRele.LENGTH);
            if (COutputIndicator.COUNT == this.OutputIndicator.Count)
                Array.ConstrainedCopy(this.OutputIndicator.ToUshort(), 0, this._outputSignals.Value, COutputIndicator.OFFSET, COutputIndicator.LENGTH);

            //преобразование защит по напряжению
            Array.ConstrainedCopy(this.VoltageDefensesMain.ToUshort(), 0, this._voltageDefensesMain.Value, 0, CVoltageDefenses.LENGTH);
            Array.ConstrainedCopy(this.VoltageDefensesReserve.ToUshort(), 0, this._voltageDefensesReserve.Value, 0, CVoltageDefenses.LENGTH);

            //преобразование внешних защит
            if (CExternalDefenses.COUNT == this.ExternalDefensesMain.Count && CExternalDefenses.COUNT == this.ExternalDefensesReserve.Count)
            {
                ushort[] mainArray = this.ExternalDefensesMain.ToUshort();
                ushort[] resereArray = this.ExternalDefensesReserve.ToUshort();
                for (int i = 0; i < CExternalDefenses.LENGTH; i += ExternalDefenseItem.LENGTH)
                {
                    Array.ConstrainedCopy(mainArray, i, this._externalDefenses1.Value, i / 2, ExternalDefenseItem.LENGTH / 2);
                    Array.ConstrainedCopy(mainArray, i + ExternalDefenseItem.LENGTH / 2, this._externalDefenses2.Value, i / 2, ExternalDefenseItem.LENGTH / 2);
                    Array.ConstrainedCopy(resereArray, i, this._externalDefenses1.Value, i / 2 + ALARMJOURNAL_RECORD_CNT, ExternalDefenseItem.LENGTH / 2);
                    Array.ConstrainedCopy(resereArray, i + ExternalDefenseItem.LENGTH / 2, this._externalDefenses2.Value, i / 2 + ALARMJOURNAL_RECORD_CNT, ExternalDefenseItem.LENGTH / 2);
                }
            }

            //преобразование защит по частоте
            Array.ConstrainedCopy(this.FrequenceDefensesMain.ToUshort(), 0, this._frequenceDefensesMain.Value, 0, CFrequenceDefenses.LENGTH);
            Array.ConstrainedCopy(this.FrequenceDefensesReserve.ToUshort(), 0, this._frequenceDefensesReserve.Value, 0, CFrequenceDefenses.LENGTH);

            // Element names must match the paths that Deserialize selects. Input signals need no
            // copy step because their properties write into the slot directly.
            this.SerializeSlot(doc, "Входные_сигналы", this._inputSignals);
            this.SerializeSlot(doc, "Выходные_сигналы", this._outputSignals);
            this.SerializeSlot(doc, "Защиты_внешние1", this._externalDefenses1);
            this.SerializeSlot(doc, "Защиты_внешние2", this._externalDefenses2);
            this.SerializeSlot(doc, "Защиты_напряжения_основные", this._voltageDefensesMain);
            this.SerializeSlot(doc, "Защиты_напряжения_резервные", this._voltageDefensesReserve);
            this.SerializeSlot(doc, "Защиты_частоты_основные", this._frequenceDefensesMain);
            this.SerializeSlot(doc, "Защиты_частоты_резервные", this._frequenceDefensesReserve);

            // XmlDocument.Save replaces any existing file with this name.
            doc.Save(binFileName);
        }

        /// <summary>
        /// Stores one slot as a child of the root element, holding the base64 text of the slot's
        /// bytes.
        /// </summary>
        private void SerializeSlot(XmlDocument doc, string nodeName, slot slot)
        {
            XmlElement element = doc.CreateElement(nodeName);
            element.InnerText = Convert.ToBase64String(Common.TOBYTES(slot.Value, true));
            doc.DocumentElement.AppendChild(element);
        }

        #endregion [General members]

        #region [INodeView Members]

        /// <summary>
        /// Fixed tree-node data: the node has no children, can be deleted and is never forced
        /// visible.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public Type ClassType => typeof(MR600);

        [XmlIgnore, Browsable(false)]
        public bool ForceShow => false;

        [XmlIgnore, Browsable(false)]
        public Image NodeImage => Resources.mr600;

        [Browsable(false)]
        public string NodeName => "МР600";

        [XmlIgnore, Browsable(false)]
        public INodeView[] ChildNodes => new INodeView[0];

        [XmlIgnore, Browsable(false)]
        public bool Deletable => true;

        #endregion [INodeView Members]

        #region [Exchange]

        /// <summary>
        /// Each branch compares query.name with a base name plus DeviceNumber. The branches are
        /// independent if statements, and the base handler runs after them for every query.
        /// </summary>
        private void mb_CompleteExchange(object sender, Query query)
        {
            // The reserve reply updates the slot and collection only on success and raises no
            // event; the main reply below carries the events.
            if ("LoadFrequenceDefensesReserve" + this.DeviceNumber == query.name)
            {
                if (0 == query.fail)
                {
                    this._frequenceDefensesReserve.Value = Common.TOWORDS(query.readBuffer, true);
                    this.FrequenceDefensesReserve.SetBuffer(this._frequenceDefensesReserve.Value);
                }
            }
            if ("LoadFrequenceDefensesMain" + this.DeviceNumber == query.name)
            {
                // The main reply overwrites the slot and collection whether or not the query
                // failed, and then raises the Ok or Fail event.
                this._frequenceDefensesMain.Value = Common.TOWORDS(query.readBuffer, true);
                this.FrequenceDefensesMain.SetBuffer(this._frequenceDefensesMain.Value);
                if (0 == query.fail)
                {
                    if (this.FrequenceDefensesLoadOk != null)
                        this.FrequenceDefensesLoadOk(this);
                }
                else
                {
                    if (this.FrequenceDefensesLoadFail != null)
                        this.FrequenceDefensesLoadFail(this);
                }
            }
            // Only the main save is reported here. The reserve save, which is queued first, has no
            // branch.
            if ("SaveFrequenceDefensesMain" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.FrequenceDefensesSaveOk, this.FrequenceDefensesSaveFail);
            }
            if ("LoadVoltageDefensesReserve" + this.DeviceNumber == query.name)
            {
                if (0 == query.fail)
                {
                    this._voltageDefensesReserve.Value = Common.TOWORDS(query.readBuffer, true);
                    this.VoltageDefensesReserve.SetBuffer(this._voltageDefensesReserve.Value);
                }
            }
            if ("LoadVoltageDefensesMain" + this.DeviceNumber == query.name)
            {
                this._voltageDefensesMain.Value = Common.TOWORDS(query.readBuffer, true);
                this.VoltageDefensesMain.SetBuffer(this._voltageDefensesMain.Value);
                if (0 == query.fail)
                {
                    if (this.VoltageDefensesLoadOk != null)
                        this.VoltageDefensesLoadOk(this);
                }
                else
                {
                    if (this.VoltageDefensesLoadFail != null)
                        this.VoltageDefensesLoadFail(this);
                }
            }
            if ("SaveVoltageDefensesMain" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.VoltageDefensesSaveOk, this.VoltageDefensesSaveFail);
            }
            // The record index is parsed from the query name. On success AddMessage decodes the
            // bytes, and false means an empty record, which ends the chain with
            // AlarmJournalLoadOk. Otherwise the record event fires and the next index is queued,
            // unless the count is reached or the load was stopped, in which case
            // AlarmJournalLoadOk fires.
            if (this.IsIndexQuery(query.name, "LoadALRecord"))
            {
                int index = this.GetIndex(query.name, "LoadALRecord");
                if (0 == query.fail)
                {
                    if (!this._alarmJournalRecords.AddMessage(query.readBuffer))
                    {
                        if (this.AlarmJournalLoadOk != null)
                            this.AlarmJournalLoadOk(this);
                    }
                    else
                    {
                        if (this.AlarmJournalRecordLoadOk != null)
                            this.AlarmJournalRecordLoadOk(this, index);
                        index++;
                        if (index < ALARMJOURNAL_RECORD_CNT && !this._stopAlarmJournal)
                        {
                            this.LoadSlot(DeviceNumber, this._alarmJournal[index], "LoadALRecord" + index + "_" + this.DeviceNumber, this);
                        }
                        else
                        {
                            if (this.AlarmJournalLoadOk != null)
                                this.AlarmJournalLoadOk(this);
                        }
                    }
                }
                else
                {
                    // A failed record raises AlarmJournalRecordLoadFail and queues nothing. The
                    // chain stops at that index without AlarmJournalLoadOk.
                    if (this.AlarmJournalRecordLoadFail != null)
                        this.AlarmJournalRecordLoadFail(this, index);
                }
            }
            // Follows the same chain as the alarm branch. The bytes are first converted to words
            // because CSystemJournal.AddMessage decodes ushort values.
            if (this.IsIndexQuery(query.name, "LoadSJRecord"))
            {
                int index = this.GetIndex(query.name, "LoadSJRecord");
                if (0 == query.fail)
                {
                    if (!this._systemJournalRecords.AddMessage(Common.TOWORDS(query.readBuffer, true)))
                    {
                        if (this.SystemJournalLoadOk != null)
                            this.SystemJournalLoadOk(this);
                    }
                    else
                    {
                        if (this.SystemJournalRecordLoadOk != null)
                            this.SystemJournalRecordLoadOk(this, index);
                        index++;
                        if (index < SYSTEMJOURNAL_RECORD_CNT && !this._stopSystemJournal)
                        {
                            this.LoadSlot(DeviceNumber, this._systemJournal[index], "LoadSJRecord" + index + "_" + this.DeviceNumber, this);
                        }
                        else
                        {
                            if (this.SystemJournalLoadOk != null)
                                this.SystemJournalLoadOk(this);
                        }
                    }
                }
                else
                {
                    if (this.SystemJournalRecordLoadFail != null)
                        this.SystemJournalRecordLoadFail(this, index);
                }
            }
            // As with the main defense replies, the words are taken and the collections rebuilt
            // before the fail flag is checked.
            if ("LoadOutputSignals" + this.DeviceNumber == query.name)
            {
                this._outputSignals.Value = Common.TOWORDS(query.readBuffer, true);
                ushort[] releValues = new ushort[COutputRele.LENGTH];
                Array.ConstrainedCopy(this._outputSignals.Value, COutputRele.OFFSET, releValues, 0, COutputRele.LENGTH);
                this._outputRele.SetBuffer(releValues);
                ushort[] indValues = new ushort[COutputIndicator.LENGTH];
                Array.ConstrainedCopy(this._outputSignals.Value, COutputIndicator.OFFSET, indValues, 0, COutputIndicator.LENGTH);
                this._outputIndicator.SetBuffer(indValues);
                if (0 == query.fail)
                {
                    if (this.OutputSignalsLoadOK != null)
                        this.OutputSignalsLoadOK(this);
                }
                else
                {
                    if (this.OutputSignalsLoadFail != null)
                        this.OutputSignalsLoadFail(this);
                }
            }
            if ("SaveOutputSignals" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.OutputSignalsSaveOK, this.OutputSignalsSaveFail);
            }
            // The first external slot is only stored here. It is combined with the second slot
            // when the LoadExternalDefenses2 reply arrives.
            if ("LoadExternalDefenses1" + this.DeviceNumber == query.name)
            {
                this._externalDefenses1.Value = Common.TOWORDS(query.readBuffer, true);
            }
            if ("LoadExternalDefenses2" + this.DeviceNumber == query.name)
            {
                this._externalDefenses2.Value = Common.TOWORDS(query.readBuffer, true);
                // Uses the same rejoin of halves as Deserialize, followed by the Ok or Fail event
                // for the whole pair.
                ushort[] externalMainValue = new ushort[CExternalDefenses.LENGTH];
                ushort[] externalReserveValue = new ushort[CExternalDefenses.LENGTH];
                Array.ConstrainedCopy(this._externalDefenses1.Value, 0, externalMainValue, 0, ALARMJOURNAL_RECORD_CNT);
                Array.ConstrainedCopy(this._externalDefenses2.Value, 0, externalMainValue, ALARMJOURNAL_RECORD_CNT, ALARMJOURNAL_RECORD_CNT);
                Array.ConstrainedCopy(this._externalDefenses1.Value, ALARMJOURNAL_RECORD_CNT, externalReserveValue, 0, ALARMJOURNAL_RECORD_CNT);
                Array.ConstrainedCopy(this._externalDefenses2.Value, ALARMJOURNAL_RECORD_CNT, externalReserveValue, ALARMJOURNAL_RECORD_CNT, ALARMJOURNAL_RECORD_CNT);
                this.ExternalDefensesMain.SetBuffer(externalMainValue);
                this.ExternalDefensesReserve.SetBuffer(externalReserveValue);
                if (0 == query.fail)
                {
                    if (this.ExternalDefensesLoadOK != null)
                        this.ExternalDefensesLoadOK(this);
                }
                else
                {
                    if (this.ExternalDefensesLoadFail != null)
                        this.ExternalDefensesLoadFail(this);
                }
            }
            if ("SaveExternalDefenses2" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.ExternalDefensesSaveOK, this.ExternalDefensesSaveFail);
            }
            // The base Raise overload receives the slot by reference for the input-signal reply.
            if ("LoadInputSignals" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.InputSignalsLoadOK, this.InputSignalsLoadFail, ref this._inputSignals);
            }
            if ("SaveInputSignals" + this.DeviceNumber == query.name)
            {
                this.Raise(query, this.InputSignalsSaveOK, this.InputSignalsSaveFail);
            }
            // The base handler runs for every query after the device-specific branches above.
            base.mb_CompleteExchange(sender, query);
        }

        #endregion [Exchange]

        #region [IDeviceView Members]

        /// <summary>
        /// This getter has side effects. The two range labels set Info.Version to 2.02 or 2.11, and
        /// a converted version below 2.06 moves the discrete database start to 0x1800. From version
        /// 3.0 upward it returns the V2 form set instead of the older forms.
        /// </summary>
        public Type[] Forms
        {
            get
            {
                if (this.DeviceVersion == "до 2.03")
                    this.Info.Version = "2.02";
                else if (this.DeviceVersion == "с 2.03 по 2.11")
                    this.Info.Version = "2.11";

                double version = Common.VersionConverter(this.DeviceVersion);
                if (version < 2.06)
                    this._discretDataBase.StartAddress = 0x1800;

                if (version >= 3.0)
                {
                    return new Type[]
                    {
                        typeof(BSBGLEF),
                        typeof(Mr600AlarmJournalFormV2),
                        typeof(Mr600ConfigurationFormV2),
                        typeof(Mr600MeasuringFormV2),
                        typeof(Mr600OscilloscopeFormV2),
                        typeof(Mr600SystemJournalFormV2)
                    };
                }
                return new Type[]
                {
                    typeof(AlarmJournalForm),
                    typeof(ConfigurationForm),
                    typeof(MeasuringForm),
                    typeof(Mr600OscilloscopeForm),
                    typeof(SystemJournalForm)
                };
            }
        }

        /// <summary>
        /// Selectable version labels. The first two are range labels that Forms maps to 2.02 and
        /// 2.11.
        /// </summary>
        public List<string> Versions
        {
            get
            {
                return new List<string>
                {
                    "до 2.03",
                    "с 2.03 по 2.11",
                    "3.00",
                    "3.01",
                    "3.02",
                    "3.03",
                    "3.04",
                    "3.05"
                };
            }
        }

        #endregion [IDeviceView Members]

        #region [Help classes]

        /// <summary>
        /// Класс для хранения одной записи журнала системы
        /// </summary>
        public struct SystemRecord
        {
            /// <summary>
            /// Decoded text and formatted time of one system journal record.
            /// </summary>
            public string msg;
            public string time;
        }


        /// <summary>
        /// Журнал системы
        /// </summary>
        public class CSystemJournal : ICollection
        {
            /// <summary>
            /// The initial capacity matches SYSTEMJOURNAL_RECORD_CNT. Records are only appended and
            /// never removed here.
            /// </summary>
            private List<SystemRecord> _messages = new List<SystemRecord>(SYSTEMJOURNAL_RECORD_CNT);

            public int Count
            {
                get { return this._messages.Count; }
            }

            public SystemRecord this[int i]
            {
                get { return this._messages[i]; }
            }

            public bool IsMessageEmpty(int i)
            {
                return this._messages[i].msg == JURNAL_CLEAR;
            }

            /// <summary>
            /// Returns false without storing the record when the decoded text equals JURNAL_CLEAR.
            /// mb_CompleteExchange reads that false as the end of the journal.
            /// </summary>
            public bool AddMessage(ushort[] value)
            {
                bool ret;
                SystemRecord newMessage = this.CreateMessage(value);
                if (newMessage.msg == JURNAL_CLEAR)
                    ret = false;
                else
                {
                    ret = true;
                    this._messages.Add(newMessage);
                }
                return ret;

            }

            /// <summary>
            /// Word 0 indexes Strings.SystemJournal, and indices past its end get a fixed text. The
            /// time is words 3-2-1, then 4:5:6:7, each as two decimal digits, so value needs at
            /// least eight words; {5, 1, 2, 3, 4, 5, 6, 7} gives "03-02-01 04:05:06:07".
            /// </summary>
            private SystemRecord CreateMessage(ushort[] value)
            {
                SystemRecord rec = new SystemRecord();

                if (value[0] < Strings.SystemJournal.Count)
                    rec.msg = Strings.SystemJournal[value[0]];
                else
                    rec.msg = "СДТУ-резервные уставки";

                rec.time = value[3].ToString("d2") + "-" +
                            value[2].ToString("d2") + "-" +
                            value[1].ToString("d2") + " " +
                            value[4].ToString("d2") + ":" +
                            value[5].ToString("d2") + ":" +
                            value[6].ToString("d2") + ":" +
                            value[7].ToString("d2");

                return rec;
            }

            #region ICollection Members

            public void CopyTo(Array array, int index)
            {

            }

            public bool IsSynchronized
            {
                get { return false; }
            }

            public object SyncRoot
            {
                get { return this._messages; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return this._messages.GetEnumerator();
            }

            #endregion IEnumerable Members

        }

        /// <summary>
        /// Структура для хранения отдельной записи журнала аварий
        /// </summary>
        public struct AlarmRecord
        {
            /// <summary>
            /// Every field is a display string. code and type_value stay null when their dictionary
            /// lookups fail.
            /// </summary>
            public string time;
            public string msg;
            public string code;
            public string type_value;
            public string Ua;
            public string Ub;
            public string Uc;
            public string Uo;
            public string F;
            public string Uab;
            public string Ubc;
            public string Uca;
            public string U0;
            public string U1;
            public string U2;
            public string inSignals1;
            public string inSignals2;
        }

        /// <summary>
        /// Журнал аварий
        /// </summary>
        public class CAlarmJournal
        {
            private List<AlarmRecord> _messages =

                new List<AlarmRecord>(ALARMJOURNAL_RECORD_CNT);
            /// <summary>
            /// Lookup tables filled by the CAlarmJournal(MR600) constructor: message kind by byte
            /// 0, defense code by the low seven bits of byte 16, and measured quantity by byte 19.
            /// </summary>
            private Dictionary<ushort, string> _msgDictionary;

            private Dictionary<byte, string> _codeDictionary;

            private Dictionary<byte, string> _typeDictionary;
            private MR600 _device;

            /// <summary>
            /// Leaves the dictionaries null, so AddMessage and the lookup helpers need the
            /// CAlarmJournal(MR600) constructor.
            /// </summary>
            public CAlarmJournal() { }

            public CAlarmJournal(MR600 device)
            {
                this._device = device;
                this._msgDictionary = new Dictionary<ushort, string>(6);

                this._codeDictionary = new Dictionary<byte, string>(25);
                this._typeDictionary = new Dictionary<byte, string>(9);

                // Both 0x00 and 0x76 map to JURNAL_CLEAR, so either value in byte 0 marks an empty
                // record and ends the journal read.
                this._msgDictionary.Add(0x00, JURNAL_CLEAR);
                this._msgDictionary.Add(0x01, "Сигнализация");
                this._msgDictionary.Add(0x02, "Авария");
                this._msgDictionary.Add(0x76, JURNAL_CLEAR);
                this._msgDictionary.Add(0xFF, "Нет сообщения");

                // Codes 0x01..0x08 are the external defenses ВЗ-1..ВЗ-8. Voltage stages follow up
                // to 0x18, and frequency stages occupy 0x19..0x20.
                this._codeDictionary.Add(0x01, "ВЗ-1");
                this._codeDictionary.Add(0x02, "ВЗ-2");
                this._codeDictionary.Add(0x03, "ВЗ-3");
                this._codeDictionary.Add(0x04, "ВЗ-4");
                this._codeDictionary.Add(0x05, "ВЗ-5");
                this._codeDictionary.Add(0x06, "ВЗ-6");
                this._codeDictionary.Add(0x07, "ВЗ-7");
                this._codeDictionary.Add(0x08, "ВЗ-8");
                this._codeDictionary.Add(0x09, "U>");
                this._codeDictionary.Add(0x0a, "U>>");
                this._codeDictionary.Add(0x0b, "U>>>");
                this._codeDictionary.Add(0x0c, "U>>>>");
                this._codeDictionary.Add(0x0d, "U<");
                this._codeDictionary.Add(0x0e, "U<<");
                this._codeDictionary.Add(0x0f, "U<<<");
                this._codeDictionary.Add(0x10, "U<<<<");
                this._codeDictionary.Add(0x11, "U0>");
                this._codeDictionary.Add(0x12, "U0>>");
                this._codeDictionary.Add(0x13, "U0>>>");
                this._codeDictionary.Add(0x14, "U0>>>>");
                this._codeDictionary.Add(0x15, "U1<");
                this._codeDictionary.Add(0x16, "U1<<");
                this._codeDictionary.Add(0x17, "U2>");
                this._codeDictionary.Add(0x18, "U2>>");
                this._codeDictionary.Add(0x19, "F>");
                this._codeDictionary.Add(0x1a, "F>>");
                this._codeDictionary.Add(0x1b, "F>>>");
                this._codeDictionary.Add(0x1c, "F>>>>");
                this._codeDictionary.Add(0x1d, "F<");
                this._codeDictionary.Add(0x1e, "F<<");
                this._codeDictionary.Add(0x1f, "F<<<");
                this._codeDictionary.Add(0x20, "F<<<<");

                // Keys 0x00..0x0b name the quantity whose value is stored in bytes 20-21 of the
                // record.
                this._typeDictionary.Add(0x00, "ВЗ");
                this._typeDictionary.Add(0x01, "F");
                this._typeDictionary.Add(0x02, "Uo");
                this._typeDictionary.Add(0x03, "Ua");
                this._typeDictionary.Add(0x04, "Ub");
                this._typeDictionary.Add(0x05, "Uc");
                this._typeDictionary.Add(0x06, "Uab");
                this._typeDictionary.Add(0x07, "Ubc");
                this._typeDictionary.Add(0x08, "Uca");
                this._typeDictionary.Add(0x09, "U0");
                this._typeDictionary.Add(0x0a, "U1");
                this._typeDictionary.Add(0x0b, "U2");
            }

            public int Count
            {
                get { return this._messages.Count; }
            }

            public AlarmRecord this[int i]
            {
                get { return this._messages[i]; }
            }

            public bool IsMessageEmpty(int i)
            {
                return this._messages[i].msg == JURNAL_CLEAR;
            }

            /// <summary>
            /// Common.SwapArrayItems rearranges the caller's array in place before decoding. As in
            /// the system journal, a JURNAL_CLEAR record is reported with false and not stored.
            /// </summary>
            public bool AddMessage(byte[] value)
            {
                Common.SwapArrayItems(ref value);
                bool ret;
                AlarmRecord newMessage = this.CreateMessage(value);
                if (newMessage.msg == JURNAL_CLEAR)
                    ret = false;
                else
                {
                    ret = true;
                    this._messages.Add(newMessage);
                }
                return ret;
            }

            /// <summary>
            /// An unknown byte falls back to the entry for 0, which is JURNAL_CLEAR.
            /// </summary>
            public string GetMessage(byte b)
            {
                try
                {
                    return this._msgDictionary[b];
                }
                catch (KeyNotFoundException)
                {
                    return this._msgDictionary[0];
                }
            }

            /// <summary>
            /// Formats seven bytes as unpadded hexadecimal: bytes 2-1-0, then 3:4:5:6. Bytes {0x01,
            /// 0x02, 0x03, 0x04, 0x05, 0x06, 0x0A} give "3-2-1 4:5:6:a".
            /// </summary>
            public string GetDateTime(byte[] datetime)
            {
                return datetime[2].ToString("x") + "-" +
                                datetime[1].ToString("x") + "-" +
                                datetime[0].ToString("x") + " " +
                                datetime[3].ToString("x") + ":" +
                                datetime[4].ToString("x") + ":" +
                                datetime[5].ToString("x") + ":" +
                                datetime[6].ToString("x");
            }

            /// <summary>
            /// Bit 7 of codeByte picks the main or reserve group, and its low seven bits select the
            /// code name. Bits 3..0 of phaseByte each give "_", "A", "B" or "C", or a space when
            /// clear. For example, 0x89 and 0x05 give "U&gt; резерв.  A C", and an unknown code
            /// returns an empty string.
            /// </summary>
            public string GetCode(byte codeByte, byte phaseByte)
            {
                string rezerv = ((codeByte & 0x80) == 0) ? "основная" : "резерв.";
                string phase = "";
                phase += ((phaseByte & 0x8) == 0) ? " " : "_";
                phase += ((phaseByte & 0x4) == 0) ? " " : "A";
                phase += ((phaseByte & 0x2) == 0) ? " " : "B";
                phase += ((phaseByte & 0x1) == 0) ? " " : "C";
                byte code = (byte)(codeByte & 0x7F);
                try
                {
                    return this._codeDictionary[code] + " " + rezerv + " " + phase;
                }
                catch (KeyNotFoundException)
                {
                    return "";
                }
            }


            /// <summary>
            /// Reads the swapped buffer by byte index: 0 kind, even bytes 2..14 the time fields, 16
            /// code, 18 phases and 19 quantity type. Bytes 20..43 are twelve 16-bit values (the
            /// type value, frequency, then ten voltages), and 44 and 45 are the input-signal bytes.
            /// At least 46 bytes are needed.
            /// </summary>
            private AlarmRecord CreateMessage(byte[] buffer)
            {
                AlarmRecord rec = new AlarmRecord();

                // Byte 0 is looked up with the plain indexer outside the try block. A value
                // missing from _msgDictionary therefore throws KeyNotFoundException to the caller.
                rec.msg = this._msgDictionary[buffer[0]];
                // Only the even bytes 2..14 are used, in the order 6-4-2, then 8:10:12:14, each
                // printed as two decimal digits.
                rec.time = buffer[6].ToString("d2") + "-" +
                            buffer[4].ToString("d2") + "-" +
                            buffer[2].ToString("d2") + " " +
                            buffer[8].ToString("d2") + ":" +
                            buffer[10].ToString("d2") + ":" +
                            buffer[12].ToString("d2") + ":" +
                            buffer[14].ToString("d2");

                // A code or type byte missing from its dictionary skips the rest of this block.
                // The record is still built, with code or type_value left null.
                try
                {
                    string rezerv = ((buffer[16] & 0x80) == 0) ? "основная" : "резерв.";
                    string phase = "";
                    phase += ((buffer[18] & 0x8) == 0) ? " " : "_";
                    phase += ((buffer[18] & 0x4) == 0) ? " " : "A";
                    phase += ((buffer[18] & 0x2) == 0) ? " " : "B";
                    phase += ((buffer[18] & 0x1) == 0) ? " " : "C";
                    byte code = (byte)(buffer[16] & 0x7F);
                    rec.code = this._codeDictionary[code] + " " + rezerv + " " + phase;

                    // TOWORD(buffer[21], buffer[20]) takes byte 21 as the high byte, the same
                    // pairing the measured values below use.
                    double val1 = Measuring.GetConstraintOnly(Common.TOWORD(buffer[21], buffer[20]), ConstraintKoefficient.K_25600);
                    
                    // A zero type byte means no quantity is reported, and it gives an empty string
                    // instead of a lookup.
                    if (buffer[19] == 0)
                    {
                        rec.type_value = "";
                    }
                    else
                    {
                        rec.type_value = this._typeDictionary[buffer[19]] + string.Format(" = {0:F2}", val1);
                    }
                }
                catch (KeyNotFoundException)
                {
                }

                // Frequency uses Measuring.GetF, while every voltage is scaled with K_25600. Each
                // value is then printed with two decimals.
                double valF = Measuring.GetF(Common.TOWORD(buffer[23], buffer[22]));
                double valUa = Measuring.GetConstraintOnly(Common.TOWORD(buffer[25], buffer[24]), ConstraintKoefficient.K_25600);
                double valUb = Measuring.GetConstraintOnly(Common.TOWORD(buffer[27], buffer[26]), ConstraintKoefficient.K_25600);
                double valUc = Measuring.GetConstraintOnly(Common.TOWORD(buffer[29], buffer[28]), ConstraintKoefficient.K_25600);
                double valUo = Measuring.GetConstraintOnly(Common.TOWORD(buffer[31], buffer[30]), ConstraintKoefficient.K_25600);
                double valUab = Measuring.GetConstraintOnly(Common.TOWORD(buffer[33], buffer[0x20]), ConstraintKoefficient.K_25600);
                double valUbc = Measuring.GetConstraintOnly(Common.TOWORD(buffer[35], buffer[34]), ConstraintKoefficient.K_25600);
                double valUca = Measuring.GetConstraintOnly(Common.TOWORD(buffer[37], buffer[36]), ConstraintKoefficient.K_25600);
                double valU0 = Measuring.GetConstraintOnly(Common.TOWORD(buffer[39], buffer[38]), ConstraintKoefficient.K_25600);
                double valU1 = Measuring.GetConstraintOnly(Common.TOWORD(buffer[41], buffer[40]), ConstraintKoefficient.K_25600);
                double valU2 = Measuring.GetConstraintOnly(Common.TOWORD(buffer[43], buffer[42]), ConstraintKoefficient.K_25600);

                rec.F = string.Format("{0:F2}", valF);
                rec.Ua = string.Format("{0:F2}", valUa);
                rec.Ub = string.Format("{0:F2}", valUb);
                rec.Uc = string.Format("{0:F2}", valUc);
                rec.Uo = string.Format("{0:F2}", valUo);
                rec.Uab = string.Format("{0:F2}", valUab);
                rec.Ubc = string.Format("{0:F2}", valUbc);
                rec.Uca = string.Format("{0:F2}", valUca);
                rec.U0 = string.Format("{0:F2}", valU0);
                rec.U1 = string.Format("{0:F2}", valU1);
                rec.U2 = string.Format("{0:F2}", valU2);

                // Bytes 0x2c and 0x2d each become eight input bits, shown as text through
                // Common.BitsToString.
                byte[] in1 = new byte[] { buffer[0x2c] };
                byte[] in2 = new byte[] { buffer[0x2d] };
                rec.inSignals1 = Common.BitsToString(new BitArray(in1));
                rec.inSignals2 = Common.BitsToString(new BitArray(in2));

                return rec;
            }
        }
        /// <summary>
        /// Выходные реле
        /// </summary>
        public class COutputRele : ICollection
        {
            /// <summary>
            /// Sixteen relays of two words each occupy 32 words, starting at word 24 of the
            /// output-signal slot.
            /// </summary>
            public const int LENGTH = 32;
            public const int COUNT = 16;
            public const int OFFSET = 24;

            private List<OutputReleItem> _releList = new List<OutputReleItem>(COUNT);

            /// <summary>
            /// Starts with sixteen zeroed items so that Count equals COUNT before any load.
            /// </summary>
            public COutputRele()
            {
                this.SetBuffer(new ushort[LENGTH]);
            }

            [DisplayName("Количество")]
            public int Count
            {
                get { return this._releList.Count; }
            }

            /// <summary>
            /// The list is cleared before the length check, so a buffer that is not 32 words throws
            /// and leaves the collection empty. Each word pair (2k, 2k+1) becomes item k.
            /// </summary>
            public void SetBuffer(ushort[] values)
            {
                this._releList.Clear();
                if (values.Length != LENGTH)
                    throw new ArgumentOutOfRangeException("Rele values", LENGTH, "Output rele length must be 16");
                for (int i = 0; i < LENGTH; i += 2)
                {
                    this._releList.Add(new OutputReleItem(values[i], values[i + 1]));
                }
            }

            /// <summary>
            /// Reads exactly COUNT items, so it needs at least sixteen. The callers check Count ==
            /// COUNT first.
            /// </summary>
            public ushort[] ToUshort()
            {
                ushort[] result = new ushort[COUNT * 2];
                for (int i = 0; i < COUNT; i++)
                {
                    result[i * 2] = this._releList[i].Value[0];
                    result[i * 2 + 1] = this._releList[i].Value[1];
                }
                return result;
            }

            public OutputReleItem this[int i]
            {
                get { return this._releList[i]; }
                set { this._releList[i] = value; }
            }

            /// <summary>
            /// Adding an item grows the list beyond COUNT. After that, SaveOutputSignals and
            /// Serialize stop copying the relays into the slot.
            /// </summary>
            public void Add(OutputReleItem item)
            {
                this._releList.Add(item);
            }

            #region ICollection Members

            public void CopyTo(Array array, int index)
            {

            }

            [Browsable(false)]
            public bool IsSynchronized
            {
                get { return false; }
            }

            [Browsable(false)]
            public object SyncRoot
            {
                get { return this; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return this._releList.GetEnumerator();
            }

            #endregion IEnumerable Members
        }

        /// <summary>
        /// Выходное реле
        /// </summary>
        public class OutputReleItem
        {
            /// <summary>
            /// In _hiWord the low byte is the signal index into Strings.All and bit 8 is the
            /// blinker flag. _loWord holds the pulse duration in device time encoding.
            /// </summary>
            private ushort _hiWord;
            private ushort _loWord;

            public override string ToString()
            {
                return "Выходное реле";
            }

            [XmlAttribute("Значения")]
            [DisplayName("Значения"), Description("Данные в словном виде"), Category("Словный вид")]
            [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
            public ushort[] Value
            {
                // The getter returns a new two-element array, so changing its elements does not
                // alter the item. Assign a whole array to the setter instead; it needs at least
                // two elements.
                get { return new ushort[] { this._hiWord, this._loWord }; }
                set
                {
                    this._hiWord = value[0];
                    this._loWord = value[1];
                }
            }


            public OutputReleItem() { }

            public OutputReleItem(ushort hiWord, ushort loWord)
            {
                this.SetItem(hiWord, loWord);
            }

            public void SetItem(ushort hiWord, ushort loWord)
            {
                this._hiWord = hiWord;
                this._loWord = loWord;
            }


            /// <summary>
            /// Тип реле - повторитель или блинкер
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public bool IsBlinker
            {
                get { return (this._hiWord & 0x100) != 0; }
                set
                {
                    // Clearing works by setting bit 8 and then subtracting 0x100, which leaves
                    // every other bit unchanged. For example, 0x0105 becomes 0x0005.
                    if (value)
                        this._hiWord |= 0x100;
                    else
                    {
                        this._hiWord |= 0x100;
                        this._hiWord -= 0x100;
                    }
                }
            }

            [XmlAttribute("Тип")]
            [DisplayName("Тип"), Description("Тип сигнала реле"), Category("Текстовый вид")]
            [TypeConverter(typeof(BlinkerTypeConverter))]
            public string Type
            {
                get
                {
                    string result = "";
                    result = this.IsBlinker == true ? "Блинкер" : "Повторитель";
                    return result;
                }
                // Only the two exact strings are accepted; any other value throws
                // ArgumentException.
                set
                {
                    if (value == "Блинкер")
                        this.IsBlinker = true;
                    else if (value == "Повторитель")
                        this.IsBlinker = false;
                    else throw new ArgumentException("Rele type undefined", "Type");
                }
            }

            /// <summary>
            /// значение байта самого сигнала
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public byte SignalByte
            {
                get { return Common.LOBYTE(this._hiWord); }
                // Replaces only the low byte, so the blinker flag in the high byte is kept.
                set { this._hiWord = Common.TOWORD(Common.HIBYTE(this._hiWord), value); }
            }

            [XmlAttribute("Сигнал")]
            [DisplayName("Вид"), Description("Вид сигнала реле"), Category("Текстовый вид")]
            [TypeConverter(typeof(AllSignalsTypeConverter))]
            public string SignalString
            {
                // An index past the end of Strings.All shows the last entry. The setter casts
                // IndexOf to byte, so an unknown string stores 0xFF.
                get
                {
                    string result =Strings.All[Strings.All.Count - 1];
                    if (Common.LOBYTE(this._hiWord) < Strings.All.Count)
                        result = Strings.All[Common.LOBYTE(this._hiWord)];
                    return result;
                }
                set
                {
                    byte temp = (byte)Strings.All.IndexOf(value);
                    this._hiWord = Common.TOWORD(Common.HIBYTE(this._hiWord), temp);
                }
            }

            [XmlAttribute("Импульс")]
            [DisplayName("Импульс"), Description("Длительность импульса реле"), Category("Текстовый вид")]
            public ulong ImpulseUlong
            {
                // The low word converts through Measuring.GetTime and SetTime. ImpulseUshort
                // exposes the same word without conversion.
                get { return Measuring.GetTime(this._loWord); }
                set { this._loWord = Measuring.SetTime(value); }
            }

            [XmlIgnore]
            [Browsable(false)]
            public ushort ImpulseUshort
            {
                get { return this._loWord; }
                set { this._loWord = value; }
            }
        }

        /// <summary>
        /// Выходные индикаторы
        /// </summary>
        public class COutputIndicator : ICollection
        {
            /// <summary>
            /// Six indicators of two words each occupy 12 words, starting at word 8 of the
            /// output-signal slot.
            /// </summary>
            public const int LENGTH = 12;
            public const int COUNT = 6;
            public const int OFFSET = 8;

            public void Add(OutputIndicatorItem item)
            {
                this._indList.Add(item);
            }

            #region ICollection Members

            public void CopyTo(Array array, int index)
            {

            }

            [Browsable(false)]
            public bool IsSynchronized
            {
                get { return false; }
            }

            [Browsable(false)]
            public object SyncRoot
            {
                get { return this; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return this._indList.GetEnumerator();
            }

            #endregion IEnumerable Members

            [DisplayName("Количество")]
            public int Count
            {
                get { return this._indList.Count; }
            }

            private List<OutputIndicatorItem> _indList = new List<OutputIndicatorItem>(COUNT);

            public COutputIndicator()
            {
                this.SetBuffer(new ushort[LENGTH]);
            }

            /// <summary>
            /// Like COutputRele.SetBuffer, it clears first and then throws on a wrong length,
            /// leaving the collection empty. Each word pair becomes one item.
            /// </summary>
            public void SetBuffer(ushort[] values)
            {
                this._indList.Clear();
                if (values.Length != LENGTH)
                    throw new ArgumentOutOfRangeException("Output Indicator values", LENGTH, "Output indicator length must be 16");
                for (int i = 0; i < LENGTH; i += 2)
                {
                    this._indList.Add(new OutputIndicatorItem(values[i], values[i + 1]));
                }
            }

            /// <summary>
            /// Reads exactly COUNT items, so callers check Count == COUNT before using the result.
            /// </summary>
            public ushort[] ToUshort()
            {
                ushort[] result = new ushort[LENGTH];
                for (int i = 0; i < COUNT; i++)
                {
                    result[i * 2] = this._indList[i].Value[0];
                    result[i * 2 + 1] = this._indList[i].Value[1];
                }
                return result;
            }

            public OutputIndicatorItem this[int i]
            {
                get { return this._indList[i]; }
                set { this._indList[i] = value; }
            }


        }

        /// <summary>
        /// Выходной индикатор
        /// </summary>
        public class OutputIndicatorItem
        {
            /// <summary>
            /// In _hiWord the low byte is the signal index and a nonzero high byte means blinker.
            /// Bits 0..2 of _loWord are the reset flags for indication, the alarm journal and the
            /// system journal.
            /// </summary>
            private ushort _hiWord;
            private ushort _loWord;

            public override string ToString()
            {
                return "Выходной индикатор";
            }


            [XmlAttribute("Значения")]
            [DisplayName("Значения"), Description("Данные в словном виде"), Category("Словный вид")]
            [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
            public ushort[] Value
            {
                // Returns a fresh copy. The item is changed through SetItem or the typed
                // properties.
                get { return new ushort[] { this._hiWord, this._loWord }; }
            }

            public OutputIndicatorItem() { }

            public OutputIndicatorItem(ushort hiWord, ushort loWord)
            {
                this.SetItem(hiWord, loWord);
            }

            public void SetItem(ushort hiWord, ushort loWord)
            {
                this._hiWord = hiWord;
                this._loWord = loWord;
            }

            /// <summary>
            /// Тип реле - повторитель или блинкер
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public bool IsBlinker
            {
                // Any nonzero high byte reads as blinker. Setting writes 0xFF or 0 into the whole
                // high byte and keeps the signal byte; for example, 0x0003 set to true becomes
                // 0xFF03.
                get { return Common.HIBYTE(this._hiWord) != 0; }
                set
                {
                    if (value)
                        this._hiWord = Common.TOWORD(0xFF, Common.LOBYTE(this._hiWord));
                    else
                        this._hiWord = Common.TOWORD(0, Common.LOBYTE(this._hiWord));
                }
            }

            [XmlAttribute("Тип")]
            [DisplayName("Тип"), Description("Тип сигнала индикатора"), Category("Текстовый вид")]
            [TypeConverter(typeof(BlinkerTypeConverter))]
            public string Type
            {
                get
                {
                    string result = "";
                    result = this.IsBlinker == true ? "Блинкер" : "Повторитель";
                    return result;
                }
                set
                {
                    if (value == "Блинкер")
                        this.IsBlinker = true;
                    else if (value == "Повторитель")
                        this.IsBlinker = false;
                    else throw new ArgumentException("Rele type undefined", "Type");
                }
            }

            /// <summary>
            /// значение байта самого сигнала
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public byte SignalByte
            {
                get { return Common.LOBYTE(this._hiWord); }
                set { this._hiWord = Common.TOWORD(Common.HIBYTE(this._hiWord), value); }
            }

            [XmlAttribute("Сигнал")]
            [DisplayName("Вид"), Description("Вид сигнала индикатора"), Category("Текстовый вид")]
            [TypeConverter(typeof(AllSignalsTypeConverter))]
            public string SignalString
            {
                get
                {
                    string result = Strings.All[Strings.All.Count - 1];
                    if (Common.LOBYTE(this._hiWord) < Strings.All.Count)
                        result = Strings.All[Common.LOBYTE(this._hiWord)];
                    return result;
                }
                set
                {
                    byte temp = (byte)Strings.All.IndexOf(value);
                    this._hiWord = Common.TOWORD(Common.HIBYTE(this._hiWord), temp);
                }
            }

            [XmlAttribute("Индикация")]
            [DisplayName("Сигнал индикации"), Description("Сигнал 'сброс индикации'"), Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool Indication
            {
                // Bit 0 of _loWord. Alarm (bit 1) and System (bit 2) likewise change only their
                // own bit, so 0x0000 with Indication and System set becomes 0x0005.
                get { return (this._loWord & 0x1) != 0; }
                set { this._loWord = value == true ? (ushort)(this._loWord | 0x1) : (ushort)(this._loWord & ~0x1); }
            }

            [XmlAttribute("Авария")]
            [DisplayName("Ж. аварий"), Description("Сигнал 'сброс журнала аварий'"), Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool Alarm
            {
                get { return (this._loWord & 0x2) != 0; }
                set { this._loWord = value == true ? (ushort)(this._loWord | 0x2) : (ushort)(this._loWord & ~0x2); }
            }

            [XmlAttribute("Система")]
            [DisplayName("Ж. системы"), Description("Сигнал 'сброс журнала системы'"), Category("Текстовый вид")]
            [TypeConverter(typeof(BooleanTypeConverter))]
            public bool System
            {
                get { return (this._loWord & 0x4) != 0; }
                set { this._loWord = value == true ? (ushort)(this._loWord | 0x4) : (ushort)(this._loWord & ~0x4); }
            }
        }

        /// <summary>
        /// Атрибут, указывающий, откуда брать список свойств для элемента защиты.
        /// </summary>
        public class SignalsListAttribute : System.Attribute
        {
            /// <summary>
            /// Holds a list name such as Modes2, Logic or External as a plain string. It is applied
            /// to ExternalDefenseItem properties, and this class only stores the name.
            /// </summary>
            private string _listType;

            public string ListType
            {
                get { return this._listType; }
                set { this._listType = value; }
            }

            /// <summary>
            /// Конструктор
            /// </summary>
            /// <param name="listType">Имя свойства, где лежит список</param>
            public SignalsListAttribute(string listType)
            {
                this._listType = listType;
            }
        }

        /// <summary>
        /// Внешние защиты вкупе
        /// </summary>
        public class CExternalDefenses : ICollection
        {
            /// <summary>
            /// Eight items of eight words each. The 64-word buffer taken by SetBuffer is split into
            /// two halves rather than laid out item after item.
            /// </summary>
            public const int LENGTH = 64;
            public const int COUNT = 8;

            public void Add(ExternalDefenseItem item)
            {
                this._defenseList.Add(item);
            }

            #region ICollection Members

            public void CopyTo(Array array, int index)
            {

            }

            [Browsable(false)]
            public bool IsSynchronized
            {
                get { return false; }
            }

            [Browsable(false)]
            public object SyncRoot
            {
                get { return this; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return this._defenseList.GetEnumerator();
            }

            #endregion IEnumerable Members

            private List<ExternalDefenseItem> _defenseList=new List<ExternalDefenseItem>(COUNT);


            public CExternalDefenses()
            {
                this.SetBuffer(new ushort[LENGTH]);
            }

            /// <summary>
            /// Item k takes words 0..3 from buffer[4k..4k+3] and words 4..7 from buffer[32 + 4k..35
            /// + 4k], the half-split layout produced by joining the two device slots. The list is
            /// cleared before the length check, each item gets a fresh array, and the items are
            /// named ВЗ-1..ВЗ-8.
            /// </summary>
            public void SetBuffer(ushort[] buffer)
            {
                this._defenseList.Clear();
                if (buffer.Length != LENGTH)
                    throw new ArgumentOutOfRangeException("External defense values", LENGTH, "External defense length must be 48");
                for (int i = 0; i < ALARMJOURNAL_RECORD_CNT; i += ExternalDefenseItem.LENGTH / 2)
                {
                    ushort[] temp = new ushort[ExternalDefenseItem.LENGTH];
                    Array.ConstrainedCopy(buffer, i, temp, 0, ExternalDefenseItem.LENGTH / 2);
                    Array.ConstrainedCopy(buffer, i + ALARMJOURNAL_RECORD_CNT, temp, ExternalDefenseItem.LENGTH / 2, ExternalDefenseItem.LENGTH / 2);
                    this._defenseList.Add(new ExternalDefenseItem(temp));
                }

                for (int i = 0; i < CExternalDefenses.COUNT; i++)
                {
                    this._defenseList[i].Name ="ВЗ-"+ (i + 1);
                }
            }

            [DisplayName("Количество")]
            public int Count
            {
                get { return this._defenseList.Count; }
            }

            /// <summary>
            /// Unlike SetBuffer, this places item i whole at words 8i..8i+7. SaveExternalDefenses
            /// and Serialize split the result back into the two slot halves, and they check Count
            /// first because more than eight items would not fit the 64-word array.
            /// </summary>
            public ushort[] ToUshort()
            {
                ushort[] result = new ushort[LENGTH];
                for (int i = 0; i < this.Count; i++)
                {
                    Array.ConstrainedCopy(this._defenseList[i].Values, 0, result, i * ExternalDefenseItem.LENGTH, ExternalDefenseItem.LENGTH);
                }
                return result;
            }

            public ExternalDefenseItem this[int i]
            {
                get { return this._defenseList[i]; }
                set { this._defenseList[i] = value; }
            }


        }

        /// <summary>
        /// Внешняя защита
        /// </summary>
        public class ExternalDefenseItem
        {
            /// <summary>
            /// Word layout: [0] mode in the low bits and the return flag in bit 8, [1] trigger
            /// input index, [2] blocking input in the low byte, [3] trigger time, [4] return input
            /// index, [5] return time. Words 6 and 7 are carried through unchanged.
            /// </summary>
            public const int LENGTH = 8;

            private string _name;

            private ushort[] _values = new ushort[LENGTH];

            public ExternalDefenseItem() { }

            public ExternalDefenseItem(ushort[] buffer)
            {
                this.SetItem(buffer);
            }

            [DisplayName("Имя")]
            public string Name
            {
                get { return this._name; }
                set { this._name = value; }
            }

            public override string ToString()
            {
                return "Внешняя защита";
            }

            [XmlAttribute("Значения")]
            [DisplayName("Значения"), Description("Данные в словном виде"), Category("Словный вид")]
            [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
            public ushort[] Values
            {
                get { return this._values; }
                set { this.SetItem(value); }
            }
            /// <summary>
            /// Keeps the given array itself rather than a copy, so later changes to the caller's
            /// array show up in the item. A length other than 8 throws.
            /// </summary>
            public void SetItem(ushort[] buffer)
            {
                if (buffer.Length != ExternalDefenseItem.LENGTH)
                    throw new ArgumentOutOfRangeException("External defense item value", ExternalDefenseItem.LENGTH, "External defense item length must be 6");
                this._values = buffer;
            }


            [XmlAttribute("Режим")]
            [DisplayName("Режим"), Description("Режим работы защиты"), Category("Текстовый вид")]
            [TypeConverter(typeof(ModeTypeConverter))]
            [SignalsListAttribute("Modes2")]
            public string Mode
            {
                // Reads the low four bits of word 0 and clamps the result to the last
                // Strings.Modes2 entry.
                get
                {
                    byte val = (byte)(Common.LOBYTE(this._values[0]) & 0x0f);
                    if (val >= Strings.Modes2.Count)
                        val = (byte)(Strings.Modes2.Count - 1);
                    return Strings.Modes2[val];
                }
                set { this._values[0] = Common.SetBits(this._values[0], (ushort)Strings.Modes2.IndexOf(value), 0, 1, 2); }
            }

            [XmlAttribute("Возврат")]
            [DisplayName("Возврат"), Category("Текстовый вид"), TypeConverter(typeof(BooleanTypeConverter))]
            public bool Return
            {
                // Bit 8 of word 0, read and written through Common.GetBit and Common.SetBit.
                get { return Common.GetBit(this._values[0], 8); }
                set { this._values[0] = Common.SetBit(this._values[0], 8, value); }
            }

            [XmlAttribute("Блокировка_номер")]
            [DisplayName("Номер блокировки"), Description("Номер входа блокировки ВЗ"), Category("Текстовый вид")]
            [TypeConverter(typeof(ExternalDefensesTypeConverter))]
            [SignalsListAttribute("Logic")]
            public string BlockingNumber
            {
                // Only the low byte of word 2 selects the Strings.Logic entry, but the setter
                // replaces the whole word.
                get
                {
                    ushort val = (ushort)(this._values[2] & 0xff);
                    if (val >= Strings.Logic.Count)
                        val = (ushort)(Strings.Logic.Count - 1);
                    return Strings.Logic[val];
                }
                set { this._values[2] = (ushort)Strings.Logic.IndexOf(value); }
            }

            [XmlAttribute("Срабатывание_номер")]
            [DisplayName("Номер срабатывания"), Description("Номер входа срабатывания ВЗ"), Category("Текстовый вид")]
            [TypeConverter(typeof(ExternalDefensesTypeConverter))]
            [SignalsListAttribute("External")]
            public string WorkingNumber
            {
                // The whole of word 1 is an index into Strings.External, clamped to the last
                // entry.
                get
                {
                    ushort val = (this._values[1]);
                    if (val >= Strings.External.Count)
                        val = (ushort)(Strings.External.Count - 1);
                    return Strings.External[val];
                }
                set { this._values[1] = (ushort)Strings.External.IndexOf(value); }
            }

            [XmlAttribute("Срабатывание_время")]
            [DisplayName("Время срабатывания"), Description("Выдержка времени срабатывания ВЗ"), Category("Текстовый вид")]
            public ulong WorkingTime
            {
                get { return Measuring.GetTime(this._values[3]); }
                set { this._values[3] = Measuring.SetTime(value); }
            }

            [XmlAttribute("Возврат_номер")]
            [DisplayName("Номер возврата"), Description("Номер входа возврата ВЗ"), Category("Текстовый вид")]
            [TypeConverter(typeof(ExternalDefensesTypeConverter))]
            [SignalsListAttribute("External")]
            public string ReturnNumber
            {
                get
                {
                    // The whole of word 4 is an index into Strings.External, clamped like
                    // WorkingNumber.
                    ushort val = (this._values[4]);
                    if (val >= Strings.External.Count)
                        val = (ushort)(Strings.External.Count - 1);
                    return Strings.External[val];
                }
                set { this._values[4] = (ushort)Strings.External.IndexOf(value); }
            }

            [XmlAttribute("Возврат_время")]
            [DisplayName("Время возврата"), Description("Выдержка времени возврата ВЗ"), Category("Текстовый вид")]
            public ulong ReturnTime
            {
                get { return Measuring.GetTime(this._values[5]); }
                set { this._values[5] = Measuring.SetTime(value); }
            }
        }

        /// <summary>
        /// Защиты по напряжению 
        /// </summary>
        public class CVoltageDefenses : ICollection
        {
            /// <summary>
            /// Sixteen items of four words each, stored one after another.
            /// </summary>
            public const int LENGTH = 64;
            public const int COUNT = 16;

            public void Add(VoltageDefenseItem item)
            {
                this._defenseList.Add(item);
            }

            #region ICollection Members

            public void CopyTo(Array array, int index)
            {

            }

            [Browsable(false), XmlIgnore]
            public bool IsSynchronized
            {
                get { return false; }
            }

            [Browsable(false), XmlIgnore]
            public object SyncRoot
            {
                get { return this; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return this._defenseList.GetEnumerator();
            }

            #endregion IEnumerable Members

            private List<VoltageDefenseItem> _defenseList=new List<VoltageDefenseItem>(COUNT);

            public CVoltageDefenses()
            {
                this.SetBuffer(new ushort[LENGTH]);
            }

            /// <summary>
            /// Slices the buffer in order into sixteen four-word items, names them and sets their
            /// DefenseType: 0..7 U, 8..11 U0, 12..15 U12. SignalType reads this type to pick its
            /// list, so it must be set again whenever the items are rebuilt.
            /// </summary>
            public void SetBuffer(ushort[] buffer)
            {
                this._defenseList.Clear();
                if (buffer.Length != LENGTH)
                    throw new ArgumentOutOfRangeException("Защиты по напряжению", LENGTH, "Буфер для защит по напряжению должен быть " + LENGTH);
                for (int i = 0; i < LENGTH; i += VoltageDefenseItem.LENGTH)
                {
                    ushort[] temp = new ushort[VoltageDefenseItem.LENGTH];
                    Array.ConstrainedCopy(buffer, i, temp, 0, VoltageDefenseItem.LENGTH);
                    this._defenseList.Add(new VoltageDefenseItem(temp));
                }
                this._defenseList[0].Name = "U>";
                this._defenseList[1].Name = "U>>";
                this._defenseList[2].Name = "U>>>";
                this._defenseList[3].Name = "U>>>>";
                this._defenseList[4].Name = "U<";
                this._defenseList[5].Name = "U<<";
                this._defenseList[6].Name = "U<<<";
                this._defenseList[7].Name = "U<<<<";

                this._defenseList[8].Name = "U0>";
                this._defenseList[9].Name = "U0>>";
                this._defenseList[10].Name = "U0>>>";
                this._defenseList[11].Name = "U0>>>>";
                this._defenseList[12].Name = "U1<";
                this._defenseList[13].Name = "U1<<";

                this._defenseList[14].Name = "U2>";
                this._defenseList[15].Name = "U2>>";


                for (int i = 0; i < 8; i++)
                {
                    this._defenseList[i].DefenseType = VoltageDefenseType.U;
                }
                for (int i = 8; i < 12; i++)
                {
                    this._defenseList[i].DefenseType = VoltageDefenseType.U0;
                }
                for (int i = 12; i < CVoltageDefenses.COUNT; i++)
                {
                    this._defenseList[i].DefenseType = VoltageDefenseType.U12;
                }
            }


            [DisplayName("Количество")]
            public int Count
            {
                get { return this._defenseList.Count; }
            }

            /// <summary>
            /// Places item i at words 4i..4i+3. With sixteen items this fills exactly the 64-word
            /// result.
            /// </summary>
            public ushort[] ToUshort()
            {
                ushort[] result = new ushort[CVoltageDefenses.LENGTH];
                for (int i = 0; i < this.Count; i++)
                {
                    Array.ConstrainedCopy(this._defenseList[i].Values, 0, result, i * VoltageDefenseItem.LENGTH, VoltageDefenseItem.LENGTH);
                }
                return result;
            }

            public VoltageDefenseItem this[int i]
            {
                get { return this._defenseList[i]; }
                set { this._defenseList[i] = value; }
            }

        }

        /// <summary>
        /// Типы защит по напряжению.
        /// </summary>
        public enum VoltageDefenseType
        {
            /// <summary>
            /// Защиты по Ua(b,c)
            /// </summary>
            U=0,

            /// <summary>
            /// Защиты по Uab(bc,ca)
            /// </summary>
            U12 = 1,

            /// <summary>
            /// Защиты по U0(1,2)
            /// </summary>
            U0 = 2
        }

        /// <summary>
        /// Защита по напряжению в вкупе
        /// </summary>
        public class VoltageDefenseItem
        {
            /// <summary>
            /// Word layout: [0] mode in bits 0..2 and signal type in bits 8..9, [1] trigger
            /// setting, [2] blocking input in the low byte, [3] trigger time.
            /// </summary>
            public const int LENGTH = 4;

            private string _name;
            public override string ToString()
            {
                return "Защита по напряжению";
            }

            private ushort[] _values = new ushort[LENGTH];
            private VoltageDefenseType _type = VoltageDefenseType.U;

            public VoltageDefenseItem() { }

            public VoltageDefenseItem(ushort[] buffer)
            {
                this.SetItem(buffer);
            }

            /// <summary>
            /// Items created outside CVoltageDefenses.SetBuffer keep the default U.
            /// </summary>
            [XmlAttribute("Тип"), Browsable(false)]
            public VoltageDefenseType DefenseType
            {
                get { return this._type; }
                set { this._type = value; }
            }

            [XmlAttribute("Значения")]
            [DisplayName("Значения"), Description("Данные в словном виде"), Category("Словный вид")]
            [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
            public ushort[] Values
            {
                get { return this._values; }
                set { this.SetItem(value); }
            }

            public void SetItem(ushort[] buffer)
            {
                if (buffer.Length != VoltageDefenseItem.LENGTH)
                    throw new ArgumentOutOfRangeException("Буфер защиты по напряжению", VoltageDefenseItem.LENGTH, "Буфер защит должен быть длиной" + VoltageDefenseItem.LENGTH);
                this._values = buffer;
            }


            [XmlAttribute("Режим")]
            [DisplayName("Режим"), Category("Текстовый вид"), TypeConverter(typeof(ModeTypeConverter))]
            public string Mode
            {
                get
                {
                    // Bits 0..2 of word 0 give the index into Strings.Modes, clamped to its last
                    // entry.
                    ushort val = Common.GetBits(this._values[0], 0, 1, 2);
                    if (val >= Strings.Modes.Count)
                        val = (byte)(Strings.Modes.Count - 1);
                    return Strings.Modes[val];
                }
                set { this._values[0] = Common.SetBits(this._values[0], (ushort)Strings.Modes.IndexOf(value), 0, 1, 2); }
            }

            [XmlAttribute("Тип_сигнала")]
            [DisplayName("Тип сигнала"), Category("Текстовый вид"), TypeConverter(typeof(ModeTypeConverter))]
            public string SignalType
            {
                // Chooses Strings.VoltageTypesU, VoltageTypesU12 or VoltageTypesU0 by DefenseType.
                // Bits 8 and 9 are shifted down to an index 0..3 and clamped to the list's last
                // entry, so word 0x0201 gives index 2.
                get
                {
                    List<string> list = null;
                    switch (this.DefenseType)
                    {
                        case VoltageDefenseType.U:
                            list = Strings.VoltageTypesU;
                            break;
                        case VoltageDefenseType.U12:
                            list = Strings.VoltageTypesU12;
                            break;
                        case VoltageDefenseType.U0:
                            list = Strings.VoltageTypesU0;
                            break;
                    }
                    ushort val = (ushort)(Common.GetBits(this._values[0], 8, 9) >> 8);
                    if (val >= list.Count)
                        val = (byte)(list.Count - 1);
                    return list[val];
                }
                set
                {
                    List<string> list = null;
                    switch (this.DefenseType)
                    {
                        case VoltageDefenseType.U:
                            list = Strings.VoltageTypesU;
                            break;
                        case VoltageDefenseType.U12:
                            list = Strings.VoltageTypesU12;
                            break;
                        case VoltageDefenseType.U0:
                            list = Strings.VoltageTypesU0;
                            break;
                    }
                    // Looks up the index in the same type-dependent list and writes it into bits 8
                    // and 9 of word 0.
                    this._values[0] = Common.SetBits(this._values[0], (ushort)list.IndexOf(value), 8, 9);
                }
            }

            [XmlAttribute("Блокировка_номер")]
            [DisplayName("Блокировка номер"), Description("Номер входа блокировки"), Category("Текстовый вид")]
            [TypeConverter(typeof(LogicTypeConverter))]
            public string BlockingNumber
            {
                get
                {
                    ushort val = (ushort)(this._values[2] & 0xff);
                    if (val >= Strings.Logic.Count)
                        val = (ushort)(Strings.Logic.Count - 1);
                    return Strings.Logic[val];
                }
                set { this._values[2] = (ushort)Strings.Logic.IndexOf(value); }
            }

            [XmlAttribute("Срабатывание_уставка")]
            [DisplayName("Срабатывание уставка"), Description("Уставка срабатывания"), Category("Текстовый вид")]
            public double WorkConstraint
            {
                // Word 1 is converted with K_25600 through Measuring.GetConstraint and
                // Measuring.SetConstraint.
                get
                {
                    double val = 0;
                    val = Measuring.GetConstraint(this._values[1], ConstraintKoefficient.K_25600);

                    return val;
                }
                set { this._values[1] = Measuring.SetConstraint(value, ConstraintKoefficient.K_25600); }
            }

            [XmlAttribute("Срабатывание_время")]
            [DisplayName("Срабатывание время"), Description("Выдержка времени срабатывания"), Category("Текстовый вид")]
            public ulong WorkTime
            {
                get { return Measuring.GetTime(this._values[3]); }
                set { this._values[3] = Measuring.SetTime(value); }
            }
            [XmlIgnore, Browsable(false)]
            public string Name
            {
                get { return this._name; }
                set { this._name = value; }
            }
        }

        /// <summary>
        /// Защиты по частоте
        /// </summary>
        public class CFrequenceDefenses : ICollection
        {
            /// <summary>
            /// Eight items of eight words each, stored one after another.
            /// </summary>
            public const int LENGTH = 64;
            public const int COUNT = 8;

            public void Add(FrequenceDefenseItem item)
            {
                this._defenseList.Add(item);
            }

            #region ICollection Members

            public void CopyTo(Array array, int index)
            {

            }

            [Browsable(false), XmlIgnore]
            public bool IsSynchronized
            {
                get { return false; }
            }

            [Browsable(false), XmlIgnore]
            public object SyncRoot
            {
                get { return this; }
            }

            #endregion

            #region IEnumerable Members

            public IEnumerator GetEnumerator()
            {
                return this._defenseList.GetEnumerator();
            }

            #endregion IEnumerable Members

            private List<FrequenceDefenseItem> _defenseList = new List<FrequenceDefenseItem>(8);

            public CFrequenceDefenses()
            {
                this.SetBuffer(new ushort[LENGTH]);
            }

            /// <summary>
            /// Slices the buffer in order into eight items named F&lt; through F&gt;&gt;&gt;&gt;.
            /// It then sets HaveCAPV to false for the first four; the other four keep the field's
            /// default.
            /// </summary>
            public void SetBuffer(ushort[] buffer)
            {
                this._defenseList.Clear();
                if (buffer.Length != LENGTH)
                    throw new ArgumentOutOfRangeException("Защиты по частоте", LENGTH, "Буфер для защит по частоте должен быть " + LENGTH);
                for (int i = 0; i < LENGTH; i += FrequenceDefenseItem.LENGTH)
                {
                    ushort[] temp = new ushort[FrequenceDefenseItem.LENGTH];
                    Array.ConstrainedCopy(buffer, i, temp, 0, FrequenceDefenseItem.LENGTH);
                    this._defenseList.Add(new FrequenceDefenseItem(temp));
                }
                this._defenseList[0].Name = "F<";
                this._defenseList[1].Name = "F<<";
                this._defenseList[2].Name = "F<<<";
                this._defenseList[3].Name = "F<<<<";
                this._defenseList[4].Name = "F>";
                this._defenseList[5].Name = "F>>";
                this._defenseList[6].Name = "F>>>";
                this._defenseList[7].Name = "F>>>>";

                for (int i = 0; i < 4; i++)
                {
                    this._defenseList[i].HaveCAPV = false;
                }
            }


            [DisplayName("Количество")]
            public int Count
            {
                get { return this._defenseList.Count; }
            }

            /// <summary>
            /// Places item i at words 8i..8i+7. With eight items this fills the 64-word result.
            /// </summary>
            public ushort[] ToUshort()
            {
                ushort[] result = new ushort[CFrequenceDefenses.LENGTH];
                for (int i = 0; i < this.Count; i++)
                {
                    Array.ConstrainedCopy(this._defenseList[i].Values, 0, result, i * FrequenceDefenseItem.LENGTH, FrequenceDefenseItem.LENGTH);
                }
                return result;
            }

            public FrequenceDefenseItem this[int i]
            {
                get { return this._defenseList[i]; }
                set { this._defenseList[i] = value; }
            }

        }

        /// <summary>
        /// Защита по частоте в вкупе
        /// </summary>
        public class FrequenceDefenseItem
        {
            /// <summary>
            /// Word layout: [0] mode bits 0..2, [1] frequency setting, [2] blocking input low byte,
            /// [3] delay, [4] ЧАПВ mode, [5] ЧАПВ frequency, [6] ЧАПВ blocking input low byte, [7]
            /// ЧАПВ delay.
            /// </summary>
            public const int LENGTH = 8;

            private bool _haveCAPV;
            private ushort[] _values = new ushort[LENGTH];
            private string _name;

            public FrequenceDefenseItem() { }

            public FrequenceDefenseItem(ushort[] buffer)
            {
                this.SetItem(buffer);
            }

            /// <summary>
            /// Kept outside the word buffer. New items start with the field's default, and
            /// CFrequenceDefenses.SetBuffer sets it for the items it creates.
            /// </summary>
            public bool HaveCAPV
            {
                get { return this._haveCAPV; }
                set { this._haveCAPV = value; }
            }
            [Browsable(false), XmlIgnore]
            public string Name
            {
                get { return this._name; }
                set { this._name = value; }
            }

            public override string ToString()
            {
                return "Защита по частоте";
            }

            [XmlAttribute("Значения")]
            [DisplayName("Значения"), Description("Данные в словном виде"), Category("Словный вид")]
            [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor))]
            public ushort[] Values
            {
                get { return this._values; }
                set { this.SetItem(value); }
            }

            /// <summary>
            /// Keeps the given array itself rather than a copy. A length other than 8 throws.
            /// </summary>
            public void SetItem(ushort[] buffer)
            {
                if (buffer.Length != FrequenceDefenseItem.LENGTH)
                    throw new ArgumentOutOfRangeException("Буфер защиты по частоте", FrequenceDefenseItem.LENGTH, "Буфер частоте должен быть длиной" + FrequenceDefenseItem.LENGTH);
                this._values = buffer;
            }

            [XmlAttribute("Режим")]
            [DisplayName("Режим"), Category("Текстовый вид"), Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor)), TypeConverter(typeof(ModeTypeConverter))]
            public string Mode
            {
                get
                {
                    // Bits 0..2 of word 0 index Strings.Modes, clamped to its last entry.
                    ushort val = Common.GetBits(this._values[0], 0, 1, 2);
                    if (val >= Strings.Modes.Count)
                        val = (byte)(Strings.Modes.Count - 1);
                    return Strings.Modes[val];
                }
                set { this._values[0] = Common.SetBits(this._values[0], (ushort)Strings.Modes.IndexOf(value), 0, 1, 2); }
            }

            [XmlAttribute("Блокировка_номер")]
            [DisplayName("Блокировка номер"), Description("Номер входа блокировки"), Category("Текстовый вид"), TypeConverter(typeof(ModeTypeConverter))]
            public string BlockingNumber
            {
                get
                {
                    ushort val = (ushort)(this._values[2] & 0xff);
                    if (val >= Strings.Logic.Count)
                        val = (ushort)(Strings.Logic.Count - 1);
                    return Strings.Logic[val];
                }
                set { this._values[2] = (ushort)Strings.Logic.IndexOf(value); }
            }

            [XmlAttribute("Частота")]
            [DisplayName("Частота"), Category("Текстовый вид")]
            public double Frequency
            {
                get
                {
                    double val = 0;
                    // Word 1 is scaled with K_25600, the same conversion used for CAPV_Frequency
                    // in word 5.
                    val = Measuring.GetConstraint(this._values[1], ConstraintKoefficient.K_25600);
                    return val;
                }
                set { this._values[1] = Measuring.SetConstraint(value, ConstraintKoefficient.K_25600); }
            }


            [XmlAttribute("Выдержка")]
            [DisplayName("Выдержка срабатывания"), Description("Выдержка времени срабатывания"), Category("Текстовый вид")]
            public ulong WorkTime
            {
                get { return Measuring.GetTime(this._values[3]); }
                set { this._values[3] = Measuring.SetTime(value); }
            }

            [XmlAttribute("ЧАПВ_Режим")]
            [DisplayName("ЧАПВ Режим"), Category("Текстовый вид"), Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor)), TypeConverter(typeof(ModeTypeConverter))]
            public string CAPV_Mode
            {
                get
                {
                    // Reads bits 0..3 of word 4 as an index into Strings.ModesLight, clamped to
                    // its last entry.
                    ushort val = Common.GetBits(this._values[4], 0, 1, 2, 3);
                    if (val >= Strings.ModesLight.Count)
                        val = (byte)(Strings.ModesLight.Count - 1);
                    return Strings.ModesLight[val];
                }
                set { this._values[4] = Common.SetBits(this._values[4], (ushort)Strings.ModesLight.IndexOf(value), 0, 1, 2); }
            }

            [XmlAttribute("ЧАПВ_Блокировка_номер")]
            [DisplayName("ЧАПВ Блокировка номер"), Description("Номер входа блокировки ЧАПВ"), Category("Текстовый вид")]
            [TypeConverter(typeof(ModeTypeConverter))]
            public string CAPV_BlockingNumber
            {
                get
                {
                    // Only the low byte of word 6 selects the Strings.Logic entry, but the setter
                    // replaces the whole word.
                    ushort val = (ushort)(this._values[6] & 0xff);
                    if (val >= Strings.Logic.Count)
                        val = (ushort)(Strings.Logic.Count - 1);
                    return Strings.Logic[val];
                }
                set { this._values[6] = (ushort)Strings.Logic.IndexOf(value); }
            }

            [XmlAttribute("ЧАПВ_Частота")]
            [DisplayName("ЧАПВ частота"), Category("Текстовый вид")]
            public double CAPV_Frequency
            {
                get
                {
                    double val = 0;
                    val = Measuring.GetConstraint(this._values[5], ConstraintKoefficient.K_25600);
                    return val;
                }
                set { this._values[5] = Measuring.SetConstraint(value, ConstraintKoefficient.K_25600); }
            }


            [XmlAttribute("ЧАПВ_Выдержка")]
            [DisplayName("ЧАПВ Выдержка срабатывания"), Description("Выдержка времени срабатывания ЧАПВ"), Category("Текстовый вид")]
            public ulong CAPV_WorkTime
            {
                // Word 7 holds the ЧАПВ delay in device time encoding.
                get { return Measuring.GetTime(this._values[7]); }
                set { this._values[7] = Measuring.SetTime(value); }
            }
        }

        #endregion [Help classes]
    }
}
