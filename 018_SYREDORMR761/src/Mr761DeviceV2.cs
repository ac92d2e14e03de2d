/*
 * Maps regions of a device's memory to typed MemoryEntity objects, choosing their layouts and size
 * arguments from the firmware version of the MR761 it is given. The constructor hands off to
 * InitStructures, which converts device.DeviceVersion to a number once. It then fills only the
 * properties of one branch: below 3, from 3 up to but not including 3.04, or 3.04 and up, with
 * further splits at 3.02, exactly 3.03 and 3.07. Every property not assigned in that branch stays
 * null, so callers must use the variant that matches the connected version. Several entities
 * overlay the same start address with different structures.
 */
using System;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms;
using SYREDOR.MR761.Version2.AlarmJournal;
using SYREDOR.MR761.Version2.AlarmJournal.Structures;
using SYREDOR.MR761.Version2.Configuration.Structures;
using SYREDOR.MR761.Version2.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR761.Version2.Configuration.Structures.Oscope;
using SYREDOR.MR761.Version2.Measuring.Structures;
using SYREDOR.MR761.Version2.Osc.Structures;
using SYREDOR.MR761.Version2.SystemJournal.Structures;
using SYREDOR.MR761.Version201.Configuration.Structures;
using SYREDOR.MR761.Version201.Measuring;
using SYREDOR.MR761.Version204.Configuration.Structures;
using SYREDOR.MR761.Version300.AlarmJournal.Structures;
using SYREDOR.MR761.Version300.Configuration;
using SYREDOR.MR761.Version300.Configuration.Structures;
using SYREDOR.MR761.Version300.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR761.Version300.Configuration.Structures.Oscope;
using SYREDOR.MR761.Version300.Diagnostic;
using SYREDOR.MR761.Version300.Emulation.Structures;
using SYREDOR.MR761.Version300.Measuring.Structures;
using SYREDOR.MR761.Version300.Oscilloscope;
using SYREDOR.MR761.Version300.SystemJournal.Structures;
using SYREDOR.MR761.Version2.Osc.Loaders;
using Unicon.Common.Connection;

namespace SYREDOR.MR761
{
    /// <summary>
    /// Holds no logic beyond construction; each property is set at most once, inside
    /// InitStructures, and the private setters keep that true outside this class.
    /// </summary>
    public class Mr761DeviceV2
    {
        /// <summary>
        /// Whole system journal read through one entity, created only for 3.04 and up: the 1024
        /// variant when sizeAdressMass is EX_STR_SIZE and the 64 variant otherwise, so at most one
        /// of the two is non-null.
        /// </summary>
        public MemoryEntity<AllSystemJournalStruct1024> AllSystemJournal1024 { get; private set; }
        public MemoryEntity<AllSystemJournalStruct64> AllSystemJournal64 { get; private set; }

        /// <summary>
        /// RefreshSystemJournal and SystemJournal are the below-3 pair, both at
        /// SYSTEM_JOURNAL_START_ADRESS; SystemJournalV3 and IndexSystemJournal are the 3.x
        /// counterparts, with SystemJournalV3 created only below 3.04.
        /// </summary>
        public MemoryEntity<OneWordStruct> RefreshSystemJournal { get; private set; }
        public MemoryEntity<SystemJournalStructV2> SystemJournal { get; private set; }
        public MemoryEntity<SystemJournalStruct> SystemJournalV3 { get; private set; }
        public MemoryEntity<OneWordStruct> IndexSystemJournal { get; private set; }
        /// <summary>
        /// OscPage and SetOscStartPage share 0x900 in both branches; RefreshOscJournal and
        /// OscJournal share OSC_JOURNAL_START_ADRESS below 3, as SetPageOscJournal and OscJournalV3
        /// do for 3.x.
        /// </summary>
        public MemoryEntity<OscPage> OscPage { get; private set; }
        public MemoryEntity<SetOscStartPageStruct> SetOscStartPage { get; private set; }
        public MemoryEntity<JournalRefreshStruct> RefreshOscJournal { get; private set; }
        public MemoryEntity<OscJournalStructV2> OscJournal { get; private set; }
        public MemoryEntity<OscOptionsStruct> OscOptions { get; private set; }
        public MemoryEntity<OneWordStruct> SetPageOscJournal { get; private set; }
        public MemoryEntity<OscJournalStructV3> OscJournalV3 { get; private set; }
        public MemoryEntity<OscopeAllChannelsStruct> OscChannels { get; private set; }
        public MemoryEntity<OscopeStruct> OscopeStruct { get; private set; }
        /// <summary>
        /// Wraps the OscopeStruct instance assigned just before it, so it exists only below version
        /// 3.
        /// </summary>
        public OscOptionsLoaderV2 OscopeOptionsLoaderV2 { get; private set; }
        public CurrentOptionsLoader CurrentOptionsLoaderOsc { get; private set; }
        /// <summary>
        /// The V300 loaders are built from the device itself rather than from an entity, and only
        /// for 3.x.
        /// </summary>
        public CurrentOptionsLoaderV300 CurrentOptionsLoaderOscV300 { get; private set; }

