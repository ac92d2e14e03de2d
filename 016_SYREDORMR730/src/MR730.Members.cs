/*
 * Keeps the MR730's Modbus register windows ("slots") for each settings group, the event log
 * (system journal), the alarm journal and the live readings, together with the setting objects the
 * property grid edits. Setting MB runs Init, which builds the journal slots, the alarm journal and
 * the oscilloscope, and then subscribes mb_CompleteExchange. So MB has to be set before any load
 * or save is queued. Each Save method first copies a setting object's words into its slot, then
 * queues a write. Load methods queue reads, and Deserialize fills every listed slot from an XML
 * file before handing the words to the setting objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.ComponentModel;
using System.Drawing.Design;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Forms.Old;
using SYREDOR.MBServer;
using SYREDOR.Forms.Structures;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.MR730
{
    /// <summary>
    /// The part of МР730 the first commit lacks, written as МР700's (015 MR700.Members.cs): constants,
    /// slots, setting objects, events, the constructors and the loads and saves the handler answers. The first commit shows no address of the
    /// device's memory: the slots below are laid out in the family's МР600 order (date-time 0x200,
    /// group select 0x400, settings from 0x1000, analog 0x1800, journals 0x2000/0x2800); the sizes
    /// are the word counts the code copies.
    /// </summary>
    public partial class MR730
    {
        /// <summary>
        /// These counts size the journal slot arrays and Init's loops. ALARMJOURNAL_RECORD_CNT is
        /// also used as the 32-word length of both frequency-defense blocks.
        /// </summary>
        public const int SYSTEMJOURNAL_RECORD_CNT = 128;
        public const int ALARMJOURNAL_RECORD_CNT = 32;

        /// <summary>
        /// Each slot takes a start and an end word address. For the settings slots, end minus start
        /// equals the number of words copied into them. For example, 0x1040 − 0x1000 = 64 for a
        /// current-defense group, and 0x1170 − 0x1140 = 48 for external defenses.
        /// </summary>
        private slot _datetime = new slot(0x200, 0x207);
        /// <summary>
        /// Each of these two slots spans one word, at 0x400 and 0x401.
        /// </summary>
        private slot _constraintSelector = new slot(0x400, 0x401);
        private slot _oscCrush = new slot(0x401, 0x402);
        private slot _tokDefensesMain = new slot(0x1000, 0x1040);
        private slot _tokDefensesReserve = new slot(0x1040, 0x1080);
        private slot _voltageDefensesMain = new slot(0x1080, 0x10C0);
        private slot _voltageDefensesReserve = new slot(0x10C0, 0x1100);
        /// <summary>
        /// 0x1100 + 32 = 0x1120, so the main frequency slot ends where the reserve one starts. The
        /// reserve slot ends at 0x1140, where external defenses begin.
        /// </summary>
        private slot _frequenceDefensesMain = new slot(0x1100, 0x1100 + ALARMJOURNAL_RECORD_CNT);
        private slot _frequenceDefensesReserve = new slot(0x1120, 0x1120 + ALARMJOURNAL_RECORD_CNT);
        private slot _externalDefenses = new slot(0x1140, 0x1170);
        private slot _inputSignals = new slot(0x1180, 0x11A0);
        /// <summary>
        /// 0x1270 − 0x1200 = 112 words. SaveOutputSignals fills words 64..79 with relays and
        /// 96..111 with indicators, so the last indicator word is the slot's last word.
        /// </summary>
        private slot _outputSignals = new slot(0x1200, 0x1270);
        /// <summary>
        /// 0x1293 − 0x1280 = 19, which matches the length of CEngingeDefenses.
        /// </summary>
        private slot _engineDefenses = new slot(0x1280, 0x1293);
        private slot _automaticsPage = new slot(0x12A0, 0x12C0);
        /// <summary>
        /// These 16-word slots follow the 64-word current-defense slots inside CTokDefenses' 80
        /// words.
        /// </summary>
        private slot _tokDefenses2Main = new slot(0x12C0, 0x12D0);
        private slot _tokDefenses2Reserve = new slot(0x12D0, 0x12E0);
        /// <summary>
        /// A single word that is loaded and saved along with the input signals. The settings file
        /// stores it as the oscillograph configuration.
        /// </summary>
        private slot _konfCount = new slot(0x12E0, 0x12E1);
        private slot _diagnostic = new slot(0x1700, 0x1710);
        private slot _analog = new slot(0x1800, 0x1820);
        /// <summary>
        /// Both arrays hold null entries until Init fills them.
        /// </summary>
        private slot[] _systemJournal = new slot[SYSTEMJOURNAL_RECORD_CNT];
        private slot[] _alarmJournal = new slot[ALARMJOURNAL_RECORD_CNT];
        /// <summary>
        /// The eight flags behind AVR_Add_Signals. Its setter packs them into word 8 of the
        /// automatics slot.
        /// </summary>
        private BitArray _bits = new BitArray(8);
        /// <summary>
        /// Cleared when a journal read starts and set once that journal's queries have been
        /// removed.
        /// </summary>
        private bool _stopSystemJournal;
        private bool _stopAlarmJournal;

        /// <summary>
        /// Save methods copy these objects into their slots. Deserialize refills them from the
        /// slots.
        /// </summary>
        private CExternalDefenses _cexternalDefenses = new CExternalDefenses();
        private CTokDefenses _ctokDefensesMain = new CTokDefenses();
        private CTokDefenses _ctokDefensesReserve = new CTokDefenses();
        private CVoltageDefenses _cvoltageDefensesMain = new CVoltageDefenses();
        private CVoltageDefenses _cvoltageDefensesReserve = new CVoltageDefenses();
        private CFrequenceDefenses _cFrequenceDefensesMain = new CFrequenceDefenses();
        private CFrequenceDefenses _cFrequenceDefensesReserve = new CFrequenceDefenses();
        private CEngingeDefenses _cengineDefenses = new CEngingeDefenses();
        private COutputRele _outputRele = new COutputRele();
        private COutputIndicator _outputIndicator = new COutputIndicator();
        private CSystemJournal _systemJournalRecords = new CSystemJournal();
        /// <summary>
        /// Created in Init rather than here because its constructor needs the device instance.
        /// </summary>
        private CAlarmJournal _alarmJournalRecords;
        private Oscilloscope _oscilloscope;

        /// <summary>
        /// Builds the journals and slots without a bus. No exchange handler is subscribed until MB
        /// is assigned.
        /// </summary>
        public MR730()
        {
            this.Init();
        }

        public MR730(Modbus mb)
        {
            // Goes through the MB setter, so Init runs and the handler is subscribed.
            this.MB = mb;
        }

        /// <summary>
        /// Setting MB creates the slots, the oscilloscope and the V2 entities before the exchange
        /// handler is subscribed, so the handler finds its oscilloscope.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public override Modbus MB
        {
            get { return this.mb; }
            set
            {
                // A null bus is ignored, and the previous bus and its subscription stay in place.
                if (null == value) return;
                this.mb = value;
                // Every assignment of a bus runs Init again. That replaces the alarm journal, the
                // oscilloscope and the journal slots, so records held by the earlier CAlarmJournal
                // are dropped.
                this.Init();
                this.mb.CompleteExchange += this.mb_CompleteExchange;
            }
        }

        private void Init()
        {
            this.HaveVersion = true;
            this._alarmJournalRecords = new CAlarmJournal(this);
            this._oscilloscope = new Oscilloscope(this);
            for (int i = 0; i < SYSTEMJOURNAL_RECORD_CNT; i++)
            {
                // Record i starts at 0x2000 + 16·i and spans 8 words. For i = 1 that is
                // 0x2010..0x2018, and for i = 127 it is 0x27F0..0x27F8, still below the alarm area
                // at 0x2800.
                this._systemJournal[i] = new slot((ushort)(0x2000 + i * 16), (ushort)(0x2000 + i * 16 + 8));
            }
            for (int i = 0; i < ALARMJOURNAL_RECORD_CNT; i++)
            {
                // Record i starts at 0x2800 + 64·i and spans 28 words. For i = 31 that is
                // 0x2FC0..0x2FDC, so the ushort cast never wraps.
                this._alarmJournal[i] = new slot((ushort)(0x2800 + i * 64), (ushort)(0x2800 + i * 64 + 28));
            }
        }

        #region Events
        public event Handler InputSignalsLoadOK, InputSignalsLoadFail, InputSignalsSaveOK, InputSignalsSaveFail;
        public event Handler OutputSignalsLoadOK, OutputSignalsLoadFail, OutputSignalsSaveOK, OutputSignalsSaveFail;
        public event Handler ExternalDefensesLoadOK, ExternalDefensesLoadFail, ExternalDefensesSaveOK, ExternalDefensesSaveFail;
        public event Handler TokDefensesLoadOK, TokDefensesLoadFail, TokDefensesSaveOK, TokDefensesSaveFail;
        public event Handler KonfCountLoadOK, KonfCountLoadFail, KonfCountSaveOK, KonfCountSaveFail;
        public event Handler AutomaticsPageLoadOK, AutomaticsPageLoadFail, AutomaticsPageSaveOK, AutomaticsPageSaveFail;
        public event Handler DiagnosticLoadOk, DiagnosticLoadFail, DateTimeLoadOk, DateTimeLoadFail, AnalogSignalsLoadOK, AnalogSignalsLoadFail;
        public event Handler SystemJournalLoadOk, EngineDefensesLoadOk, EngineDefensesLoadFail, EngineDefensesSaveOk, EngineDefensesSaveFail;
        public event Handler VoltageDefensesLoadOk, VoltageDefensesLoadFail, VoltageDefensesSaveOk, VoltageDefensesSaveFail;
        public event Handler FrequenceDefensesLoadOk, FrequenceDefensesLoadFail, FrequenceDefensesSaveOk, FrequenceDefensesSaveFail;
        public event IndexHandler SystemJournalRecordLoadOk, SystemJournalRecordLoadFail;
        public event Handler AlarmJournalLoadOk;
        public event IndexHandler AlarmJournalRecordLoadOk, AlarmJournalRecordLoadFail;
        #endregion

        [Browsable(false), XmlIgnore]
        public CSystemJournal SystemJournal
        {
            get { return this._systemJournalRecords; }
            set { this._systemJournalRecords = value; }
        }

        [Browsable(false), XmlIgnore]
        public CAlarmJournal AlarmJournal
        {
            get { return this._alarmJournalRecords; }
            set { this._alarmJournalRecords = value; }
        }

        [Browsable(false), XmlIgnore]
        public ushort[] Analog => this._analog.Value;

        [Browsable(false), XmlIgnore]
        public ushort[] Diagnostic => this._diagnostic.Value;

        // The transformer ratios scale the alarm-journal values; the first commit shows no word
        // that holds them, so they are settings of the device object.
        [XmlElement("ТТ"), DisplayName("ТТ"), Category("Параметры тока и напряжений")]
        public ushort TT { get; set; } = 1;

        [XmlElement("ТТНП"), DisplayName("ТТНП"), Category("Параметры тока и напряжений")]
        public ushort TTNP { get; set; } = 1;

        [XmlElement("ТН"), DisplayName("ТН"), Category("Параметры тока и напряжений")]
        public double TN { get; set; } = 1;

        [XmlElement("ТННП"), DisplayName("ТННП"), Category("Параметры тока и напряжений")]
        public double TNNP { get; set; } = 1;

        [XmlIgnore, DisplayName("Выходные реле"), Category("Выходные сигналы")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor)), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public COutputRele OutputRele => this._outputRele;

        [XmlIgnore, DisplayName("Индикаторы"), Category("Выходные сигналы")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor)), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public COutputIndicator OutputIndicator => this._outputIndicator;

        [XmlIgnore, DisplayName("Дополнительные сигналы АВР"), Category("Автоматика")]
        [Editor(typeof(BitsEditor), typeof(UITypeEditor)), TypeConverter(typeof(RussianObjectConverter))]
        public BitArray AVR_Add_Signals
        {
            // The getter returns only the stored BitArray and never reads word 8 back. After
            // LoadAutomaticsPage it therefore still shows the flags last assigned or deserialized.
            get { return this._bits; }
            set
            {
                this._bits = value;
                // The packed word goes into the slot right away, so the next SaveAutomaticsPage
                // sends it without any extra copy step.
                this._automaticsPage.Value[8] = Common.BitsToUshort(value);
            }
        }

        /// <summary>
        /// Unlike the other defense groups, this property carries no XmlIgnore.
        /// </summary>
        [DisplayName("Внешние защиты"), Category("Внешние защиты")]
        [Editor(typeof(RussianCollectionEditor), typeof(UITypeEditor)), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CExternalDefenses ExternalDefenses => this._cexternalDefenses;

        [XmlIgnore, DisplayName("Основная группа"), Category("Токовые защиты"), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CTokDefenses TokDefensesMain => this._ctokDefensesMain;

        [XmlIgnore, DisplayName("Резервная группа"), Category("Токовые защиты"), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CTokDefenses TokDefensesReserve => this._ctokDefensesReserve;

        [XmlIgnore, DisplayName("Основная группа"), Category("Защиты по напряжению"), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CVoltageDefenses VoltageDefensesMain => this._cvoltageDefensesMain;

        [XmlIgnore, DisplayName("Резервная группа"), Category("Защиты по напряжению"), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CVoltageDefenses VoltageDefensesReserve => this._cvoltageDefensesReserve;

        [XmlIgnore, DisplayName("Основная группа"), Category("Защиты по частоте"), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CFrequenceDefenses FrequenceDefensesMain => this._cFrequenceDefensesMain;

        [XmlIgnore, DisplayName("Резервная группа"), Category("Защиты по частоте"), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CFrequenceDefenses FrequenceDefensesReserve => this._cFrequenceDefensesReserve;

        [XmlIgnore, DisplayName("Защита двигателя"), Category("Защиты двигателя"), TypeConverter(typeof(RussianExpandableObjectConverter))]
        public CEngingeDefenses EngineDefenses => this._cengineDefenses;

        public void LoadInputSignals()
        {
            // Queues two reads: the input signals and the one-word configuration. Every query name
            // ends with DeviceNumber, so several devices on one bus get distinct names.
            this.LoadSlot(this.DeviceNumber, this._inputSignals, "LoadInputSignals" + this.DeviceNumber, this);
            this.LoadSlot(this.DeviceNumber, this._konfCount, "№" + this.DeviceNumber + " загрузить конфигурацию", this);
        }

        public void SaveInputSignals()
        {
            // Neither slot is refreshed from a setting object here. The words sent are the ones
            // last loaded or deserialized.
            this.SaveSlot(this.DeviceNumber, this._inputSignals, "SaveInputSignals" + this.DeviceNumber, this);
            this.SaveSlot(this.DeviceNumber, this._konfCount, "SaveKonfCount" + this.DeviceNumber, this);
        }

        public void LoadOutputSignals() => this.LoadSlot(this.DeviceNumber, this._outputSignals, "LoadOutputSignals" + this.DeviceNumber, this);

        public void SaveOutputSignals()
        {
            // ConstrainedCopy copies all 16 words or none, and throws if ToUshort returns fewer
            // than 16. Words 0..63 and 80..95 keep whatever the slot already held.
            Array.ConstrainedCopy(this.OutputRele.ToUshort(), 0, this._outputSignals.Value, 64, 16);
            Array.ConstrainedCopy(this.OutputIndicator.ToUshort(), 0, this._outputSignals.Value, 96, 16);
            this.SaveSlot(this.DeviceNumber, this._outputSignals, "SaveOutputSignals" + this.DeviceNumber, this);
        }

        public void LoadExternalDefenses() => this.LoadSlot(this.DeviceNumber, this._externalDefenses, "LoadExternalDefenses" + this.DeviceNumber, this);

        public void SaveExternalDefenses()
        {
            // The 48 copied words cover the whole external-defense slot.
            Array.ConstrainedCopy(this.ExternalDefenses.ToUshort(), 0, this._externalDefenses.Value, 0, 48);
            this.SaveSlot(this.DeviceNumber, this._externalDefenses, "SaveExternalDefenses" + this.DeviceNumber, this);
        }

        public void LoadTokDefenses()
        {
            // Reads are queued in the order listed: both reserve slots first, then both main
            // slots.
            this.LoadSlot(this.DeviceNumber, this._tokDefenses2Reserve, "LoadTokDefensesReserve2" + this.DeviceNumber, this);
            this.LoadSlot(this.DeviceNumber, this._tokDefensesReserve, "LoadTokDefensesReserve" + this.DeviceNumber, this);
            this.LoadSlot(this.DeviceNumber, this._tokDefenses2Main, "LoadTokDefensesMain2" + this.DeviceNumber, this);
            this.LoadSlot(this.DeviceNumber, this._tokDefensesMain, "LoadTokDefensesMain" + this.DeviceNumber, this);
        }

        public void SaveTokDefenses()
        {
            // Splits each group's 80 words: words 0..63 go to the first slot and words 64..79 go
            // to the second. This reverses the concatenation in Deserialize.
            Array.ConstrainedCopy(this.TokDefensesMain.ToUshort1(), 0, this._tokDefensesMain.Value, 0, 64);
            Array.ConstrainedCopy(this.TokDefensesMain.ToUshort2(), 0, this._tokDefenses2Main.Value, 0, 16);
            Array.ConstrainedCopy(this.TokDefensesReserve.ToUshort1(), 0, this._tokDefensesReserve.Value, 0, 64);
            Array.ConstrainedCopy(this.TokDefensesReserve.ToUshort2(), 0, this._tokDefenses2Reserve.Value, 0, 16);
            // The writes are queued with the two 16-word slots ahead of the 64-word ones.
            this.SaveSlot(this.DeviceNumber, this._tokDefenses2Main, "SaveTokDefensesMain2" + this.DeviceNumber, this);
            this.SaveSlot(this.DeviceNumber, this._tokDefenses2Reserve, "SaveTokDefensesReserve2" + this.DeviceNumber, this);
            this.SaveSlot(this.DeviceNumber, this._tokDefensesReserve, "SaveTokDefensesReserve" + this.DeviceNumber, this);
            this.SaveSlot(this.DeviceNumber, this._tokDefensesMain, "SaveTokDefensesMain" + this.DeviceNumber, this);
        }

        public void LoadVoltageDefenses()
        {
            this.LoadSlot(this.DeviceNumber, this._voltageDefensesReserve, "LoadVoltageDefensesReserve" + this.DeviceNumber, this);
            this.LoadSlot(this.DeviceNumber, this._voltageDefensesMain, "LoadVoltageDefensesMain" + this.DeviceNumber, this);
        }

        public void SaveVoltageDefenses()
        {
            // Each voltage group fills its whole 64-word slot.
            Array.ConstrainedCopy(this.VoltageDefensesMain.ToUshort(), 0, this._voltageDefensesMain.Value, 0, 64);
            Array.ConstrainedCopy(this.VoltageDefensesReserve.ToUshort(), 0, this._voltageDefensesReserve.Value, 0, 64);
            this.SaveSlot(this.DeviceNumber, this._voltageDefensesReserve, "SaveVoltageDefensesReserve" + this.DeviceNumber, this);
            this.SaveSlot(this.DeviceNumber, this._voltageDefensesMain, "SaveVoltageDefensesMain" + this.DeviceNumber, this);
        }

        public void LoadFrequenceDefenses()
        {
            this.LoadSlot(this.DeviceNumber, this._frequenceDefensesReserve, "LoadFrequenceDefensesReserve" + this.DeviceNumber, this);
            this.LoadSlot(this.DeviceNumber, this._frequenceDefensesMain, "LoadFrequenceDefensesMain" + this.DeviceNumber, this);
        }

        public void SaveFrequenceDefenses()
        {
            // Each frequency group fills its whole 32-word slot.
            Array.ConstrainedCopy(this.FrequenceDefensesMain.ToUshort(), 0, this._frequenceDefensesMain.Value, 0, ALARMJOURNAL_RECORD_CNT);
            Array.ConstrainedCopy(this.FrequenceDefensesReserve.ToUshort(), 0, this._frequenceDefensesReserve.Value, 0, ALARMJOURNAL_RECORD_CNT);
            this.SaveSlot(this.DeviceNumber, this._frequenceDefensesReserve, "SaveFrequenceDefensesReserve" + this.DeviceNumber, this);
            this.SaveSlot(this.DeviceNumber, this._frequenceDefensesMain, "SaveFrequenceDefensesMain" + this.DeviceNumber, this);
        }

        public void LoadEngineDefenses() => this.LoadSlot(this.DeviceNumber, this._engineDefenses, "LoadEngineDefenses" + this.DeviceNumber, this);

        public void SaveEngineDefenses()
        {
            // Fills the whole 19-word engine slot.
            Array.ConstrainedCopy(this.EngineDefenses.ToUshort(), 0, this._engineDefenses.Value, 0, 19);
            this.SaveSlot(this.DeviceNumber, this._engineDefenses, "SaveEngineDefenses" + this.DeviceNumber, this);
        }

        /// <summary>
        /// The period is new TimeSpan(1000), which is 1000 ticks of 100 ns, or 0.1 ms.
        /// RemoveAnalogSignals builds the same query name, and that name is how the cyclic read is
        /// removed.
        /// </summary>
        public void LoadAnalogSignalsCycle() => this.LoadSlotCycle(this.DeviceNumber, this._analog, "LoadAnalogSignals" + this.DeviceNumber, new TimeSpan(1000), 10, this);

        public void LoadDiagnosticCycle() => this.LoadSlotCycle(this.DeviceNumber, this._diagnostic, "LoadDiagnostic" + this.DeviceNumber, new TimeSpan(1000), 10, this);

        /// <summary>
        /// Must match the name built in LoadAnalogSignalsCycle exactly, including DeviceNumber.
        /// </summary>
        public void RemoveAnalogSignals() => this.MB.RemoveQuery("LoadAnalogSignals" + this.DeviceNumber);

        public void RemoveDiagnostic() => this.MB.RemoveQuery("LoadDiagnostic" + this.DeviceNumber);

        /// <summary>
        /// Only record 0 is requested here. Its name has the form LoadSJRecord{index}_{device},
        /// which RemoveSystemJournal's expression matches.
        /// </summary>
        public void LoadSystemJournal()
        {
            this._stopSystemJournal = false;
            this.LoadSlot(this.DeviceNumber, this._systemJournal[0], "LoadSJRecord0_" + this.DeviceNumber, this);
        }

        public void LoadAlarmJournal()
        {
            this._stopAlarmJournal = false;
            // Record 0 uses the name form LoadALRecord{index}_{device}, which RemoveAlarmJournal's
            // expression matches.
            this.LoadSlot(this.DeviceNumber, this._alarmJournal[0], "LoadALRecord0_" + this.DeviceNumber, this);
        }

        public void RemoveSystemJournal()
        {
            // (\d+) matches any record index, so every queued record query for this device's
            // system journal is removed, not just record 0.
            foreach (Query query in this.MB.GetQueryByExpression("LoadSJRecord(\\d+)_" + this.DeviceNumber)) this.MB.RemoveQuery(query.name);
            this._stopSystemJournal = true;
        }

        public void RemoveAlarmJournal()
        {
            foreach (Query query in this.MB.GetQueryByExpression("LoadALRecord(\\d+)_" + this.DeviceNumber)) this.MB.RemoveQuery(query.name);
            this._stopAlarmJournal = true;
        }

        /// <summary>
        /// Reads a settings file written by Serialize (root МР73X_уставки), as МР700's Deserialize
        /// does, and spreads the slot words into the setting objects.
        /// </summary>
        public void Deserialize(string binFileName)
        {
            // First every slot is filled from the file; only after that are the setting objects
            // given their words. A file that fails partway leaves the setting objects untouched.
            var doc = new XmlDocument();
            try
            {
                doc.Load(binFileName);
                // Each of the 17 names must exist under the root element. If one is missing,
                // SelectSingleNode returns null, the InnerText access throws
                // NullReferenceException, and the filter turns that into FileLoadException.
                foreach (var (name, slot) in this.SettingSlots())
                {
                    slot.Value = Common.TOWORDS(Convert.FromBase64String(doc.SelectSingleNode("/МР73X_уставки/" + name).InnerText), true);
                }
            }
            catch (Exception e) when (e is XmlException || e is NullReferenceException)
            {
                throw new FileLoadException("Файл уставок МР73X поврежден", binFileName);
            }
            // The flags element is optional; without it all eight flags read as cleared.
            XmlNode bits = doc.SelectSingleNode("/МР73X_уставки/Автоматика_разрешение_запуска");
            this._bits = bits == null ? new BitArray(8) : Common.StringToBits(bits.InnerText);
            this.ExternalDefenses.SetBuffer(this._externalDefenses.Value);
            // 64 + 16 words are joined to give the 80 words CTokDefenses works on.
            this.TokDefensesMain.SetBuffer(this._tokDefensesMain.Value.Concat(this._tokDefenses2Main.Value).ToArray());
            this.TokDefensesReserve.SetBuffer(this._tokDefensesReserve.Value.Concat(this._tokDefenses2Reserve.Value).ToArray());
            this.VoltageDefensesMain.SetBuffer(this._voltageDefensesMain.Value);
            this.VoltageDefensesReserve.SetBuffer(this._voltageDefensesReserve.Value);
            this.EngineDefenses.SetBuffer(this._engineDefenses.Value);
            this.FrequenceDefensesMain.SetBuffer(this._frequenceDefensesMain.Value);
            this.FrequenceDefensesReserve.SetBuffer(this._frequenceDefensesReserve.Value);
            // Uses the same word ranges, 64..79 and 96..111, that SaveOutputSignals writes.
            this.OutputRele.SetBuffer(this._outputSignals.Value.Skip(64).Take(16).ToArray());
            this.OutputIndicator.SetBuffer(this._outputSignals.Value.Skip(96).Take(16).ToArray());
        }

        /// <summary>
        /// These are the 17 element names and their slots used by Deserialize. The analog slot and
        /// the two one-word selector slots are not listed, so a settings file never sets them.
        /// </summary>
        private (string, slot)[] SettingSlots() => new[]
        {
            ("Версия", this._infoSlot), ("Дата_время", this._datetime), ("Входные_сигналы", this._inputSignals), ("Выходные_сигналы", this._outputSignals),
            ("Диагностика", this._diagnostic), ("Защиты_двигателя", this._engineDefenses), ("Защиты_внешние", this._externalDefenses),
            ("Защиты_токовые_основные", this._tokDefensesMain), ("Защиты_токовые_резервные", this._tokDefensesReserve),
            ("Защиты_токовые2_основные", this._tokDefenses2Main), ("Защиты_токовые2_резервные", this._tokDefenses2Reserve),
            ("Защиты_напряжения_основные", this._voltageDefensesMain), ("Защиты_напряжения_резервные", this._voltageDefensesReserve),
            ("Автоматика", this._automaticsPage), ("Защиты_частоты_основные", this._frequenceDefensesMain),
            ("Защиты_частоты_резервные", this._frequenceDefensesReserve), ("Конфигурация_осцилографа", this._konfCount)
        };

        public void LoadAutomaticsPage()
        {
            this.LoadSlot(this.DeviceNumber, this._automaticsPage, "LoadAutomaticsPage" + this.DeviceNumber, this);
        }

        public void SaveAutomaticsPage()
        {
            // The automatics slot is written as it stands. Of its 32 words, only word 8 is changed
            // in this file, by the AVR_Add_Signals setter.
            this.SaveSlot(this.DeviceNumber, this._automaticsPage, "SaveAutomaticsPage" + this.DeviceNumber, this);
        }

        /// <summary>
        /// A block of setting words with no item layout shown in the first commit: it keeps the
        /// words it is given and gives them back.
        /// </summary>
        public class WordsBlock
        {
            private ushort[] _values;

            public WordsBlock(int length)
            {
                // Starts as that many zero words.
                this._values = new ushort[length];
            }

            [DisplayName("Значения"), Category("Словный вид")]
            public ushort[] Values => this._values;

            public void SetBuffer(ushort[] buffer)
            {
                // Stores a clone, so later changes to the caller's buffer do not reach the block.
                // The stored length becomes the buffer's length, not the constructor's.
                this._values = (ushort[])buffer.Clone();
            }

            public ushort[] ToUshort()
            {
                // Returns a copy, so a caller changing the result cannot alter the block.
                return (ushort[])this._values.Clone();
            }

            public override string ToString() => "Уставки";
        }

        /// <summary>
        /// 64 words, the size of one voltage slot.
        /// </summary>
        public class CVoltageDefenses : WordsBlock { public CVoltageDefenses() : base(64) { } }

        /// <summary>
        /// 32 words, the size of one frequency slot.
        /// </summary>
        public class CFrequenceDefenses : WordsBlock { public CFrequenceDefenses() : base(ALARMJOURNAL_RECORD_CNT) { } }

        /// <summary>
        /// 19 words, the size of the engine slot.
        /// </summary>
        public class CEngingeDefenses : WordsBlock { public CEngingeDefenses() : base(19) { } }

        /// <summary>
        /// Both current-defense blocks as one array: 64 words of the first slot, then 16 of the
        /// second. I, I0, I2 and In (the HTML report's values) lie in no word the first commit shows.
        /// </summary>
        public class CTokDefenses : WordsBlock
        {
            public CTokDefenses() : base(80) { }

            /// <summary>
            /// Needs at least 64 stored words, and ToUshort2 needs at least 80. Otherwise
            /// Array.Copy throws ArgumentException.
            /// </summary>
            public ushort[] ToUshort1() { var result = new ushort[64]; Array.Copy(this.Values, result, 64); return result; }

            public ushort[] ToUshort2() { var result = new ushort[16]; Array.Copy(this.Values, 64, result, 0, 16); return result; }

            /// <summary>
            /// These four are plain properties outside Values, so SetBuffer, ToUshort1 and
            /// ToUshort2 neither fill nor write them.
            /// </summary>
            public ushort I { get; set; }
            public ushort I0 { get; set; }
            public ushort I2 { get; set; }
            public ushort In { get; set; }
        }

        public partial class CAlarmJournal
        {
            /// <summary>
            /// Messages as in the family's МР600; the type texts are the ones GetTypeValue scales,
            /// in its order; the protection codes are not in the first commit and show as numbers.
            /// </summary>
            public CAlarmJournal(MR730 device)
            {
                this._device = device;
                this._msgDictionary = new Dictionary<ushort, string>();
                this._codeDictionary = new Dictionary<byte, string>();
                this._typeDictionary = new Dictionary<byte, string>();
                this._msgDictionary.Add(0x00, "Журнал пуст");
                this._msgDictionary.Add(0x01, "Сигнализация");
                this._msgDictionary.Add(0x02, "Авария");
                // Codes 0x00 and 0x76 give the same text. IsMessageEmpty compares that text, so a
                // record with either code counts as empty.
                this._msgDictionary.Add(0x76, "Журнал пуст");
                this._msgDictionary.Add(0xFF, "Нет сообщения");
                // The byte loop stops at 0x7F, giving 128 keys that each map to their own decimal
                // text; for example, 0x0A maps to "10".
                for (byte i = 0; i < 0x80; i++)
                {
                    this._codeDictionary.Add(i, i.ToString());
                }
                string[] types = { "U0", "U1", "U2", "Ua", "Ub", "Uc", "I0", "I1", "I2", "Ia", "Ib", "Ic", "In", "Un", "Pn", "Uab", "Ubc", "Uca", "Pa", "Pb", "Pc", "P0", "P1", "P2", "I2/I1", "Ig", "Q", "F", "Обрыв провода" };
                for (int i = 0; i < types.Length; i++)
                {
                    // Keys start at 1, so "U0" is 1 and "Обрыв провода" is 29. Key 0 has no entry.
                    this._typeDictionary.Add((byte)(i + 1), types[i]);
                }
            }

            public int Count => this._messages.Count;

            public AlarmRecord this[int i] => this._messages[i];

            public bool IsMessageEmpty(int i)
            {
                // Compares the message text, not the message code.
                return "Журнал пуст" == this._messages[i].msg;
            }

            /// <summary>
            /// Swaps each word's bytes first, as МР600's CAlarmJournal does, so the bytes are in
            /// the order CreateMessage indexes.
            /// </summary>
            public void AddMessage(byte[] value)
            {
                Common.SwapArrayItems(ref value);
                this._messages.Add(this.CreateMessage(value));
            }
        }
    }
}
