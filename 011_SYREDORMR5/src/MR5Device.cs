/*
 * Models one device type over Modbus and exposes typed memory entities for each firmware
 * generation (v50, v55, v60, v70, v73, v75), plus entities that every generation shares. Reading
 * Forms converts DeviceVersion to a number, creates the common entities and the matching
 * generation's entities, and returns that generation's form types. Entities of other generations
 * stay null, so Forms must be read before a form touches its generation's properties.
 * Configuration save and read are sent as a bit set or cleared under a query name built from the
 * version. OnCompleteExchange, attached by the MB setter, matches completed queries by name to
 * report the save result and to load display information, then hands every query to the base
 * handler.
 */
namespace SYREDOR.MR5
{
    using System;
    using System.Collections.Generic;
    using SYREDOR.Devices;
    using SYREDOR.Devices.MemoryEntityClasses;
    using SYREDOR.Devices.Structures;
    using SYREDOR.Forms.DisplayInfoDictionary;
    using SYREDOR.Interfaces;
    using SYREDOR.MBServer;
    using SYREDOR.MR5.BSBGL;
    using SYREDOR.MR5.FacePanel;
    using SYREDOR.MR5.V73.AlarmJournal.Structures;
    using SYREDOR.MR5.V73.Configuration.Structures.MeasuringTransformer;
    using SYREDOR.MR5.V73.Configuration.StructuresNew;
    using SYREDOR.MR5.V73.Measuring.Structures;
    using SYREDOR.MR5.V73.Oscilloscope.Structures;
    using SYREDOR.MR5.V73.SystemJournal.Structures;
    using SYREDOR.MR5.v50.AlarmJournal.Structures;
    using SYREDOR.MR5.v50.Configuration.Structures;
    using SYREDOR.MR5.v50.Configuration.Structures.Transformer;
    using SYREDOR.MR5.v50.Measuring;
    using SYREDOR.MR5.v50.Osc.Structures;
    using SYREDOR.MR5.v50.SystemJournal.Structures;
    using SYREDOR.MR5.v55.AlarmJournal.Structures;
    using SYREDOR.MR5.v55.Configuration.Structures;
    using SYREDOR.MR5.v55.Configuration.Structures.MeasuringTransformer;
    using SYREDOR.MR5.v55.Measuring.Structures;
    using SYREDOR.MR5.v55.Osc.Structures;
    using SYREDOR.MR5.v55.SystemJournal.Structures;
    using SYREDOR.MR5.v60.Configuration.Structures.ConfigStruct;
    using SYREDOR.MR5.v60.Configuration.Structures.ConfigStruct.OscConfig;
    using SYREDOR.MR5.v60.Measuring.Structures;
    using SYREDOR.MR5.v60.Structs.JournalStructs;
    using SYREDOR.MR5.v60.Structs.MeasuringStructs;
    using SYREDOR.MR5.v70.AlarmJournal.Structures;
    using SYREDOR.MR5.v70.Configuration.Structures;
    using SYREDOR.MR5.v70.Configuration.Structures.MeasuringTransformer;
    using SYREDOR.MR5.v70.Configuration.StructuresNew;
    using SYREDOR.MR5.v70.Measuring.Structures;
    using SYREDOR.MR5.v70.Oscilloscope.Structures;
    using SYREDOR.MR5.v70.SystemJournal.Structures;
    using SYREDOR.MR5.v75.AlarmJournal.Structures;
    using SYREDOR.MR5.v75.Configuration.Structures.MeasuringTransformer;
    using SYREDOR.MR5.v75.Configuration.StructuresNew;
    using SYREDOR.MR5.v75.Measuring.Structures;
    using SYREDOR.MR5.v75.Oscilloscope.Structures;
    using SYREDOR.MR5.v75.SystemJournal.Structures;
    using SYREDOR.Devices.Structures.FreeLogicStructures;

    public class MR5Device : Device, IDeviceView, INodeView, IDeviceVersion
    {
        #region [Constants]
        /// <summary>
        /// Prefix of the save command's query name. WriteConfiguration appends DeviceVersion, and
        /// OnCompleteExchange compares against the same concatenation, so both sides must build
        /// identical text. For example, version "70.01" gives "SaveConfigConfirm70.01" on send and
        /// on match.
        /// </summary>
        private const string SAVE_COMAND_CONFIRM = "SaveConfigConfirm";
        /// <summary>
        /// Prefix of the read command's query name; with version "60.02", ReadConfiguration sends
        /// "ReadConfigConfirm60.02". OnCompleteExchange has no branch for this name, so a read
        /// completion only reaches the base handler mb_CompleteExchange.
        /// </summary>
        private const string READ_COMAND_CONFIRM = "ReadConfigConfirm";
        private const string ERROR_SAVE_CONFIG = "Ошибка сохранения конфигурации";
        private const string WRITE_OK = "Конфигурация записана в устройство";
        #endregion [Constants]

        #region [Private fields]
        /// <summary>
        /// Setpoint-group switch word at 0x0400, created by InitCommonStructs for every generation.
        /// The generation-specific setpoint group entities (_groups50, _groupSetpointBase,
        /// _groups70, _groups73, _groups75) start at the same 0x0400 address with their own struct
        /// types.
        /// </summary>
        private MemoryEntity<OneWordStruct> _changeGroup;
        /// <summary>
        /// Entities used when the converted version is 75 or above, and also below 50, since both
        /// cases fall into the final else branch of Forms. All of them stay null until
        /// InitMemoryV75 runs.
        /// </summary>
        private MemoryEntity<DateTimeStruct> _dateTime75;
        private MemoryEntity<MeasureTransStruct75> _measureTrans75;
        private MemoryEntity<DiscretDataBaseStruct75> _discretDataBase75;
        /// <summary>
        /// v75 setpoint groups at 0x0400, the same start as the shared _changeGroup word.
        /// </summary>
        private MemoryEntity<GroupSetpointBaseStructV75> _groups75;
        private MemoryEntity<AnalogDataBaseStruct75> _analogDataBase75;
        /// <summary>
        /// Separate instance of the same struct and address (0x1000) as _measureTrans75 and
        /// _oscTrans75, labelled for the alarm journal.
        /// </summary>
        private MemoryEntity<MeasureTransStruct75> _measureTransAj75;
        private MemoryEntity<AlarmJournalStruct75> _alarmRecord75;
        private MemoryEntity<ConfigurationStruct75> _configuration75;
        /// <summary>
        /// Second view of the 0x1000 configuration region with a different struct type;
        /// InitMemoryV75 creates it alongside _configuration75.
        /// </summary>
        private MemoryEntity<ConfigurationStructV75new> _configuration75new;
        private MemoryEntity<SystemJournalStruct75> _systemJournal75;
        private MemoryEntity<MeasureTransStruct75> _oscTrans75;
        private MemoryEntity<OneWordStruct> _refreshOscJournalV75;
        private MemoryEntity<OscJournalStructV75> _oscJournal75;
        private MemoryEntity<OneWordStruct> _setStartPage75;
        private MemoryEntity<OscPage> _oscPage75;

        /// <summary>
        /// Entities for versions from 50 up to, but not including, 55. They are created by
        /// InitMemoryV50 and are null for every other version.
        /// </summary>
        private MemoryEntity<AnalogDataBaseV50> _analogV50;

        private MemoryEntity<DiscretDataBaseV50> _discretV50;

        /// <summary>
        /// Starts at 0x1000 like _configV50, _configV50New, _measuringAlarmV50 and
        /// _transformerOscV50. The three transformer entities share one struct type but are
        /// separate instances, each created under its own label.
        /// </summary>
        private MemoryEntity<MeasuringTransformerV50> _measuringV50;

        private MemoryEntity<DateTimeStruct> _dateTime50;

        private MemoryEntity<AlarmJournalStructV50> _alarmJournal50;

        private MemoryEntity<MeasuringTransformerV50> _measuringAlarmV50;

        private MemoryEntity<MeasuringTransformerV50> _transformerOscV50;

        /// <summary>
        /// Refresh word and journal (_oscJournalV50) both start at 0x800.
        /// </summary>
        private MemoryEntity<OneWordStruct> _refreshOscJournalV50;

        private MemoryEntity<OscJournalStructV50> _oscJournalV50;

        /// <summary>
        /// Page-number entity and page entity (_oscPageV50) both start at 0x900.
        /// </summary>
        private MemoryEntity<SetOscStartPageStruct> _setOscPageV50;

        private MemoryEntity<OscPage> _oscPageV50;

        private MemoryEntity<SystemJournalStructV50> _systemJournal50;