        public CurrentOptionsLoader CurrentOptionsLoader { get; private set; }
        /// <summary>
        /// RefreshAlarmJournal and AlarmJournal (below 3) and SetPageJa, AlarmJournalV3 and
        /// AllAlarmJournalStruct (3.x) all start at 0x700; from 3.04 only one of AlarmJournalV3 or
        /// AllAlarmJournalStruct is created.
        /// </summary>
        public MemoryEntity<JournalRefreshStruct> RefreshAlarmJournal { get; private set; }
        public MemoryEntity<AlarmJournalRecordStruct> AlarmJournal { get; private set; }
        public MemoryEntity<OneWordStruct> SetPageJa { get; private set; }
        public MemoryEntity<AlarmJournalRecordStructV3> AlarmJournalV3 { get; private set; }
        public MemoryEntity<AllAlarmJournalStruct> AllAlarmJournalStruct { get; private set; }
        public CurrentOptionsLoaderV300 CurrentOptionsLoaderJa { get; private set; }
        public MemoryEntity<OneWordStruct> GroupSetpoint { get; private set; }
        public MemoryEntity<OneWordStruct> Imin { get; private set; }
        /// <summary>
        /// DateAndTime is the below-3 entity and DateTime the 3.x one; both start at 0x200 and
        /// differ in the size argument.
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateAndTime { get; private set; }
        public MemoryEntity<DateTimeStruct> DateTime { get; private set; }
        /// <summary>
        /// Every analog variant starts at ANALOG_DATABASE_START_ADRESS: AnalogDataBase and
        /// AnalogDataBaseV21 below 3, AnalogV3 for every 3.x.
        /// </summary>
        public MemoryEntity<AnalogDataBaseStruct> AnalogDataBase { get; private set; }
        public MemoryEntity<AnalogDataBaseStructV201> AnalogDataBaseV21 { get; private set; }
        public MemoryEntity<AnalogDataBaseStructV300> AnalogV3 { get; private set; }
        /// <summary>
        /// DiscretDataBase below 3, DiscretV3 from 3 to below 3.04, DiscretV304 from 3.04; all
        /// start at DISCRET_DATABASE_START_ADRESS.
        /// </summary>
        public MemoryEntity<DiscretDataBaseStruct> DiscretDataBase { get; private set; }
        public MemoryEntity<DiscretDataBaseStructV300> DiscretV3 { get; private set; }
        public MemoryEntity<DiscretDataBaseStruct304> DiscretV304 { get; private set; }
        public MemoryEntity<MeasureTransStruct> MeasureTrans { get; private set; }
        public MemoryEntity<MeasureTransStructV3> MeasuringV3 { get; private set; }
        public MemoryEntity<MeasureTransN5Struct> MeasuringN5 { get; private set; }
        /// <summary>
        /// For 3.x exactly one configuration is created: V307 from 3.07, V304 from 3.04 below 3.07,
        /// V303 only for 3.03, V3 for any other 3.x.
        /// </summary>
        public MemoryEntity<ConfigurationStruct> Configuration { get; private set; }
        public MemoryEntity<ConfigurationStructV201> ConfigurationV2 { get; private set; }
        public MemoryEntity<ConfigurationStructV204> ConfigurationV204 { get; private set; }
        public MemoryEntity<ConfigurationStructV300> ConfigurationV3 { get; private set; }
        public MemoryEntity<ConfigurationStructV303> ConfigurationV303 { get; private set; }
        public MemoryEntity<ConfigurationStruct304> ConfigurationV304 { get; private set; }
        public MemoryEntity<ConfigurationStruct307> ConfigurationV307 { get; private set; }

