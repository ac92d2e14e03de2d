/*
 * Represents one MR761OBR relay unit on a Modbus link, and exposes the device memory areas that
 * the forms read and write. Which memory layout is built depends on the firmware version. Reading
 * Forms builds the old layout for versions below 3 or the new layout otherwise, and returns the
 * matching form types. The new layout's block size also depends on the port speed. After a
 * connection, the version is read once for every device. For version 3 and above it is read a
 * second time from another slot. CompleteExchange also turns the configuration-confirmation
 * replies into events or message boxes before handing every non-version reply to the base class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Interfaces;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.MBServer;
using SYREDOR.MR761Obr.AlarmJournal;
using SYREDOR.MR761Obr.Configuration.Structures;
using SYREDOR.MR761Obr.Configuration.Structures.Oscope;
using SYREDOR.MR761Obr.Measuring.Structures;
using SYREDOR.MR761Obr.OBRNEW.AlarmJournal.Structures;
using SYREDOR.MR761Obr.OBRNEW.Configuration.Structures;
using SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.Oscope;
using SYREDOR.MR761Obr.OBRNEW.Osc.Structures;
using SYREDOR.MR761OBR.OBRNEW.Emulation.Structures;
using SYREDOR.MR761Obr.OBRNEW.SystemJournal.Structures;
using SYREDOR.MR761Obr.OldClasses;
using SYREDOR.MR761Obr.Osc.Structures;
using SYREDOR.MR761Obr.SystemJournal.Structures;
using SYREDOR.MR761OBR.OBRNEW.AlarmJournal.Structures;
using SYREDOR.MR761OBR.OBRNEW.Measuring.Structures;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;

namespace SYREDOR.MR761Obr
{
    /// <summary>
    /// Memory entity fields and properties stay null until the Forms getter has called
    /// InitMemoryEntity or InitNew, so callers must not touch them before Forms has been read.
    /// </summary>
    public class Mr761ObrDevice : Device, IDeviceView, INodeView, IDeviceVersion
    {
        #region [Constants]

        private const string NODE_NAME = "МР761ОБР";
        /// <summary>
        /// Parallel to _deviceOutString: GetConfigDevString looks up a string's index there and
        /// returns the entry at the same index here. Both arrays now hold the same three values, so
        /// a known string maps to itself.
        /// </summary>
        private static readonly string[] _deviceApparatConfig = { "T0N0D74R35", "T0N0D106R67", "T0N0D114R59" };
        private static readonly string[] _deviceOutString = { "T0N0D74R35", "T0N0D106R67", "T0N0D114R59" };
        private const string ERROR_SAVE_CONFIG = "Ошибка сохранения конфигурации";
        private const string WRITE_OK = "Конфигурация записана в устройство";
        private const int SYSTEM_JOURNAL_START_ADRESS = 0x600;
        private const int DISCRET_DATABASE_START_ADRESS = 0xD00;
        private const int ANALOG_DATABASE_START_ADRESS = 0xE00;
        public const ushort MEASURE_START_ADDRESS = 0x14EE;
        /// <summary>
        /// InitNew and the Forms getter compare the port rate with this value for exact equality.
        /// Only at 921600 do they use 1024-sized blocks; any other rate uses 64.
        /// </summary>
        public const int BAUDE_RATE_MAX = 921600;

        #endregion [Constants]


        #region [Private fields]

        private MemoryEntity<AlarmJournalRecordStruct> _alarmJournal;
        private MemoryEntity<OneWordStruct> _refreshAlarmJournal;
        private MemoryEntity<SystemJournalStruct> _systemJournal;
        private MemoryEntity<OneWordStruct> _refreshSysJournal;
        private MemoryEntity<ConfigurationStruct> _configuration;
        private MemoryEntity<ConfigurationStructNew> _configurationNew;
        private MemoryEntity<DateTimeStruct> _dateTime;
        private MemoryEntity<DiscretDataBaseStruct> _discretDataBase;
        private MemoryEntity<OneWordStruct> _groupUstavki;
        private MemoryEntity<OneWordStruct> _refreshOscJournal;
        private MemoryEntity<OscPage> _oscPage;
        private MemoryEntity<OscJournalStruct> _oscJournal;
        private MemoryEntity<SetOscStartPageStruct> _setOscStartPage;
        private MemoryEntity<OscOptionsStruct> _oscOptions;
        private MemoryEntity<OscopeAllChannelsStruct> _allChannels;
        private MemoryEntity<SystemJournalStructNew> _systemJournalNew;
        private MemoryEntity<FullSystemJournalStruct1024> _full1024;
        private MemoryEntity<FullSystemJournalStruct64> _full64;
        private MemoryEntity<OneWordStruct> _saveSysJournalIndex;
        private MemoryEntity<DiscretDataBaseStructNew> _discretsNew;
        private MemoryEntity<OneWordStruct> _groupUstavkiNew;
        private MemoryEntity<WriteStructEmul> _writeSructEmulation;
        private MemoryEntity<WriteStructEmul> _writeSructEmulationNull;
        private MemoryEntity<ReadStructEmul> _readSructEmulation;
        private Dictionary<string, StObj> _memoryMap;
        private bool _devicesInitialised;
        private MemoryEntity<OneWordStruct> _programPageStruct;
        private MemoryEntity<SourceProgramStruct> _sourceProgramStruct;
        private MemoryEntity<StartStruct> _programStartStruct;
        private MemoryEntity<LogicProgramSignals> _programSignalsStruct;
        private MemoryEntity<OneWordStruct> _startSpl;
        private MemoryEntity<OneWordStruct> _stopSpl;
        private MemoryEntity<OneWordStruct> _isSplOn;
        private MemoryEntity<OneWordStruct> _stateSpl;
        /// <summary>
        /// Set between the first and second version reply of a version-3 device. It keeps the
        /// second reply from starting another slot switch.
        /// </summary>
        private bool _isCheckVersion;
        /// <summary>
        /// Byte size of one setpoint group, set only by the Forms getter on the new layout; it
        /// stays 0 otherwise, which makes every group map to the same measuring address.
        /// </summary>
        private ushort _groupSetPointSize;

        #endregion [Private fields]


        #region [Events]

        /// <summary>
        /// Raised from CompleteExchange when the query named "МР761OBR запрос подтверждения" plus
        /// the device number finishes without error; ConfigWriteFail is raised when it fails.
        /// </summary>
        public event Action ConfigWriteOk;
        public event Action ConfigWriteFail;

        #endregion [Events]


        #region [Properties]

        /// <summary>
        /// The program and logic entities below are reached through these properties by the
        /// logic-program forms of the old layout; InitNew replaces only _stopSpl and _startSpl, so
        /// the other four stay null on the new layout.
        /// </summary>
        public MemoryEntity<OneWordStruct> ProgramPage => _programPageStruct;

        public MemoryEntity<OneWordStruct> StopSpl => _stopSpl;

        public MemoryEntity<OneWordStruct> StartSpl => _startSpl;

        public MemoryEntity<OneWordStruct> StateSpl => _stateSpl;

        public MemoryEntity<OneWordStruct> IsSplOn => _isSplOn;

        public MemoryEntity<StartStruct> ProgramStartStruct => _programStartStruct;

        public MemoryEntity<LogicProgramSignals> ProgramSignalsStruct => _programSignalsStruct;

        public MemoryEntity<SourceProgramStruct> SourceProgramStruct => _sourceProgramStruct;

        #endregion [Properties]


        #region [Ctor's]

        public Mr761ObrDevice()
        {
            HaveVersion = true;
        }

        /// <summary>
        /// Assigning through the MB property, not the field, is what subscribes CompleteExchange to
        /// the link's replies.
        /// </summary>
        public Mr761ObrDevice(Modbus mb)
        {
            MB = mb;
            HaveVersion = true;
        }

        /// <summary>
        /// Each non-null assignment adds CompleteExchange to the link's CompleteExchange event; a
        /// null assignment leaves the device with no reply handling.
        /// </summary>
        public sealed override Modbus MB
        {
            get { return mb; }
            set
            {
                mb = value;
                if (null != mb)
                {
                    mb.CompleteExchange += CompleteExchange;
                }
            }
        }

        #endregion [Ctor's]


        #region [Mem]

        /// <summary>
        /// Builds the old layout, every block sized 64. Several entities share an address on
        /// purpose: a one-word entity at 0x700, 0x600 or 0x800 reads or writes the journal's index
        /// word, while the struct entity at the same address reads the record itself.
        /// </summary>
        private void InitMemoryEntity()
        {
            _alarmJournal = new MemoryEntity<AlarmJournalRecordStruct>("Запись журнала аварий", this, 0x700,64);
            _refreshAlarmJournal = new MemoryEntity<OneWordStruct>("Обновление журнала аварий", this, 0x700,64);
            _systemJournal = new MemoryEntity<SystemJournalStruct>("Запись журнала системы", this, SYSTEM_JOURNAL_START_ADRESS,64);
            _refreshSysJournal = new MemoryEntity<OneWordStruct>("Обновление журнала системы", this, SYSTEM_JOURNAL_START_ADRESS,64);

            _configuration = new MemoryEntity<ConfigurationStruct>("Конфигурация устройства", this, 0x1000,64);
            _dateTime = new MemoryEntity<DateTimeStruct>("Время и дата в устройстве", this, 0x200,64);
            _groupUstavki = new MemoryEntity<OneWordStruct>("Группа уставок", this, 0x400,64);
            _discretDataBase = new MemoryEntity<DiscretDataBaseStruct>("Дискретная база данных", this, DISCRET_DATABASE_START_ADRESS,64);
            _allChannels = new MemoryEntity<OscopeAllChannelsStruct>("Уставки осциллографа", this, 0x1D9C,64);
            _refreshOscJournal = new MemoryEntity<OneWordStruct>("Индекс журнала осциллографа", this, 0x800,64);
            _oscJournal = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", this, 0x800,64);
            _oscPage = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x900,64);
            _oscOptions = new MemoryEntity<OscOptionsStruct>("Параметры осциллографа", this, 0x5A0,64);
            _setOscStartPage = new MemoryEntity<SetOscStartPageStruct>("Установка стартовой страницы осциллограммы", this, 0x900,64);
            _sourceProgramStruct = new MemoryEntity<SourceProgramStruct>("SaveProgram", this, 0x4300,64);
            _stopSpl = new MemoryEntity<OneWordStruct>("Останов логической программы", this, 0xD0C,64);
            _startSpl = new MemoryEntity<OneWordStruct>("Старт логической программы", this, 0xD0D,64);
            _stateSpl = new MemoryEntity<OneWordStruct>("Состояние ошибок логики", this, 0xD18,64);
            _isSplOn = new MemoryEntity<OneWordStruct>("Состояние логики", this, 0xD14,64);
            // The program start block reuses ANALOG_DATABASE_START_ADRESS (0xE00); InitNew writes
            // the same address as a literal.
            _programStartStruct = new MemoryEntity<StartStruct>("SaveProgramStart", this, ANALOG_DATABASE_START_ADRESS,64);
            _programSignalsStruct = new MemoryEntity<LogicProgramSignals>("LoadProgramSignals", this, 0x4100,64);
            _programPageStruct = new MemoryEntity<OneWordStruct>("SaveProgrammPage", this, 0x4000,64);
        }

        public const string T0N0D74R35 = "T0N0D74R35";
        public const string T0N0D106R67 = "T0N0D106R67";
        public const string T0N0D114R59 = "T0N0D114R59";

        /// <summary>
        /// Builds the new layout. byteSize is 1024 only when the port runs at BAUDE_RATE_MAX, and
        /// it is applied to the configuration, discrete database, logic program, emulation and
        /// alarm-journal page blocks. The journal index, oscillograph and date entities keep 64.
        /// </summary>
        private void InitNew()
        {
            int byteSize = MB.BaudeRate == BAUDE_RATE_MAX ? 1024 : 64;
            ConfigurationNew = new MemoryEntity<ConfigurationStructNew>("Конфигурация устройства", this, 0x1000, byteSize);
            _dateTime = new MemoryEntity<DateTimeStruct>("Время и дата в устройстве", this, 0x200, 64);
            _groupUstavkiNew = new MemoryEntity<OneWordStruct>("Группа уставок", this, 0x400, 64);
            _discretsNew = new MemoryEntity<DiscretDataBaseStructNew>("Дискретная БД", this, DISCRET_DATABASE_START_ADRESS, byteSize);
            AllChannelsNew = new MemoryEntity<OscopeAllChannelsStructNew>("Уставки осциллографа", this, 0x1A90, 64);

            RefreshOscJournalNew = new MemoryEntity<OneWordStruct>("Индекс журнала осциллографа", this, 0x800, 64);
            OscJournalNew = new MemoryEntity<OscJournalStructNew>("Журнал осциллографа", this, 0x800, 64);
            OscPageNew = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x900, 64);
            OscOptionsNew = new MemoryEntity<OscOptionsStructNew>("Параметры осциллографа", this, 0x5A0, 64);
            SetOscStartPageNew = new MemoryEntity<SetOscStartPageStruct>("Установка стартовой страницы осциллограммы", this, 0x900, 64);

            SourceProgramStructNew = new MemoryEntity<SourceProgramStruct>("SaveProgram", this, 0x4300, byteSize);
            ProgramSignalsStructNew = new MemoryEntity<LogicProgramSignals>("LoadProgramSignals", this, 0x4100, byteSize);
            ProgramPageStructNew = new MemoryEntity<OneWordStruct>("SaveProgrammPage", this, 0x4000, byteSize);
            ProgramStartStructNew = new MemoryEntity<StartStruct>("SaveProgramStart", this, 0xE00, 64);
            _stopSpl = new MemoryEntity<OneWordStruct>("Останов логической программы", this, 0xD0C, 64);
            _startSpl = new MemoryEntity<OneWordStruct>("Старт логической программы", this, 0xD0D, 64);

            _saveSysJournalIndex = new MemoryEntity<OneWordStruct>("Обновление журнала системы", this, SYSTEM_JOURNAL_START_ADRESS, 64);
            RefreshSysJournalNew = new MemoryEntity<OneWordStruct>("Обновление журнала системы", this, SYSTEM_JOURNAL_START_ADRESS, 64);
            _systemJournalNew = new MemoryEntity<SystemJournalStructNew>("Запись журнала системы", this, SYSTEM_JOURNAL_START_ADRESS, 64);
            // At the fast rate the whole alarm journal and a 1024 system journal are read in one
            // structure. At other rates, records go one at a time for the alarm journal and in a
            // 64 struct for the system journal. The unused system-journal variant is set to null,
            // but the unused alarm-journal property is simply not assigned.
            if (MB.BaudeRate == BAUDE_RATE_MAX)
            {
                AllAlarmJournalNew = new MemoryEntity<AllAlarmJournalStruct>("Журнал аварий", this, 0x700, byteSize);
                _full1024 = new MemoryEntity<FullSystemJournalStruct1024>("Запись журнала системы 1024", this, SYSTEM_JOURNAL_START_ADRESS, byteSize);
                _full64 = null;
            }
            else
            {
                _full1024 = null;
                _full64 = new MemoryEntity<FullSystemJournalStruct64>("Запись журнала системы 64", this, SYSTEM_JOURNAL_START_ADRESS, 64);
                AlarmJournalNew = new MemoryEntity<AlarmJournalRecordStructNew>("Запись журнала аварий", this, 0x700, byteSize);
            }
            RefreshAlarmJournalNew = new MemoryEntity<OneWordStruct>("Обновление журнала аварий", this, 0x700, 64);

            // Both emulation write entities target 0x5800 with the same struct type, one for real
            // analog values and one for zeroed values. The read entity at 0x580A returns emulation
            // time and status.
            _writeSructEmulation = new MemoryEntity<WriteStructEmul>("Запись аналоговых сигналов ", this, 0x5800, byteSize);
            _writeSructEmulationNull = new MemoryEntity<WriteStructEmul>("Запись нулевых аналоговых сигналов ", this, 0x5800, byteSize);
            _readSructEmulation = new MemoryEntity<ReadStructEmul>("Чтение времени и статуса эмуляции", this, 0x580A, byteSize);

            // Shares 0x700 with the alarm-journal entities, so writing it selects the journal page
            // that the next alarm read returns.
            SetPageJa = new MemoryEntity<OneWordStruct>("Страница ЖА", this, 0x700, byteSize);
        }

        /// <summary>
        /// Assigned only by InitNew, so these stay null for devices below version 3.
        /// </summary>
        public MemoryEntity<OscopeAllChannelsStructNew> AllChannelsNew { get; private set; }
        public MemoryEntity<OneWordStruct> RefreshOscJournalNew { get; private set; }
        public MemoryEntity<OscJournalStructNew> OscJournalNew { get; private set; }
        public MemoryEntity<OscPage> OscPageNew { get; private set; }
        public MemoryEntity<OscOptionsStructNew> OscOptionsNew { get; private set; }
        public MemoryEntity<SetOscStartPageStruct> SetOscStartPageNew { get; private set; }

        public MemoryEntity<SystemJournalStructNew> SystemJournalNew => _systemJournalNew;
        public MemoryEntity<OneWordStruct> SaveSysJournalIndex => _saveSysJournalIndex;
        /// <summary>
        /// Null unless the port runs at BAUDE_RATE_MAX; FullSysJournal64 is the opposite case and
        /// is null at that rate.
        /// </summary>
        public MemoryEntity<FullSystemJournalStruct1024> Full1SysJournal024 => _full1024;
        public MemoryEntity<FullSystemJournalStruct64> FullSysJournal64 => _full64;

        public MemoryEntity<ConfigurationStructNew> ConfigurationNew { get; private set; }
        public MemoryEntity<StartStruct> ProgramStartStructNew { get; private set; }
        public MemoryEntity<SourceProgramStruct> SourceProgramStructNew { get; private set; }
        public MemoryEntity<LogicProgramSignals> ProgramSignalsStructNew { get; private set; }
        public MemoryEntity<OneWordStruct> ProgramPageStructNew { get; private set; }

        /// <summary>
        /// Only one of these two is assigned per InitNew call, chosen by port rate, so forms must
        /// check the rate or null before using either.
        /// </summary>
        public MemoryEntity<AllAlarmJournalStruct> AllAlarmJournalNew { get; private set; }
        public MemoryEntity<AlarmJournalRecordStructNew> AlarmJournalNew { get; private set; }
        public MemoryEntity<OneWordStruct> SetPageJa { get; private set; }
        public MemoryEntity<OneWordStruct> RefreshAlarmJournalNew { get; private set; }
        public MemoryEntity<OneWordStruct> RefreshSysJournalNew { get; private set; }

        public MemoryEntity<WriteStructEmul> WriteStructEmulation => _writeSructEmulation;
        public MemoryEntity<WriteStructEmul> WriteStructEmulationNull => _writeSructEmulationNull;
        public MemoryEntity<ReadStructEmul> ReadStructEmulation => _readSructEmulation;
        public MemoryEntity<DiscretDataBaseStructNew> DiscretNew => _discretsNew;

        #region OLD

        /// <summary>
        /// These old-layout entities are assigned only by InitMemoryEntity, except DateTime and
        /// GroupUstavkiNew, which InitNew also sets.
        /// </summary>
        public MemoryEntity<AlarmJournalRecordStruct> AlarmJournal => _alarmJournal;
        public MemoryEntity<OneWordStruct> RefreshAlarmJournal => _refreshAlarmJournal;
        public MemoryEntity<SystemJournalStruct> SystemJournal => _systemJournal;
        public MemoryEntity<OneWordStruct> RefreshSysJournal => _refreshSysJournal;
        public MemoryEntity<ConfigurationStruct> Configuration => _configuration;
        public MemoryEntity<DateTimeStruct> DateTime => _dateTime;
        public MemoryEntity<OneWordStruct> GroupUstavkiNew => _groupUstavkiNew;
        public MemoryEntity<OneWordStruct> GroupUstavki => _groupUstavki;
        public MemoryEntity<DiscretDataBaseStruct> DiscretDataBase => _discretDataBase;
        public MemoryEntity<OneWordStruct> RefreshOscJournal => _refreshOscJournal;
        public MemoryEntity<OscPage> OscPage => _oscPage;
        public MemoryEntity<OscJournalStruct> OscJournal => _oscJournal;
        public MemoryEntity<SetOscStartPageStruct> SetOscStartPage => _setOscStartPage;
        public MemoryEntity<OscOptionsStruct> OscOptions => _oscOptions;
        public MemoryEntity<OscopeAllChannelsStruct> AllChannels => _allChannels;
        #endregion

        #endregion [Mem]


        #region [Methods]

        /// <summary>
        /// Returns the start of the measuring block for a setpoint group. With no version string it
        /// is always 0x14EE (MEASURE_START_ADDRESS). Otherwise each group shifts it by one group's
        /// size. For example, if _groupSetPointSize were 100 and group 2, the result is 0x14EE +
        /// 200 = 0x15B6. Before Forms has set the size, the offset is 0.
        /// </summary>
        public ushort GetStartAddrMeasTrans(int group)
        {
            if (string.IsNullOrEmpty(this.DeviceVersion)) return 0x14EE;
            else return (ushort)(0x14EE + _groupSetPointSize * group);
        }
        /// <summary>
        /// Handles every finished Modbus query for this device. Version replies drive the two-step
        /// version read, and all other replies pass through the confirmation checks and then reach
        /// the base handler mb_CompleteExchange.
        /// </summary>
        private void CompleteExchange(object sender, Query query)
        {
            if (query.name == "version" + DeviceNumber)
            {
                SetStartConnectionState(!query.error);
                // The reply words are swapped before parsing, so InitVersion receives them in the
                // order it expects.
                Info.InitVersion(query.readBuffer.SwapArrayItems());
                // On the first reply that reports version 3 or higher, the flag is set and the
                // version is read again from slot 0x500..0x520. The standing version query is
                // removed first so it does not keep firing. The second reply finds the flag set,
                // reports LoadVersionOk and clears the flag for the next connection.
                if (Info.VersionDouble >= 3 && !_isCheckVersion)
                {
                    _isCheckVersion = true;
                    _infoSlot = new slot(0x500, 0x520);
                    MB.RemoveQuery("version" + DeviceNumber);
                    LoadVersion(this);
                }
                else
                {
                    LoadVersionOk();
                    _isCheckVersion = false;
                }
            }
            else
            {
                // Runs before any other reply is handled, so memory-map objects get the current
                // device number; after the first success it does nothing.
                InitDeviceNumbers();
                if ("МР761OBR запрос подтверждения" + DeviceNumber == query.name)
                {
                    if (query.error)
                    {
                        if (this.ConfigWriteFail != null)
                        {
                            this.ConfigWriteFail();
                        }
                    }
                    else
                    {
                        if (this.ConfigWriteOk != null)
                        {
                            this.ConfigWriteOk();
                        }
                    }
                }
                // The confirmation-bit write tells the user directly through a modal box. A
                // failure means the device still holds its old configuration.
                if (query.name == "ConfirmConfig" + DeviceNumber)
                {
                    if (query.error)
                    {
                        MessageBox.Show("Не удалось записать бит подтверждения изменения конфигурации. Конфигурация в устройстве не изменена", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show("Конфигурация записана успешно", "Внимание", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                }
                mb_CompleteExchange(sender, query);
            }
            
        }

        /// <summary>
        /// Copies DeviceNumber into every memory-map object once. It returns at once if it has
        /// already run or the map is null, and it stays unmarked in that case, so a later call can
        /// still do the work.
        /// </summary>
        private void InitDeviceNumbers()
        {
            if (this._devicesInitialised || this._memoryMap == null)
                return;
            foreach (StObj @obj in this._memoryMap.Values)
                @obj.DeviceNum = this.DeviceNumber;
            this._devicesInitialised = true;
        }

        /// <summary>
        /// A string missing from _deviceOutString gives IndexOf = -1, and indexing the array with
        /// -1 throws IndexOutOfRangeException; there is no fallback value.
        /// </summary>
        public static string GetConfigDevString(string deviceOutString)
        {
            int index = _deviceOutString.ToList().IndexOf(deviceOutString);
            return _deviceApparatConfig[index];
        }

        #endregion [Methods]


        #region [IDeviceView Members]

        /// <summary>
        /// Reading this property has side effects: each read rebuilds the memory entities,
        /// discarding earlier ones, and on the new layout also sets the group size and pushes the
        /// plant type into the configuration strings and relay setup. Forms holding entity
        /// references should therefore read it only once per connection.
        /// </summary>
        public Type[] Forms 
        {
            get
            {
                // The choice uses the converted DeviceVersion string, which can differ from
                // Info.VersionDouble; a version below 3 or an unparsed one takes the old branch.
                if (Common.VersionConverter(DeviceVersion) >= 3)
                {
                    // The group size must be computed with the same 64/1024 choice that InitNew
                    // makes, or GetStartAddrMeasTrans would step by the wrong amount.
                    _groupSetPointSize = new GroupSetpointStructNew().GetStructInfo(MB.BaudeRate == BAUDE_RATE_MAX ? 1024 : 64).FullSize;
                    InitNew();
                    SYREDOR.MR761Obr.OBRNEW.Configuration.StringsConfigNew.DeviceType =
                        Info.Plant;
                    OBRNEW.Configuration.Structures.RelayInd.AllReleOutputStruct.SetDeviceRelaysType(Info.Plant);
                    return new[]
                    {
                        typeof (OBRNEW.BSBGL.BSBGLEFNEW), typeof (OBRNEW.Configuration.ConfigurationFormNew),
                        typeof (OBRNEW.AlarmJournal.AlarmJournalFormNew),
                        typeof (OBRNEW.SystemJournal.Mr761ObrNewSystemJournalForm),
                        typeof (OBRNEW.Measuring.Mr761ObrMeasuringFormNew), typeof (SYREDOR.MR761OBR.OBRNEW.Emulation.EmulationFormNew),
                        typeof (OBRNEW.Osc.OscilloscopeFormNew)
                    };
                }
                else
                {
                    InitMemoryEntity();
                    return new[]
                    {
                        typeof (BSBGL.BSBGLEF), typeof (AlarmJournal.AlarmJournalForm),
                        typeof (SystemJournal.SystemJournalForm), typeof (Configuration.ConfigurationForm),
                        typeof (Measuring.MeasuringForm), typeof (Osc.OscilloscopeForm)
                    };
                }
            }
        }

    #endregion [IDeviceView Members]


        #region [INodeView Members]

        /// <summary>
        /// A new list is built on each read, so changing it does not affect later reads.
        /// </summary>
        public List<string> Versions => new List<string>()
      {
        "1.00",
        "1.01",
        "3.00",
        "3.10"
      };
      public Type ClassType => typeof (Mr761ObrDevice);
      public bool ForceShow => false;
      public Image NodeImage => SYREDOR.Forms.Properties.Resources.mrBig;
      public string NodeName => NODE_NAME;
      /// <summary>
      /// The device node has no children; a new empty array is returned on every access.
      /// </summary>
      public INodeView[] ChildNodes => new INodeView[0];
      public bool Deletable => true;

        #endregion [INodeView Members]
    }
}