        private MemoryEntity<ConfigurationStructV50> _configV50;

        private MemoryEntity<ConfigurationStructV50New> _configV50New;

        private MemoryEntity<GroupSetpointBaseStructV50> _groups50;

        /// <summary>
        /// Entities for versions in the half-open range 55 to 60, created by InitMemoryV55.
        /// </summary>
        private MemoryEntity<AnalogDataBaseStructV55> _analogV55;

        private MemoryEntity<DiscretDataBaseStructV55> _discretV55;

        private MemoryEntity<MeasureTransStructV55> _measuringV55;

        private MemoryEntity<DateTimeStruct> _dateTime55;

        private MemoryEntity<AlarmJournalStructV55> _alarmJournal55;

        private MemoryEntity<MeasureTransStructV55> _measuringAlarmV55;

        /// <summary>
        /// Has no version suffix in its name, but it is the v55 setpoint group at 0x400 (0x0400),
        /// created only by InitMemoryV55 and exposed as GroupSetpointBaseV55.
        /// </summary>
        private MemoryEntity<GroupSetpointBaseStructV55> _groupSetpointBase;

        private MemoryEntity<MeasureTransStructV55> _transformerOscV55;

        private MemoryEntity<OneWordStruct> _refreshOscJournalV55;

        private MemoryEntity<OscJournalStructV55> _oscJournalV55;

        /// <summary>
        /// For v55 the oscilloscope page number is a single word, unlike the SetOscStartPageStruct
        /// that v50 uses.
        /// </summary>
        private MemoryEntity<OneWordStruct> _setOscPageV55;

        private MemoryEntity<OscPage> _oscPageV55;

        private MemoryEntity<SystemJournalStructV55> _systemJournal55;

        private MemoryEntity<ConfigurationStructV55> _configV55;

        /// <summary>
        /// Entities for versions in the half-open range 60 to 70, created by InitMemoryV60.
        /// _ramMemory60 holds the 0x1000 region that InitMemoryV60 labels as the v60 configuration.
        /// </summary>
        private MemoryEntity<RamMemoryStruct60> _ramMemory60;

        private MemoryEntity<DateTimeStruct> _dateTime60;

        private MemoryEntity<DiscretBdStruct60> _discretBd60;

        private MemoryEntity<RomMeasuringStruct60> _measuringChannel60;

        /// <summary>
        /// Same struct and 0x1000 start as _measuringChannel60 and _measuringChannel60Osc, but a
        /// separate instance labelled for the alarm journal.
        /// </summary>
        private MemoryEntity<RomMeasuringStruct60> _measuringChannel60Aj;

        private MemoryEntity<AnalogBdStruct60> _analogBd60;

        private MemoryEntity<SystemJournalStruct60> _systemJournal60;

        private MemoryEntity<AlarmJournalStruct60> _alarmRecord60;

        private MemoryEntity<OscJournalStruct60> _oscJournal60;

        private MemoryEntity<OneWordStruct> _refreshOscJournal60;

        /// <summary>
        /// Oscilloscope configuration entity at 0x1274, which exists only for v60.
        /// </summary>
        private MemoryEntity<OscConfigStruct60> _oscOptions60;

        private MemoryEntity<SetOscStartPageStruct> _setStartPage60;

        private MemoryEntity<OscPage> _oscPage60;

        private MemoryEntity<RomMeasuringStruct60> _measuringChannel60Osc;

        /// <summary>
        /// Entities for versions in the half-open range 70 to 73, created by InitMemoryV70.
        /// </summary>
        private MemoryEntity<MeasureTransStructV70> _transformator70;

        private MemoryEntity<DateTimeStruct> _dateTime70;

        private MemoryEntity<DiscretDataBaseStructV70> _discret70;

        private MemoryEntity<GroupSetpointBaseStructV70> _groups70;

        private MemoryEntity<AnalogDataBaseStructV70> _analog70;

        /// <summary>
        /// v70 linear analog entity, created at 6912 (0x1B00 in hex).
        /// </summary>
        private MemoryEntity<LinerAnalogBaseStruct> _linerAnalog;

        /// <summary>
        /// Declared among the v70 fields but created by InitMemoryV60, at the same 6912 start with
        /// the v60 struct type.
        /// </summary>
        private MemoryEntity<LinerAnalogBaseStruct60> _linerAnalog60;

        private MemoryEntity<MeasureTransStructV70> _transformatorAj70;

        private MemoryEntity<AlarmJournalStructV70> _alarmJournal70;

        private MemoryEntity<SystemJournalStructV70> _systemJournal70;

        private MemoryEntity<ConfigurationStructV70> _configuration70;

        /// <summary>
        /// Second view of the 0x1000 configuration region with a different struct type;
        /// InitMemoryV70 creates it alongside _configuration70.
        /// </summary>
        private MemoryEntity<ConfigurationStructV70New> _configuration70new;

        private MemoryEntity<MeasureTransStructV70> _oscTrans70;

        private MemoryEntity<OneWordStruct> _refreshOscJournalV70;

        private MemoryEntity<OscJournalStructV70> _oscJournal70;

        private MemoryEntity<SetOscStartPageStruct> _setStartPage70;

        private MemoryEntity<OscPage> _oscPage70;

        /// <summary>
        /// Entities for versions in the half-open range 73 to 75, created by InitMemoryV73. The set
        /// matches v70's, minus the second configuration entity.
        /// </summary>
        private MemoryEntity<MeasureTransStructV73> _transformator73;

        private MemoryEntity<DateTimeStruct> _dateTime73;

        private MemoryEntity<DiscretDataBaseStructV73> _discret73;

        private MemoryEntity<GroupSetpointBaseStructV73> _groups73;

        private MemoryEntity<AnalogDataBaseStructV73> _analog73;

        private MemoryEntity<LinerAnalogBaseStruct73> _linerAnalog73;

        private MemoryEntity<MeasureTransStructV73> _transformatorAj73;

        private MemoryEntity<AlarmJournalStructV73> _alarmJournal73;

        private MemoryEntity<SystemJournalStructV73> _systemJournal73;

        private MemoryEntity<ConfigurationStructV73> _configuration73;

        private MemoryEntity<MeasureTransStructV73> _oscTrans73;

        private MemoryEntity<OneWordStruct> _refreshOscJournalV73;

        private MemoryEntity<OscJournalStructV73> _oscJournal73;

        private MemoryEntity<SetOscStartPageStruct> _setStartPage73;

        private MemoryEntity<OscPage> _oscPage73;

        /// <summary>
        /// Free-logic program entities shared by all versions and created by InitCommonStructs.
        /// Their addresses are source 0xB000, start 0x0001, storage 0xC000 and signals 0xA000.
        /// </summary>
        private MemoryEntity<SourceProgramStruct> _sourceProgram;
        private MemoryEntity<StartStruct> _programStart;
        private MemoryEntity<ProgramStorageStruct> _programStorage;
        private MemoryEntity<ProgramSignalsStruct> _programSignals;

        /// <summary>
        /// Single words at 0x1808, 0x1809 and 0x1805 that the properties expose as stop, start and
        /// state. They are also created for every version.
        /// </summary>
        private MemoryEntity<OneWordStruct> _stopSpl;
        private MemoryEntity<OneWordStruct> _startSpl;
        private MemoryEntity<OneWordStruct> _stateSpl;
        #endregion [Private fields]

        /// <summary>
        /// Address pair 0x100 and 0x110 handed to LoadSlotCycle by LoadDisplayInfo, then filled
        /// when that query completes. It cannot be readonly because OnCompleteExchange passes it by
        /// ref.
        /// </summary>
        private   slot _slot = new slot(0x100, 0x110);

        /// <summary>
        /// Exposes the slot that LoadDisplayInfo passes to LoadSlotCycle.
        /// </summary>
        public slot DisplayInfoSlot => this._slot;

        /// <summary>
        /// Built from the loaded slot value. It is assigned by InitMemoryV70, or created on the
        /// first display-info completion, so for other generations it stays null until that query
        /// has completed once.
        /// </summary>
        public DisplayInfoDictionary FaceSizeDictionary { get; private set; }