        /// <summary>
        /// Logic-program entities exist only for 3.x; ProgramStartStruct starts at
        /// ANALOG_DATABASE_START_ADRESS, the same address as AnalogV3.
        /// </summary>
        public MemoryEntity<ProgramPageStruct> ProgramPage { get; private set; }
        public MemoryEntity<StartStruct> ProgramStartStruct { get; private set; }
        public MemoryEntity<ProgramSignalsStruct> ProgramSignalsStruct { get; private set; }
        public MemoryEntity<SourceProgramStruct> SourceProgramStruct { get; private set; }
        public MemoryEntity<OneWordStruct> StopSpl { get; private set; }
        public MemoryEntity<OneWordStruct> StartSpl { get; private set; }
        public MemoryEntity<SomeStruct> StateSpl { get; private set; }
        public MemoryEntity<ConfigDiagnosticStruct> ConfigDiagnostic { get; private set; }
        public MemoryEntity<ConfigDiagnosticReadOnlyStruct> ConfigDiagnosticReadOnly { get; private set; }
        public MemoryEntity<WriteStructEmul> WriteStructEmulation { get; private set; }
        public MemoryEntity<WriteStructEmul> WriteStructEmulationNull { get; private set; }
        public MemoryEntity<ReadStructEmul> ReadStructEmulation { get; private set; }

        /// <summary>
        /// Passed as the last MemoryEntity argument: STR_SIZE for everything below 3, and for 3.x
        /// EX_STR_SIZE only when the baud rate is 921600.
        /// </summary>
        private const int STR_SIZE = 64;
        private const int EX_STR_SIZE = 1024;
        private const int SYSTEM_JOURNAL_START_ADRESS = 0x600; // 1536;
        private const int DISCRET_DATABASE_START_ADRESS = 0xD00; // 3328;
        private const int ANALOG_DATABASE_START_ADRESS = 0xE00; // 3584;
        private const int OSC_JOURNAL_START_ADRESS = 2048;

        /// <summary>
        /// All setup happens here, so the version and baud rate read at construction fix which
        /// entities exist; later changes to either do not alter this object.
        /// </summary>
        public Mr761DeviceV2(MR761 device)
        {
            InitStructures(device);
        }