        #region [Properties]
        /// <summary>
        /// Переключение групп уставок
        /// </summary>
        public MemoryEntity<OneWordStruct> ChangeGroup
        {
            // Null until Forms has been read once. Each later read of Forms assigns a new
            // instance, and callers holding an earlier one keep the old object.
            get { return this._changeGroup; }
        }
        #region [MR75]
        /// <summary>
        /// Дата и время
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateAndTime75
        {
            // Null until Forms has taken the v75 branch, which also covers versions below 50.
            get { return this._dateTime75; }
        }
        /// <summary>
        /// Группа уставок
        /// </summary>
        public MemoryEntity<GroupSetpointBaseStructV75> Groups75
        {
            // Shares start 0x0400 with ChangeGroup but reads it as the v75 group struct.
            get { return this._groups75; }
        }
        /// <summary>
        /// Дискретная БД
        /// </summary>
        public MemoryEntity<DiscretDataBaseStruct75> DiscretDataBase75
        {
            get { return this._discretDataBase75; }
        }
        /// <summary>
        /// Аналоговая БД
        /// </summary>
        public MemoryEntity<AnalogDataBaseStruct75> AnalogDataBase75
        {
            get { return this._analogDataBase75; }
        }
        /// <summary>
        /// Параметры измерений
        /// </summary>
        public MemoryEntity<MeasureTransStruct75> MeasureTrans75
        {
            // One of three v75 entities on 0x1000 with this struct (MeasureTrans75,
            // MeasureTransAj75, OscTransformator75). Loading one does not assign the others'
            // fields in this class.
            get { return this._measureTrans75; }
        }
        /// <summary>
        /// Параметры измерений ЖА
        /// </summary>
        public MemoryEntity<MeasureTransStruct75> MeasureTransAj75
        {
            get { return this._measureTransAj75; }
        }
        /// <summary>
        /// ЖА
        /// </summary>
        public MemoryEntity<AlarmJournalStruct75> AlarmRecord75
        {
            get { return this._alarmRecord75; }
        }
        /// <summary>
        /// ЖС
        /// </summary>
        public MemoryEntity<SystemJournalStruct75> SystemJournal75
        {
            get { return this._systemJournal75; }
        }
        /// <summary>
        /// Конфигурация
        /// </summary>
        public MemoryEntity<ConfigurationStruct75> Configuration75
        {
            // Configuration75 and Configuration75New both start at 0x1000 and are created together
            // by InitMemoryV75, so either can be loaded once the v75 branch has run.
            get { return this._configuration75; }
        }
        /// <summary>
        /// Конфигурация
        /// </summary>
        public MemoryEntity<ConfigurationStructV75new> Configuration75New
        {
            get { return this._configuration75new; }
        }
        /// <summary>
        /// Параметры измерений ЖО
        /// </summary>
        public MemoryEntity<MeasureTransStruct75> OscTransformator75
        {
            get { return this._oscTrans75; }
        }
        /// <summary>
        /// Обновление журнала осциллографа
        /// </summary>
        public MemoryEntity<OneWordStruct> RefreshOscJournalV75
        {
            get { return this._refreshOscJournalV75; }
        }
        /// <summary>
        /// Журнал осциллографа
        /// </summary>
        public MemoryEntity<OscJournalStructV75> OscJournal75
        {
            get { return this._oscJournal75; }
        }
        /// <summary>
        /// Установка стартовой страницы осциллограммы
        /// </summary>
        public MemoryEntity<OneWordStruct> SetStartPage75
        {
            // For v75 the start page is a single word, whereas v50, v60, v70 and v73 use
            // SetOscStartPageStruct.
            get { return this._setStartPage75; }
        }
        /// <summary>
        /// Страница осциллографа
        /// </summary>
        public MemoryEntity<OscPage> OscPage75
        {
            // Starts at 0x900, the same address the start-page word is written to.
            get { return this._oscPage75; }
        }
        #endregion
        #region [MR50]

        /// <summary>
        /// Аналоговые сигналы v50
        /// </summary>
        public MemoryEntity<AnalogDataBaseV50> AnalogV50
        {
            // Null until Forms has taken the branch for versions from 50 to below 55.
            get { return this._analogV50; }
        }

        /// <summary>
        /// Дискретные сигналы v50
        /// </summary>
        public MemoryEntity<DiscretDataBaseV50> DiscretV50
        {
            get { return this._discretV50; }
        }

        /// <summary>
        /// Измерительный трансформатор (измерения) v50
        /// </summary>
        public MemoryEntity<MeasuringTransformerV50> MeasuringV50
        {
            // Same 0x1000 start as ConfigV50 and the other v50 transformer entities.
            get { return this._measuringV50; }
        }

        /// <summary>
        /// ЖА | v50
        /// </summary>
        public MemoryEntity<AlarmJournalStructV50> AlarmJurnalV50
        {
            get { return this._alarmJournal50; }
        }

        /// <summary>
        /// Измерительный трансформатор (ЖА) v50
        /// </summary>
        public MemoryEntity<MeasuringTransformerV50> MeasuringAlarmV50
        {
            get { return this._measuringAlarmV50; }
        }

        /// <summary>
        /// Дата и время v50
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateTimeV50
        {
            get { return this._dateTime50; }
        }

        /// <summary>
        /// Измерительный трансформатор (ЖО) v50
        /// </summary>
        public MemoryEntity<MeasuringTransformerV50> TransformerOscV50
        {
            get { return this._transformerOscV50; }
        }

        /// <summary>
        /// Сброс журнала осциллографа v50
        /// </summary>
        public MemoryEntity<OneWordStruct> RefreshOscJournalV50
        {
            // Shares 0x800 with OscJournalV50.
            get { return this._refreshOscJournalV50; }
        }

        /// <summary>
        /// Журнал осциллографа v50
        /// </summary>
        public MemoryEntity<OscJournalStructV50> OscJournalV50
        {
            get { return this._oscJournalV50; }
        }

        /// <summary>
        /// Номер страницы осциллограммы v50
        /// </summary>
        public MemoryEntity<SetOscStartPageStruct> SetOscPageV50
        {
            // Shares 0x900 with OscPageV50.
            get { return this._setOscPageV50; }
        }

        /// <summary>
        /// Страница осциллограммы v50
        /// </summary>
        public MemoryEntity<OscPage> OscPageV50
        {
            get { return this._oscPageV50; }
        }
        /// <summary>
        /// Конфигурация v50
        /// </summary>
        public MemoryEntity<ConfigurationStructV50> ConfigV50
        {
            get { return this._configV50; }
        }

        /// <summary>
        /// Alternative struct for the v50 configuration at 0x1000. InitMemoryV50 creates it with
        /// the same label as ConfigV50.
        /// </summary>
        public MemoryEntity<ConfigurationStructV50New> ConfigV50New
        {
            get { return this._configV50New; }
        }

        /// <summary>
        /// ЖС v50
        /// </summary>
        public MemoryEntity<SystemJournalStructV50> SystemJournal50
        {
            get { return this._systemJournal50; }
        }

        /// <summary>
        /// Группа уставок v50
        /// </summary>
        public MemoryEntity<GroupSetpointBaseStructV50> Groups50
        {
            get { return this._groups50; }
        }
        #endregion

        #region [MR55]

        /// <summary>
        /// Аналоговые сигналы v55
        /// </summary>
        public MemoryEntity<AnalogDataBaseStructV55> AnalogV55
        {
            // Null until Forms has taken the branch for versions from 55 to below 60.
            get { return _analogV55; }
        }

        /// <summary>
        /// Дискретные сигналы v55
        /// </summary>
        public MemoryEntity<DiscretDataBaseStructV55> DiscretV55
        {
            get { return _discretV55 ; }
        }

        /// <summary>
        /// Измерительный трансформатор (измерения) v55
        /// </summary>
        public MemoryEntity<MeasureTransStructV55> MeasuringV55
        {
            get { return _measuringV55; }
        }

        /// <summary>
        /// Дата и время v55
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateTime55
        {
            get { return this._dateTime55; }
        }

        /// <summary>
        /// Группа уставок
        /// </summary>
        public MemoryEntity<GroupSetpointBaseStructV55> GroupSetpointBaseV55
        {
            // The v55 setpoint groups at 0x0400, the same start as ChangeGroup.
            get { return this._groupSetpointBase; }
        }

        /// <summary>
        /// ЖА v55
        /// </summary>
        public MemoryEntity<AlarmJournalStructV55> AlarmJournal55
        {
            get { return this._alarmJournal55; }
        }

        /// <summary>
        /// Измерительный трансформатор (ЖА) v55
        /// </summary>
        public MemoryEntity<MeasureTransStructV55> MeasuringAlarmV55
        {
            get { return this._measuringAlarmV55; }
        }

        /// <summary>
        /// Измерительный трансформатор (ЖО) v55
        /// </summary>
        public MemoryEntity<MeasureTransStructV55> TransformerOscV55
        {
            get { return this._transformerOscV55; }
        }

        /// <summary>
        /// Сброс журнала осциллографа v55
        /// </summary>
        public MemoryEntity<OneWordStruct> RefreshOscJournalV55
        {
            get { return this._refreshOscJournalV55; }
        }

        /// <summary>
        /// Журнал осциллографа v55
        /// </summary>
        public MemoryEntity<OscJournalStructV55> OscJournalV55
        {
            get { return this._oscJournalV55; }
        }

        /// <summary>
        /// Номер страницы осциллограммы v55
        /// </summary>
        public MemoryEntity<OneWordStruct> SetOscPageV55
        {
            // A single word for v55, unlike SetOscPageV50.
            get { return this._setOscPageV55; }
        }

        /// <summary>
        /// Страница осциллограммы v55
        /// </summary>
        public MemoryEntity<OscPage> OscPageV55
        {
            get { return this._oscPageV55; }
        }
        /// <summary>
        /// ЖС v55
        /// </summary>
        public MemoryEntity<SystemJournalStructV55> SystemJournal55
        {
            get { return this._systemJournal55; }
        }
        /// <summary>
        /// Конфигурация v55
        /// </summary>
        public MemoryEntity<ConfigurationStructV55> ConfigurationV55
        {
            // Starts at 0x1000, as do the v55 transformer entities.
            get { return this._configV55; }
        }
        #endregion

        #region [MR60]


        /// <summary>
        /// Конфигурация v60
        /// </summary>
        public MemoryEntity<RamMemoryStruct60> RamMemory60
        {
            // Holds the 0x1000 region that InitMemoryV60 labels as the v60 configuration. It is
            // null until Forms takes the 60 to 70 branch.
            get { return this._ramMemory60; }
        }

        /// <summary>
        /// Дата и время v60
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateTime60
        {
            get { return this._dateTime60; }
        }

        /// <summary>
        /// Дискретные сигналы v60
        /// </summary>
        public MemoryEntity<DiscretBdStruct60> DiscretBd60
        {
            get { return this._discretBd60; }
        }

        /// <summary>
        /// Измерительный канал (измерения) v60
        /// </summary>
        public MemoryEntity<RomMeasuringStruct60> MeasuringChannel60
        {
            // One of three separate v60 instances on 0x1000 with this struct: measuring, alarm
            // journal and oscilloscope.
            get { return this._measuringChannel60; }
        }

        /// <summary>
        /// Измерительный канал (ЖА) v60
        /// </summary>
        public MemoryEntity<RomMeasuringStruct60> MeasuringChannel60Aj
        {
            get { return this._measuringChannel60Aj; }
        }

        /// <summary>
        /// Аналоговые сигналы v60
        /// </summary>
        public MemoryEntity<AnalogBdStruct60> AnalogBd60
        {
            get { return this._analogBd60; }
        }

        /// <summary>
        /// ЖС v60
        /// </summary>
        public MemoryEntity<SystemJournalStruct60> SystemJournal60
        {
            get { return this._systemJournal60; }
        }

        /// <summary>
        /// ЖА v60
        /// </summary>
        public MemoryEntity<AlarmJournalStruct60> AlarmRecord60
        {
            get { return this._alarmRecord60; }
        }

        /// <summary>
        /// Журнал Осц v60
        /// </summary>
        public MemoryEntity<OscJournalStruct60> OscJournal60
        {
            get { return this._oscJournal60; }
        }

        /// <summary>
        /// Сброс Журнала Осц v60
        /// </summary>

        public MemoryEntity<OneWordStruct> RefreshOscJournal60
        {
            // Shares 0x800 with OscJournal60.
            get { return this._refreshOscJournal60; }
        }

        /// <summary>
        /// Конфигурация осциллографа v60
        /// </summary>

        public MemoryEntity<OscConfigStruct60> OscOptions60
        {
            // Exists only for v60; its address is 0x1274.
            get { return this._oscOptions60; }
        }

        /// <summary>
        /// Установка страницы осциллографа v60
        /// </summary>
        public MemoryEntity<SetOscStartPageStruct> SetStartPage60
        {
            // Shares 0x900 with OscPage60.
            get { return this._setStartPage60; }
        }

        /// <summary>
        /// Чтение страницы осциллографа v60
        /// </summary>
        public MemoryEntity<OscPage> OscPage60
        {
            get { return this._oscPage60; }
        }

        /// <summary>
        /// Измерительный канал (Осциллограф) v60
        /// </summary>
        public MemoryEntity<RomMeasuringStruct60> MeasuringChannel60Osc
        {
            get { return this._measuringChannel60Osc; }
        }

        #endregion [MR60]

        #region [MR70]

        /// <summary>
        /// Параметры измерений v70
        /// </summary>
        public MemoryEntity<MeasureTransStructV70> Transformator70
        {
            // Null until Forms has taken the branch for versions from 70 to below 73.
            get { return this._transformator70; }
        }

        /// <summary>
        /// Дата и время v70
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateTime70
        {
            get { return this._dateTime70; }
        }

        /// <summary>
        /// Дискретная БД v70
        /// </summary>
        public MemoryEntity<DiscretDataBaseStructV70> Discrets70
        {
            get { return this._discret70; }
        }

        /// <summary>
        /// Группа уставок v70
        /// </summary>
        public MemoryEntity<GroupSetpointBaseStructV70> Groups70
        {
            // The v70 setpoint groups at 0x0400, the same start as ChangeGroup.
            get { return this._groups70; }
        }

        /// <summary>
        /// Аналоговая БД v70
        /// </summary>
        public MemoryEntity<AnalogDataBaseStructV70> Analog70
        {
            get { return this._analog70; }
        }

        /// <summary>
        /// Линейная АБД v70
        /// </summary>
        public MemoryEntity<LinerAnalogBaseStruct> LinerAnalogSignals
        {
            // Returns the v70 entity. The v60 counterpart is LinerAnalogSignals60, which
            // InitMemoryV60 creates at the same 6912 address.
            get { return this._linerAnalog; }
        }

        /// <summary>
        /// Линейная АБД v60
        /// </summary>
        public MemoryEntity<LinerAnalogBaseStruct60> LinerAnalogSignals60
        {
            // Null unless Forms has taken the 60 to 70 branch.
            get { return this._linerAnalog60; }
        }


        /// <summary>
        /// Параметры измерений ЖА v70
        /// </summary>
        public MemoryEntity<MeasureTransStructV70> TransformatorAJ70
        {
            get { return this._transformatorAj70; }
        }

        /// <summary>
        /// ЖА V70
        /// </summary>
        public MemoryEntity<AlarmJournalStructV70> AlarmJournalV70
        {
            get { return this._alarmJournal70; }
        }

        /// <summary>
        /// ЖС v70
        /// </summary>
        public MemoryEntity<SystemJournalStructV70> SystemJournal70
        {
            get { return this._systemJournal70; }
        }

        /// <summary>
        /// Конфигурация v70
        /// </summary>
        public MemoryEntity<ConfigurationStructV70> Configuration70
        {
            // Configuration70 and Configuration70New both start at 0x1000 and are created together
            // by InitMemoryV70.
            get { return this._configuration70; }
        }

        /// <summary>
        /// Конфигурация V70 new
        /// </summary>
        public MemoryEntity<ConfigurationStructV70New> Configuration70New
        {
            get { return this._configuration70new; }
        }

        /// <summary>
        /// Параметры измерений ЖО v70
        /// </summary>
        public MemoryEntity<MeasureTransStructV70> OscTransformator70
        {
            get { return this._oscTrans70; }
        }

        /// <summary>
        /// Обновление журнала осциллографа v70
        /// </summary>
        public MemoryEntity<OneWordStruct> RefreshOscJournalV70
        {
            // Shares 0x800 with OscJournal70.
            get { return this._refreshOscJournalV70; }
        }

        /// <summary>
        /// Журнал осциллографа v70
        /// </summary>
        public MemoryEntity<OscJournalStructV70> OscJournal70
        {
            get { return this._oscJournal70; }
        }

        /// <summary>
        /// Установка стартовой страницы осциллограммы v70
        /// </summary>
        public MemoryEntity<SetOscStartPageStruct> SetStartPage70
        {
            // Shares 0x900 with OscPage70.
            get { return this._setStartPage70; }
        }

        /// <summary>
        /// Страница осциллографа v70
        /// </summary>
        public MemoryEntity<OscPage> OscPage70
        {
            get { return this._oscPage70; }
        }

        #endregion [MR70]

        #region [MR73]