        private void InitStructures(MR761 device)
        {
            // Converted once and compared as a double; e.g. a result of 3.05 takes the else
            // branch, then the 3.04 branch, then ConfigurationV304 because it is below 3.07.
            double deviceVersion = Common.VersionConverter(device.DeviceVersion);
            if (deviceVersion < 3)
            {
                // Three configuration layouts overlay 0x1000 and all are created; choosing among
                // them is left to the caller.
                this.Configuration = new MemoryEntity<ConfigurationStruct>("Конфигурация", device, 0x1000, STR_SIZE);
                this.ConfigurationV2 = new MemoryEntity<ConfigurationStructV201>("КонфигурацияV2", device, 0x1000, STR_SIZE);
                this.ConfigurationV204 = new MemoryEntity<ConfigurationStructV204>("КонфигурацияV204", device, 0x1000, STR_SIZE);
                this.DateAndTime = new MemoryEntity<DateTimeStruct>("DateAndTime", device, 0x200, STR_SIZE);
                this.OscOptions = new MemoryEntity<OscOptionsStruct>("Параметры осциллографа", device, 0x5A0, STR_SIZE);
                this.DiscretDataBase = new MemoryEntity<DiscretDataBaseStruct>("Дискретная БД", device, DISCRET_DATABASE_START_ADRESS, STR_SIZE);
                this.AnalogDataBase = new MemoryEntity<AnalogDataBaseStruct>("Аналоговая БД", device, ANALOG_DATABASE_START_ADRESS, STR_SIZE);
                this.AnalogDataBaseV21 = new MemoryEntity<AnalogDataBaseStructV201>("Аналоговая БД V2.1", device, ANALOG_DATABASE_START_ADRESS, STR_SIZE);
                this.MeasureTrans = new MemoryEntity<MeasureTransStruct>("Параметры измерений", device, 0x104E, STR_SIZE);
                this.RefreshAlarmJournal = new MemoryEntity<JournalRefreshStruct>("Обновление журнала аварий", device, 0x700, STR_SIZE);
                this.AlarmJournal = new MemoryEntity<AlarmJournalRecordStruct>("Журнал аварий", device, 0x700, STR_SIZE);
                // Each loader gets a fresh entity at 0x104E instead of MeasureTrans, so the alarm
                // and oscilloscope paths do not share one instance.
                this.CurrentOptionsLoader = new CurrentOptionsLoader(new MemoryEntity<MeasureTransStruct>("Параметры измерений ЖА", device, 0x104E, STR_SIZE));
                this.CurrentOptionsLoaderOsc = new CurrentOptionsLoader(new MemoryEntity<MeasureTransStruct>("Параметры измерений ЖО", device, 0x104E, STR_SIZE));
                this.RefreshOscJournal = new MemoryEntity<JournalRefreshStruct>("Обновление журнала осциллографа", device, OSC_JOURNAL_START_ADRESS,
                    STR_SIZE);
                this.OscJournal = new MemoryEntity<OscJournalStructV2>("Журнал осциллографа", device, OSC_JOURNAL_START_ADRESS, STR_SIZE);
                this.OscPage = new MemoryEntity<OscPage>("Страница осциллографа", device, 0x900, STR_SIZE);
                this.SetOscStartPage = new MemoryEntity<SetOscStartPageStruct>("Установка стартовой страницы осциллограммы", device, 0x900, STR_SIZE);
                this.OscopeStruct = new MemoryEntity<OscopeStruct>("Уставки осциллографа", device, 0x102E, STR_SIZE);
                // Must follow the OscopeStruct assignment: the loader receives the property's
                // current value, which would still be null if this line came first.
                this.OscopeOptionsLoaderV2 = new OscOptionsLoaderV2(this.OscopeStruct);
                this.SystemJournal = new MemoryEntity<SystemJournalStructV2>("Журнал системы", device, SYSTEM_JOURNAL_START_ADRESS, STR_SIZE);
                this.RefreshSystemJournal = new MemoryEntity<OneWordStruct>("Установка номера записи ЖС", device, SYSTEM_JOURNAL_START_ADRESS, STR_SIZE);
            }
            else
            {
                // Example: at 921600 baud each 3.x entity built with sizeAdressMass gets 1024; at
                // any other rate, such as 115200, it gets 64.
                int sizeAdressMass = device.MB.BaudeRate == 921600 ? EX_STR_SIZE : STR_SIZE;
                if (deviceVersion >= 3.04)
                {
                    this.StateSpl = new MemoryEntity<SomeStruct>("Состояние ошибок логики v3.xx", device, 0xd17, STR_SIZE);
                    ushort[] somevalue = new ushort[4];
                    // Slots are reassigned from HelperFunctions.SetSlots over a four-element array
                    // sized by STR_SIZE, and that same array becomes Values, so the entity works
                    // through a four-word buffer; the address repeats the constructor's 0xD17.
                    this.StateSpl.Slots = HelperFunctions.SetSlots(somevalue, 0xD17, STR_SIZE);
                    this.StateSpl.Values = somevalue;
                    // Channel configuration starts at 0x2A14 from 3.04, against 0x290C for earlier
                    // 3.x.
                    this.OscChannels = new MemoryEntity<OscopeAllChannelsStruct>("Конфигурация каналов осциллографа V3", device, 0x2A14, sizeAdressMass);
                    this.DiscretV304 = new MemoryEntity<DiscretDataBaseStruct304>("Дискретная БД v3.xx", device, DISCRET_DATABASE_START_ADRESS, sizeAdressMass);
                    // 3.07 and up take ConfigurationV307; 3.04 up to below 3.07 take
                    // ConfigurationV304.
                    if (deviceVersion >= 3.07)
                    {
                        this.ConfigurationV307 = new MemoryEntity<ConfigurationStruct307>("Конфигурация V3.07", device, 0x1000, sizeAdressMass);
                    }
                    else
                    {
                        this.ConfigurationV304 = new MemoryEntity<ConfigurationStruct304>("Конфигурация V3.xx", device, 0x1000, sizeAdressMass);
                    }
                }
                else
                {
                    this.OscChannels = new MemoryEntity<OscopeAllChannelsStruct>("Конфигурация каналов осциллографа V3", device, 0x290C, sizeAdressMass);
                    this.StateSpl = new MemoryEntity<SomeStruct>("Состояние ошибок логикиV3", device, 0xD14, sizeAdressMass);
                    ushort[] somevalue = new ushort[4];
                    // Unlike the 3.04 branch, the constructor here receives sizeAdressMass while
                    // SetSlots still receives STR_SIZE; the address is 0xD14 instead of 0xD17.
                    this.StateSpl.Slots = HelperFunctions.SetSlots(somevalue, 0xD14, STR_SIZE);
                    this.StateSpl.Values = somevalue;
                    this.DiscretV3 = new MemoryEntity<DiscretDataBaseStructV300>("Дискретная БД v3.00", device, DISCRET_DATABASE_START_ADRESS, sizeAdressMass);
                    // Exact double comparison: only a converted value equal to 3.03 selects
                    // ConfigurationV303, while 3.00, 3.01 or 3.02 fall through to
                    // ConfigurationV300.
                    if (deviceVersion == 3.03)
                    {
                        this.ConfigurationV303 = new MemoryEntity<ConfigurationStructV303>("Конфигурация V3.03", device, 0x1000, sizeAdressMass);
                    }
                    else
                    { 
                        this.ConfigurationV3 = new MemoryEntity<ConfigurationStructV300>("КонфигурацияV3", device, 0x1000, sizeAdressMass);
                    }

                }
                // Everything from here to the end of the branch is created for every 3.x version,
                // apart from the journal choices below.
                this.SourceProgramStruct = new MemoryEntity<SourceProgramStruct>("SaveProgramV3", device, 0x4300, sizeAdressMass);
                this.ProgramStartStruct = new MemoryEntity<StartStruct>("SaveProgramStartV3", device, ANALOG_DATABASE_START_ADRESS, sizeAdressMass);
                this.ProgramSignalsStruct = new MemoryEntity<ProgramSignalsStruct>("LoadProgramSignals_V3", device, 0x4100, sizeAdressMass);
                this.ProgramPage = new MemoryEntity<ProgramPageStruct>("SaveProgrammPageV3", device, 0x4000, sizeAdressMass);
                this.StopSpl = new MemoryEntity<OneWordStruct>("Останов логической программыV3", device, 0xD0C, sizeAdressMass);
                this.StartSpl = new MemoryEntity<OneWordStruct>("Старт логической программыV3", device, 0xD0D, sizeAdressMass);
                this.AnalogV3 = new MemoryEntity<AnalogDataBaseStructV300>("Аналоговая БД v3.00", device, ANALOG_DATABASE_START_ADRESS, sizeAdressMass);
                this.DateTime = new MemoryEntity<DateTimeStruct>("Дата и время v3", device, 0x200, sizeAdressMass);
                this.Imin = new MemoryEntity<OneWordStruct>("Минимально отображаемый ток V3", device, 0xFC05, sizeAdressMass);
                this.GroupSetpoint = new MemoryEntity<OneWordStruct>("Группа уставок V3", device, 0x400, sizeAdressMass);
                // MeasuringV3 and MeasuringN5 overlay 0x1278 with different layouts, and both are
                // always created for 3.x.
                this.MeasuringV3 = new MemoryEntity<MeasureTransStructV3>("Измерительный трансформатор V3", device, 0x1278, sizeAdressMass);
                this.MeasuringN5 = new MemoryEntity<MeasureTransN5Struct>("Измерительный трансформатор V3.xx", device, 0x1278, sizeAdressMass);
                if (deviceVersion >= 3.04)
                {
                    // With the 1024 size the whole journal is one AllAlarmJournalStruct; otherwise
                    // records go through AlarmJournalV3, which is also the only option below 3.04.
                    if (sizeAdressMass == EX_STR_SIZE)
                    {
                        this.AllAlarmJournalStruct = new MemoryEntity<AllAlarmJournalStruct>("Журнал аварий v3", device, 0x700, sizeAdressMass);
                    }
                    else
                    {
                        this.AlarmJournalV3 = new MemoryEntity<AlarmJournalRecordStructV3>("Журнал аварий V3", device, 0x700, sizeAdressMass);
                    }
                }
                else
                {
                    this.AlarmJournalV3 = new MemoryEntity<AlarmJournalRecordStructV3>("Журнал аварий V3", device, 0x700, sizeAdressMass);
                }
                // A single-word entity at the same 0x700 start as the alarm journal entities
                // above.
                this.SetPageJa = new MemoryEntity<OneWordStruct>("Страница ЖА V3", device, 0x700, sizeAdressMass);
                this.CurrentOptionsLoaderJa = new CurrentOptionsLoaderV300(device);
                this.SetPageOscJournal = new MemoryEntity<OneWordStruct>("Установка страницы ЖО V3", device, OSC_JOURNAL_START_ADRESS, sizeAdressMass);
                this.OscJournalV3 = new MemoryEntity<OscJournalStructV3>("ЖО V3", device, OSC_JOURNAL_START_ADRESS, sizeAdressMass);
                this.SetOscStartPage = new MemoryEntity<SetOscStartPageStruct>("Установка стартовой страницы осциллограммы V3", device, 0x900, sizeAdressMass);
                this.CurrentOptionsLoaderOscV300 = new CurrentOptionsLoaderV300(device);
                // Below 3.02 the page always uses STR_SIZE, so e.g. 3.01 at 921600 baud gets 64
                // while 3.02 at that rate gets 1024.
                this.OscPage = Common.VersionConverter(device.DeviceVersion) >= 3.02
                    ? new MemoryEntity<OscPage>("Страница осциллографа V3", device, 0x900, sizeAdressMass)
                    : new MemoryEntity<OscPage>("Страница осциллографа V3", device, 0x900, STR_SIZE);
                // Mirrors the alarm journal split: from 3.04 one whole-journal entity matching
                // sizeAdressMass (1024 or 64), otherwise SystemJournalV3.
                if (deviceVersion >= 3.04)
                {
                    if (sizeAdressMass == EX_STR_SIZE)
                    {
                        this.AllSystemJournal1024 = new MemoryEntity<AllSystemJournalStruct1024>("Журнал системы v3", device, SYSTEM_JOURNAL_START_ADRESS, sizeAdressMass);
                    }
                    else
                    {
                        this.AllSystemJournal64 = new MemoryEntity<AllSystemJournalStruct64>("Журнал системы v3", device, SYSTEM_JOURNAL_START_ADRESS, sizeAdressMass);
                    }
                }
                else
                {
                    this.SystemJournalV3 = new MemoryEntity<SystemJournalStruct>("Журнал системы v3", device, SYSTEM_JOURNAL_START_ADRESS, sizeAdressMass);
                }
                // Shares SYSTEM_JOURNAL_START_ADRESS with whichever system journal entity was
                // created above.
                this.IndexSystemJournal = new MemoryEntity<OneWordStruct>("Номер журнала системы v3", device, SYSTEM_JOURNAL_START_ADRESS, sizeAdressMass);
                // The writable diagnostic entity starts at 0x5d00 and the read-only one four
                // addresses later at 0x5d04.
                this.ConfigDiagnostic = new MemoryEntity<ConfigDiagnosticStruct>("Перезаписываемая конфигурация диагностики", device, 0x5d00, sizeAdressMass);
                this.ConfigDiagnosticReadOnly = new MemoryEntity<ConfigDiagnosticReadOnlyStruct>("Конфигурация диагностики только для чтения", device, 0x5d04, sizeAdressMass);
                // No line of 018 shows the МР761 emulation addresses: they are MRUniversal's (028, the same
                // device family's newer firmware), written and zeroed at 0x5800, time and status at 0x585A.
                this.WriteStructEmulation = new MemoryEntity<WriteStructEmul>("Запись аналоговых сигналов", device, 0x5800, sizeAdressMass);
                this.WriteStructEmulationNull = new MemoryEntity<WriteStructEmul>("Запись нулевых аналоговых сигналов", device, 0x5800, sizeAdressMass);
                this.ReadStructEmulation = new MemoryEntity<ReadStructEmul>("Чтение времени и статуса эмуляции", device, 0x585A, sizeAdressMass);
            }
        }
    }
}