        /// <summary>
        /// Параметры измерений v73
        /// </summary>
        public MemoryEntity<MeasureTransStructV73> Transformator73
        {
            // Null until Forms has taken the branch for versions from 73 to below 75.
            get { return this._transformator73; }
        }

        /// <summary>
        /// Дата и время v73
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateTime73
        {
            get { return this._dateTime73; }
        }

        /// <summary>
        /// Дискретная БД v73
        /// </summary>
        public MemoryEntity<DiscretDataBaseStructV73> Discrets73
        {
            get { return this._discret73; }
        }

        /// <summary>
        /// Группа уставок v73
        /// </summary>
        public MemoryEntity<GroupSetpointBaseStructV73> Groups73
        {
            get { return this._groups73; }
        }

        /// <summary>
        /// Аналоговая БД v73
        /// </summary>
        public MemoryEntity<AnalogDataBaseStructV73> Analog73
        {
            get { return this._analog73; }
        }

        /// <summary>
        /// Линейная АБД v73
        /// </summary>
        public MemoryEntity<LinerAnalogBaseStruct73> LinerAnalogSignals73
        {
            // Created at 6912 like the v60 and v70 linear analog entities, with the v73 struct
            // type.
            get { return this._linerAnalog73; }
        }

        /// <summary>
        /// Параметры измерений ЖА v73
        /// </summary>
        public MemoryEntity<MeasureTransStructV73> TransformatorAJ73
        {
            get { return this._transformatorAj73; }
        }

        /// <summary>
        /// ЖА V73
        /// </summary>
        public MemoryEntity<AlarmJournalStructV73> AlarmJournalV73
        {
            get { return this._alarmJournal73; }
        }

        /// <summary>
        /// ЖС v73
        /// </summary>
        public MemoryEntity<SystemJournalStructV73> SystemJournal73
        {
            get { return this._systemJournal73; }
        }

        /// <summary>
        /// Конфигурация v73
        /// </summary>
        public MemoryEntity<ConfigurationStructV73> Configuration73
        {
            // The only v73 configuration entity; v73 has no second "new" configuration view.
            get { return this._configuration73; }
        }

        /// <summary>
        /// Параметры измерений ЖО v73
        /// </summary>
        public MemoryEntity<MeasureTransStructV73> OscTransformator73
        {
            get { return this._oscTrans73; }
        }

        /// <summary>
        /// Обновление журнала осциллографа v73
        /// </summary>
        public MemoryEntity<OneWordStruct> RefreshOscJournalV73
        {
            // Shares 0x800 with OscJournal73.
            get { return this._refreshOscJournalV73; }
        }

        /// <summary>
        /// Журнал осциллографа v73
        /// </summary>
        public MemoryEntity<OscJournalStructV73> OscJournal73
        {
            get { return this._oscJournal73; }
        }

        /// <summary>
        /// Установка стартовой страницы осциллограммы v73
        /// </summary>
        public MemoryEntity<SetOscStartPageStruct> SetStartPage73
        {
            // Shares 0x900 with OscPage73.
            get { return this._setStartPage73; }
        }

        /// <summary>
        /// Страница осциллографа v73
        /// </summary>
        public MemoryEntity<OscPage> OscPage73
        {
            get { return this._oscPage73; }
        }

        #endregion [MR73]
        #endregion [Properties]

        #region [CTOR's]

        /// <summary>
        /// Leaves MB unset, so OnCompleteExchange is not attached until MB is assigned.
        /// DefaultTimeSpan is not set here either.
        /// </summary>
        public MR5Device()
        {
            this.HaveVersion = true;
        }

        public MR5Device(Modbus mb)
        {
            this.HaveVersion = true;
            // A 10 ms span that the parameterless WriteConfiguration and ReadConfiguration pass to
            // SetBit.
            this.DefaultTimeSpan = new TimeSpan(0, 0, 0, 0, 10);

            // Assigning through the property subscribes OnCompleteExchange. A null mb is ignored
            // by the setter, so the device then has no connection.
            this.MB = mb;
        }
        #endregion [CTOR's]

        #region [Private methods]

        /// <summary>
        /// Sealed so that every assignment of the connection goes through this setter and keeps the
        /// event subscription in step with the stored Modbus.
        /// </summary>
        public sealed override Modbus MB
        {
            get => base.mb;
            set
            {
                // A null assignment returns at once, so the current connection and its
                // subscription stay in place.
                if (value == null) return;
                // Detaches from the previous connection before storing the new one, so its
                // completions stop reaching this device. Reassigning the same instance removes and
                // re-adds the handler, leaving one subscription.
                if (base.mb != null)
                {
                   mb.CompleteExchange -= this.OnCompleteExchange;
                }
                mb = value;
                // Attaches OnCompleteExchange to the new connection, so completed queries of this
                // device are routed through its name matching.
                mb.CompleteExchange += this.OnCompleteExchange;
            }
        }

        private void CompleteExchange(object sender, Unicon.Common.Connection.Queries.Query query)
        {
            if (query.name == "Сохранить конфигурацию")
            {
                System.Windows.Forms.MessageBox.Show(query.error ? ERROR_SAVE_CONFIG : WRITE_OK);
            }

            if (query.name == "LoadDisplayInfo" + this.DeviceNumber) 
            {
                this.Raise(query, null, null, ref this._slot);

                if (this.FaceSizeDictionary == null)
                {
                    this.FaceSizeDictionary = new DisplayInfoDictionary(this.Info.IsAz);
                }

                this.FaceSizeDictionary.GetDisplayInfo(this._slot.Value);
            }
            this.mb_CompleteExchange(sender, query);
        }

        public    void LoadDisplayInfo()
        {
            // The query name "LoadDisplayInfo" + DeviceNumber must equal the name
            // OnCompleteExchange checks. For example, device number 5 gives "LoadDisplayInfo5".
            // The 10 ms span and the count of 10 are passed to LoadSlotCycle as given.
            this.LoadSlotCycle(this.DeviceNumber, this.DisplayInfoSlot, ("LoadDisplayInfo" + this.DeviceNumber), new TimeSpan(0, 0, 0, 0, 10), 10,this);
        }

        /// <summary>
        /// Хранение программы (ЧТЕНИЕ)
        /// </summary>
        public MemoryEntity<ProgramStorageStruct> ProgramStorageStruct
        {
            // Null until Forms has been read once; InitCommonStructs creates it at 0xC000.
            get { return this._programStorage; }
        }

        /// <summary>
        /// Старт программы
        /// </summary>
        public MemoryEntity<StartStruct> ProgramStartStruct
        {
            // Created at 0x0001 by InitCommonStructs, for every version.
            get { return this._programStart; }
        }

        /// <summary>
        /// Сигналы программы
        /// </summary>
        public MemoryEntity<ProgramSignalsStruct> ProgramSignalsStruct
        {
            // Created at 0xA000 by InitCommonStructs, for every version.
            get { return this._programSignals; }
        }

        /// <summary>
        /// Исходная программа
        /// </summary>
        public MemoryEntity<SourceProgramStruct> SourceProgramStruct
        {
            // Created at 0xB000 by InitCommonStructs, for every version.
            get { return this._sourceProgram; }
        }

        /// <summary>
        /// Word at 0x1808; like StartSpl and StateSpl, it is recreated on each read of Forms.
        /// </summary>
        public MemoryEntity<OneWordStruct> StopSpl
        {
            get { return this._stopSpl; }
        }

        /// <summary>
        /// Word at 0x1809, one address after StopSpl.
        /// </summary>
        public MemoryEntity<OneWordStruct> StartSpl
        {
            get { return this._startSpl; }
        }

        /// <summary>
        /// Word at 0x1805.
        /// </summary>
        public MemoryEntity<OneWordStruct> StateSpl
        {
            get { return this._stateSpl; }
        }

        /// <summary>
        /// Запись конфигурации
        /// </summary>
        internal void WriteConfiguration()
        {
            // Sets the bit at address 0 under the versioned save name using DefaultTimeSpan. The
            // success or error box is shown later by OnCompleteExchange, not by this call.
            this.SetBit(this.DeviceNumber, 0x0000, true, SAVE_COMAND_CONFIRM + this.DeviceVersion, this, this.DefaultTimeSpan);
        }

        /// <summary>
        /// Запись конфигурации
        /// </summary>
        internal void WriteConfiguration(TimeSpan span)
        {
            // Same save command with a caller-supplied span in place of DefaultTimeSpan.
            this.SetBit(this.DeviceNumber, 0x0000, true, SAVE_COMAND_CONFIRM + this.DeviceVersion, this, span);
        }

        /// <summary>
        /// Чтение конфигурации
        /// </summary>
        internal void ReadConfiguration()
        {
            // Clears the same bit at address 0 under the versioned read name. No dialog follows,
            // because OnCompleteExchange matches only the save name.
            this.SetBit(this.DeviceNumber, 0x0000, false, READ_COMAND_CONFIRM + this.DeviceVersion, this, this.DefaultTimeSpan);
        }

        /// <summary>
        /// Чтение конфигурации
        /// </summary>
        internal void ReadConfiguration(TimeSpan span)
        {
            // Same read command with a caller-supplied span.
            this.SetBit(this.DeviceNumber, 0x0000, false, READ_COMAND_CONFIRM + this.DeviceVersion, this, span);
        }

        /// <summary>
        /// Все версии
        /// </summary>
        private void InitCommonStructs()
        {
          
            // Runs on every read of Forms, so each field here then refers to a new instance. All
            // eight entities are created regardless of version, and each receives the same final
            // argument 64 as every other entity in this class.
            this._changeGroup = new MemoryEntity<OneWordStruct>("Переключение групп уставок", this, 0x0400,64);
            this._sourceProgram = new MemoryEntity<SourceProgramStruct>("SaveProgram", this, 0xB000,64);
            this._programStart = new MemoryEntity<StartStruct>("SaveProgramStart", this, 0x0001,64);
            this._programStorage = new MemoryEntity<ProgramStorageStruct>("SaveLoadProgramStorage", this, 0xC000,64);
            this._programSignals = new MemoryEntity<ProgramSignalsStruct>("LoadProgramSignals", this, 0xA000,64);
            this._stopSpl = new MemoryEntity<OneWordStruct>("StopSpl", this, 0x1808,64);
            this._startSpl = new MemoryEntity<OneWordStruct>("StartSpl", this, 0x1809,64);
            this._stateSpl = new MemoryEntity<OneWordStruct>("StateSpl", this, 0x1805,64);

        }

        /// <summary>
        /// Инициализация v50
        /// </summary>
        private void InitMemoryV50()
        {
            // The v50 configuration, its alternative struct, and the three transformer entities
            // all start at 0x1000.
            this._configV50 = new MemoryEntity<ConfigurationStructV50>("Конфигурация v50", this, 0x1000,64);
            this._configV50New = new MemoryEntity<ConfigurationStructV50New>("Конфигурация v50", this, 0x1000, 64);
            this._analogV50 = new MemoryEntity<AnalogDataBaseV50>("Аналоговые сигналы v50", this, 0x1900,64);
            this._discretV50 = new MemoryEntity<DiscretDataBaseV50>("Дискретные сигналы v50", this, 0x1800,64);
            this._measuringV50 = new MemoryEntity<MeasuringTransformerV50>("Измерительный трансформатор (измерения) v50", this, 0x1000,64);
            // Date and time sit at 0x0200 for v50, v55, v60, v70, v73 and v75.
            this._dateTime50 = new MemoryEntity<DateTimeStruct>("Дата и время v50", this, 0x0200,64);
            this._groups50 = new MemoryEntity<GroupSetpointBaseStructV50>("Группа уставок v50", this, 0x0400,64);
            // The alarm journal at 0x2800 and the system journal at 0x2000 (below) use the same
            // addresses in every generation.
            this._alarmJournal50 = new MemoryEntity<AlarmJournalStructV50>("ЖА V50", this, 0x2800,64);
            this._measuringAlarmV50 = new MemoryEntity<MeasuringTransformerV50>("Измерительный трансформатор (ЖА) v50", this, 0x1000,64);
            this._transformerOscV50 = new MemoryEntity<MeasuringTransformerV50>("Измерительный трансформатор (осц-ф) v50", this, 0x1000,64);
            // The refresh word and the journal share 0x800, and the page number and page share
            // 0x900. This pairing repeats in each generation.
            this._refreshOscJournalV50 = new MemoryEntity<OneWordStruct>("Сброс журнала осциллографа v50", this, 0x800,64);
            this._oscJournalV50 = new MemoryEntity<OscJournalStructV50>("Журнал осциллографа v50", this, 0x800,64);
            this._setOscPageV50 = new MemoryEntity<SetOscStartPageStruct>("Номер страницы осциллограммы v50", this, 0x900,64);
            this._oscPageV50 = new MemoryEntity<OscPage>("Страница осциллограммы v50", this, 0x900,64);
            this._systemJournal50 = new MemoryEntity<SystemJournalStructV50>("ЖС v50", this, 0x2000,64);
        }

        /// <summary>
        /// Инициализация v55
        /// </summary>
        private void InitMemoryV55()
        {
            // Same address layout as v50, with the v55 struct types and a single configuration
            // entity.
            this._configV55 = new MemoryEntity<ConfigurationStructV55>("Конфигурация v55", this, 0x1000,64);
            this._analogV55 = new MemoryEntity<AnalogDataBaseStructV55>("Аналоговые сигналы v55", this, 0x1900,64);
            this._discretV55 = new MemoryEntity<DiscretDataBaseStructV55>("Дискретные сигналы v55", this, 0x1800,64);
            // 0x400 equals the 0x0400 used by the other setpoint group entities.
            this._groupSetpointBase = new MemoryEntity<GroupSetpointBaseStructV55>("Группа уставок", this, 0x400, 64);
            this._measuringV55 = new MemoryEntity<MeasureTransStructV55>("Измерительный трансформатор (измерения) v55", this, 0x1000, 64);
            this._dateTime55 = new MemoryEntity<DateTimeStruct>("Дата и время v55", this, 0x0200, 64);
            this._alarmJournal55 = new MemoryEntity<AlarmJournalStructV55>("ЖА V55", this, 0x2800,64);
            this._measuringAlarmV55 = new MemoryEntity<MeasureTransStructV55>("Измерительный трансформатор (ЖА) v55", this, 0x1000,64);
            this._transformerOscV55 = new MemoryEntity<MeasureTransStructV55>("Измерительный трансформатор (осц-ф) v55", this, 0x1000,64);
            this._refreshOscJournalV55 = new MemoryEntity<OneWordStruct>("Сброс журнала осциллографа v55", this, 0x800,64);
            this._oscJournalV55 = new MemoryEntity<OscJournalStructV55>("Журнал осциллографа v55", this, 0x800,64);
            // A single word for the v55 page number, where v50 uses SetOscStartPageStruct.
            this._setOscPageV55 = new MemoryEntity<OneWordStruct>("Номер страницы осциллограммы v55", this, 0x900,64);
            this._oscPageV55 = new MemoryEntity<OscPage>("Страница осциллограммы v55",this, 0x900, 64);
            this._systemJournal55 = new MemoryEntity<SystemJournalStructV55>("ЖС v55", this, 0x2000,64);
        }

        /// <summary>
        /// Инициализация v60
        /// </summary>
        private void InitMemoryV60()
        {
            //конфигурация MR60
            this._ramMemory60 = new MemoryEntity<RamMemoryStruct60>("Конфигурация v60", this, 0x1000,64);
            // 0x200 equals the 0x0200 used by the other date-time entities.
            this._dateTime60 = new MemoryEntity<DateTimeStruct>("Дата и время v60", this, 0x200,64);
            this._discretBd60 = new MemoryEntity<DiscretBdStruct60>("Дискретные сигналы v60", this, 0x1800,64);
            this._measuringChannel60 = new MemoryEntity<RomMeasuringStruct60>("Измерительный канал (измерения) v60", this, 0x1000,64);
            this._analogBd60 = new MemoryEntity<AnalogBdStruct60>("Аналоговые сигналы v60", this, 0x1900,64);
            // 0x00002000 and 0x00002800 are the same system and alarm journal addresses that v50
            // and v55 write without leading zeros.
            this._systemJournal60 = new MemoryEntity<SystemJournalStruct60>("ЖС V60", this, 0x00002000,64);
            this._alarmRecord60 = new MemoryEntity<AlarmJournalStruct60>("ЖА V60", this, 0x00002800,64);
            this._measuringChannel60Aj = new MemoryEntity<RomMeasuringStruct60>("Измерительный канал (ЖА) v60", this, 0x1000,64);
            this._oscJournal60 = new MemoryEntity<OscJournalStruct60>("Журнал Осц v60", this, 0x800,64);
            // 6912 is 0x1B00, the start shared by the v60, v70 and v73 linear analog entities.
            this._linerAnalog60 = new MemoryEntity<LinerAnalogBaseStruct60>("Линейная АБД v60", this, 6912, 64);
            this._refreshOscJournal60 = new MemoryEntity<OneWordStruct>("Сброс Журнала Осц v60",this, 0x800,64);
            // The only entity in this class at 0x1274, and the only separate oscilloscope
            // configuration.
            this._oscOptions60 = new MemoryEntity<OscConfigStruct60>("Конфигурация осциллографа v60", this, 0x1274, 64);
            this._setStartPage60 = new MemoryEntity<SetOscStartPageStruct>("Установка страницы осциллографа v60", this, 0x900,64);
            this._oscPage60 = new MemoryEntity<OscPage>("Чтение страницы осциллографа v60",this, 0x900,64);
            // A third separate instance on 0x1000 with the measuring struct, labelled for the
            // oscilloscope.
            this._measuringChannel60Osc = new MemoryEntity<RomMeasuringStruct60>("Измерительный канал (Осциллограф) v60", this, 0x1000,64);
        }

        /// <summary>
        /// Инициализация v70
        /// </summary>
        private void InitMemoryV70()
        {
            // Two configuration views of 0x1000 are created together; the forms decide which one
            // they load.
            this._configuration70 = new MemoryEntity<ConfigurationStructV70>("Конфигурация v70", this, 0x1000,64);
            this._configuration70new = new MemoryEntity<ConfigurationStructV70New>("Конфигурация V70 new", this, 0x1000, 64);
            this._systemJournal70 = new MemoryEntity<SystemJournalStructV70>("ЖС v70", this, 0x00002000,64);
            this._alarmJournal70 = new MemoryEntity<AlarmJournalStructV70>("ЖА V70", this, 0x00002800,64);
            this._transformatorAj70 = new MemoryEntity<MeasureTransStructV70>("Параметры измерений ЖА v70", this, 0x1000,64);
            this._dateTime70 = new MemoryEntity<DateTimeStruct>("DateAndTime v70", this, 0x0200,64);
            this._groups70 = new MemoryEntity<GroupSetpointBaseStructV70>("Группа уставок v70", this, 0x0400,64);
            this._discret70 = new MemoryEntity<DiscretDataBaseStructV70>("Дискретная БД v70", this, 0x1800,64);
            this._analog70 = new MemoryEntity<AnalogDataBaseStructV70>("Аналоговая БД v70", this, 0x1900,64);
            this._transformator70 = new MemoryEntity<MeasureTransStructV70>("Параметры измерений v70", this, 0x1000,64);
            // 6912 (0x1B00); InitMemoryV60 and InitMemoryV73 use the same start for their structs.
            this._linerAnalog = new MemoryEntity<LinerAnalogBaseStruct>("Линейная АБД v70", this, 6912,64);
            this._oscTrans70 = new MemoryEntity<MeasureTransStructV70>("Параметры измерений ЖО v70", this, 0x1000,64);
            this._refreshOscJournalV70 = new MemoryEntity<OneWordStruct>("Обновление журнала осциллографа v70", this, 0x800,64);
            this._oscJournal70 = new MemoryEntity<OscJournalStructV70>("Журнал осциллографа v70", this, 0x800,64);
            this._setStartPage70 = new MemoryEntity<SetOscStartPageStruct>("Установка стартовой страницы осциллограммы v70", this, 0x900,64);
            this._oscPage70 = new MemoryEntity<OscPage>("Страница осциллографа v70", this, 0x900,64);

            // Only the v70 initialiser creates FaceSizeDictionary up front, replacing any existing
            // one on each read of Forms. It reads Info.IsAz, so Info must already be set when
            // Forms reaches the v70 branch.
            this.FaceSizeDictionary = new DisplayInfoDictionary(this.Info.IsAz);
        }

        private void InitMemoryV73()
        {
            // Same addresses as InitMemoryV70 with v73 types, but it creates no second
            // configuration entity and no FaceSizeDictionary.
            this._configuration73 = new MemoryEntity<ConfigurationStructV73>("Конфигурация v73", this, 0x1000, 64);
            this._systemJournal73 = new MemoryEntity<SystemJournalStructV73>("ЖС v73", this, 0x00002000, 64);
            this._alarmJournal73 = new MemoryEntity<AlarmJournalStructV73>("ЖА V73", this, 0x00002800, 64);
            this._transformatorAj73 = new MemoryEntity<MeasureTransStructV73>("Параметры измерений ЖА v73", this, 0x1000, 64);
            this._dateTime73 = new MemoryEntity<DateTimeStruct>("DateAndTime v73", this, 0x0200, 64);
            this._groups73 = new MemoryEntity<GroupSetpointBaseStructV73>("Группа уставок v73", this, 0x0400, 64);
            this._discret73 = new MemoryEntity<DiscretDataBaseStructV73>("Дискретная БД v73", this, 0x1800, 64);
            this._analog73 = new MemoryEntity<AnalogDataBaseStructV73>("Аналоговая БД v73", this, 0x1900, 64);
            this._transformator73 = new MemoryEntity<MeasureTransStructV73>("Параметры измерений v73", this, 0x1000, 64);
            // 6912 (0x1B00), as for v60 and v70.
            this._linerAnalog73 = new MemoryEntity<LinerAnalogBaseStruct73>("Линейная АБД v73", this, 6912, 64);
            this._oscTrans73 = new MemoryEntity<MeasureTransStructV73>("Параметры измерений ЖО v73", this, 0x1000, 64);
            this._refreshOscJournalV73 = new MemoryEntity<OneWordStruct>("Обновление журнала осциллографа v73", this, 0x800, 64);
            this._oscJournal73 = new MemoryEntity<OscJournalStructV73>("Журнал осциллографа v73", this, 0x800, 64);
            this._setStartPage73 = new MemoryEntity<SetOscStartPageStruct>("Установка стартовой страницы осциллограммы v73", this, 0x900, 64);
            this._oscPage73 = new MemoryEntity<OscPage>("Страница осциллографа v73", this, 0x900, 64);
        }

        private void InitMemoryV75()
        {
            // As with v70, two configuration views of 0x1000 are created together.
            this._configuration75 = new MemoryEntity<ConfigurationStruct75>("Конфигурация v75", this, 0x1000, 64);
            this._configuration75new = new MemoryEntity<ConfigurationStructV75new>("Конфигурация V75 new", this, 0x1000, 64);
            this._systemJournal75 = new MemoryEntity<SystemJournalStruct75>("ЖС v75", this, 0x00002000, 64);
            this._alarmRecord75 = new MemoryEntity<AlarmJournalStruct75>("ЖА V75", this, 0x00002800, 64);
            this._measureTransAj75 = new MemoryEntity<MeasureTransStruct75>("Параметры измерений ЖА v75", this, 0x1000, 64);
            this._dateTime75 = new MemoryEntity<DateTimeStruct>("DateAndTime v75", this, 0x0200, 64);
            this._groups75 = new MemoryEntity<GroupSetpointBaseStructV75>("Группа уставок v75", this, 0x0400, 64);
            this._discretDataBase75 = new MemoryEntity<DiscretDataBaseStruct75>("Дискретная БД v75", this, 0x1800, 64);
            this._analogDataBase75 = new MemoryEntity<AnalogDataBaseStruct75>("Аналоговая БД v75", this, 0x1900, 64);
            this._measureTrans75 = new MemoryEntity<MeasureTransStruct75>("Параметры измерений v75", this, 0x1000, 64);
            this._oscTrans75 = new MemoryEntity<MeasureTransStruct75>("Параметры измерений ЖО v75", this, 0x1000, 64);
            this._refreshOscJournalV75 = new MemoryEntity<OneWordStruct>("Обновление журнала осциллографа v75", this, 0x800, 64);
            this._oscJournal75 = new MemoryEntity<OscJournalStructV75>("Журнал осциллографа v75", this, 0x800, 64);
            // A single word for the v75 start page, matching the OneWordStruct field type; v70 and
            // v73 use SetOscStartPageStruct instead.
            this._setStartPage75 = new MemoryEntity<OneWordStruct>("Установка стартовой страницы осциллограммы v75", this, 0x900, 64);
            this._oscPage75 = new MemoryEntity<OscPage>("Страница осциллографа v75", this, 0x900, 64);
        }
        #endregion [Private methods]

        #region [Event handlers]

        /// <summary>
        /// Attached by the MB setter and called with each completed query. It reacts to two names,
        /// then forwards every query unchanged to the base handler.
        /// </summary>
        private void OnCompleteExchange(object sender, Unicon.Common.Connection.Queries.Query query)
        {

            // The name is rebuilt from the current DeviceVersion. For example, version "75.02"
            // matches only "SaveConfigConfirm75.02", so if DeviceVersion changes between sending
            // and completion, no dialog appears.
            if (query.name == SAVE_COMAND_CONFIRM + this.DeviceVersion)
            {
                // The query's error flag alone picks the error box or the success box; no data
                // from the query is inspected.
                if (query.error)
                {
                    System.Windows.Forms.MessageBox.Show("Ошибка записи конфигурации", "Запись конфигурации", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Конфигурация записана успешно", "Запись конфигурации", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }

            // Matches the query started by LoadDisplayInfo for this DeviceNumber, so another
            // number's display query does not update this device's slot.
            if (query.name == "LoadDisplayInfo" + this.DeviceNumber)
            {
                // _slot is passed by ref so Raise can update the field itself; its Value is then
                // read right after.
                this.Raise(query, null, null, ref this._slot);

                // Created lazily for generations whose initialiser does not build the dictionary
                // (all except v70).
                if (this.FaceSizeDictionary == null)
                {
                    this.FaceSizeDictionary = new DisplayInfoDictionary(this.Info.IsAz);
                }

                // Recomputes display sizes from the slot value each time the display-info query
                // completes.
                this.FaceSizeDictionary.GetDisplayInfo(this._slot.Value);
            }
            // Runs for matched and unmatched queries alike. MessageBox.Show is modal, so for a
            // save query the base handler runs only after the user closes the box.
            this.mb_CompleteExchange(sender, query);
        }
        #endregion [Event handlers]

        #region [INodeView Members]
        public INodeView[] ChildNodes
        {
            // Returns a new empty array on each call, so the node has no children and callers
            // cannot share or modify a cached array.
            get { return new INodeView[0]; }
        }
        public Type ClassType
        {
            get { return typeof(MR5Device); }
        }
        public bool Deletable
        {
            // Always true, so the node tree lets the user remove this device.
            get { return true; }
        }
        public bool ForceShow
        {
            // Always false; the node carries no forced-show flag.
            get { return false; }
        }
        public System.Drawing.Image NodeImage
        {
            get
            {
                return SYREDOR.Forms.Properties.Resources.mr5;
            }
        }
        public string NodeName
        {
            // A fixed display name, independent of the firmware version.
            get { return "МР5"; }
        }
        #endregion [INodeView Members]

        #region [IDeviceView Members]
        public Type[] Forms
        {
            get
            {
                // Runs before the version check, so the shared entities exist for every branch
                // below. Each read of this property rebuilds them and the chosen generation's
                // entities.
                this.InitCommonStructs();
                // Converts the version text to a number. The half-open ranges below then choose
                // the generation: for example, a value of 54.9 falls in 50 to 55, and exactly 55
                // falls in 55 to 60.
                double version = Unicon.Common.Connection.Common.VersionConverter(this.DeviceVersion);
              
                // Versions from 50 up to, but not including, 55 get the v50 entities and eight
                // form types.
                if (version >= 50 && version < 55)
                {
                    this.InitMemoryV50();
                    return new Type[]
                    {
                        typeof (v50.Measuring.MeasuringFormV50),
                        typeof (v50.SystemJournal.Mr5V50SystemJournalForm),
                        typeof (v50.Osc.Mr5OscilloscopeFormV50),
                        typeof (v50.AlarmJournal.MR5v50AlarmJournalForm),
                        typeof (v50.Configuration.MR5V50ConfigurationForm),
                        typeof (Bsbglef),
                        typeof (FileSharingForm),
                        typeof(FacePanelDevice)
                    };
                }
                // From 55 up to, but not including, 60: v55 entities and its five forms, plus the
                // three shared forms.
                if (version >= 55 && version < 60)
                {
                    this.InitMemoryV55();
                    return new Type[]
                    {
                        typeof (v55.Configuration.Mr5V55ConfigurationForm),
                        typeof (v55.SystemJournal.Mr5V55SystemJournalForm),
                        typeof (v55.Osc.Mr5OscilloscopeFormV55),
                        typeof (v55.AlarmJournal.Mr5V55AlarmJournalForm),
                        typeof (v55.Measuring.Mr5V55MeasuringForm),
                        typeof (Bsbglef),
                        typeof (FileSharingForm),
                        typeof(FacePanelDevice)
                    };
                }
                // From 60 up to, but not including, 70: v60 entities and forms.
                if (version >= 60 && version < 70)
                {
                    this.InitMemoryV60();
                    return new Type[]
                    {
                        typeof (v60.Osc.Mr5OscilloscopeFormV60),
                        typeof (v60.Forms.Mr5AlarmJournalFormV60),
                        typeof (v60.Forms.Mr5SystemJournalFormV60),
                        typeof (v60.Forms.Mr5MeasuringFormV60),
                        typeof (v60.Forms.Mr5ConfigurationFormV60),
                        typeof (Bsbglef),
                        typeof (FileSharingForm),
                        typeof(FacePanelDevice)
                    };
                }
                // Tested before the 70 to 73 range. The ranges do not overlap, so the order does
                // not change which branch wins. Versions from 73 to below 75 get the v73 entities.
                if (version >= 73 && version < 75)
                {
                    this.InitMemoryV73();
                    return new Type[]
                    {
                        typeof (V73.Oscilloscope.Mr5V73OscilloscopeForm),
                        typeof (V73.AlarmJournal.Mr5V73AlarmJournalForm),
                        typeof (V73.SystemJournal.Mr5V73SystemJournalForm),
                        typeof (V73.Measuring.Mr5V73MeasuringForm),
                        typeof (V73.Configuration.Mr5V73ConfigurationForm),
                                               typeof (Bsbglef),
                        typeof (FileSharingForm),
                        typeof(FacePanelDevice)
                    };
                }
                // The else below belongs only to this if. Any version that reaches it, meaning
                // below 50 or at least 75, gets the v75 set; for example, 80 and 45 both yield the
                // v75 forms.
                if (version >= 70 && version < 73)
                {
                    // A static setting read by v70 configuration code. It is assigned on each pass
                    // through this branch, so the most recently read device version in that range
                    // is the one in effect.
                    v70.Configuration.StringsConfig.Version = version;
                    // Also creates FaceSizeDictionary from Info.IsAz, so Info must be available
                    // before this branch runs.
                    InitMemoryV70();
                    return new Type[]
                    {
                        typeof (v70.Oscilloscope.Mr5V70OscilloscopeForm),
                        typeof (v70.AlarmJournal.Mr5V70AlarmJournalForm),
                        typeof (v70.SystemJournal.Mr5V70SystemJournalForm),
                        typeof (v70.Measuring.Mr5V70MeasuringForm),
                        typeof (v70.Configuration.Mr5V70ConfigurationForm),
                        typeof (Bsbglef),
                        typeof (FileSharingForm),
                        typeof(FacePanelDevice)
                    };
                }
                else
                {
                    // The v75 set is the only one with nine types; it adds a diagnostics form to
                    // the usual eight.
                    this.InitMemoryV75();
                    return new Type[]
                    {
                        typeof (v75.Oscilloscope.Mr5V75OscilloscopeForm),
                        typeof (v75.AlarmJournal.MR5v75AlarmJournalForm),
                        typeof (v75.SystemJournal.MR5v75SystemJournalForm),
                        typeof (v75.Measuring.MR5v75MeasuringForm),
                        typeof (v75.Configuration.MR5v75ConfigurationForm),
                        typeof (Bsbglef),
                        typeof(v75.Diagnostics.AllInformationsDeviceForm),
                        typeof (FileSharingForm),
                        typeof(FacePanelDevice)
                    };
                }
            }
        }

        #endregion [IDeviceView Members]

        public List<string> Versions
        {
            get
            {
                // The capacity of 29 equals the entry count: seven 50.xx, one 55.00, six 60.xx,
                // nine 70.xx and six 75.xx. A new list is built on each read, so callers may
                // modify their copy.
                return new List<string>(29)
                {
                    "50.00",
                    "50.01",
                    "50.02",
                    "50.03",
                    "50.04",
                    "50.05",
                    "50.06",
                    "55.00",
                    "60.00",
                    "60.01",
                    "60.02",
                    "60.03",
                    "60.04",
                    "60.05",
                    "70.00",
                    "70.01",
                    "70.02",
                    "70.03",
                    "70.04",
                    "70.05",
                    "70.06",
                    "70.07",
                    "70.20",
                    "75.00",
                    "75.01",
                    "75.02",
                    "75.03",
                    "75.04",
                    "75.05"
                };
            }
        }
    }
}
