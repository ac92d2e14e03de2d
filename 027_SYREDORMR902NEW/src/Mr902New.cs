/*
 * Describes a device to the host application: it binds a Modbus connection, places typed memory
 * entities at fixed register addresses for configuration, emulation, system, alarm and
 * oscilloscope journals, oscilloscope settings and the logic program, and reports the forms,
 * versions and tree-node data the UI shows. The constructor that takes a Modbus object must set MB
 * before Init, because Init reads the baud rate to pick 1024-word blocks at 921600 baud or more
 * and 64 otherwise. Reading Forms computes the setpoint group size that GetStartAddrMeasTrans adds
 * per group, so measuring addresses only move per group after Forms has been read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms;
using SYREDOR.Forms.Structures;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR902NEW.Osc;
using SYREDOR.MR902NEW.AlarmJournal;
using SYREDOR.MR902NEW.AlarmJournal.Structures;
using SYREDOR.MR902NEW.BSBGL;
using SYREDOR.MR902NEW.Configuration;
using SYREDOR.MR902NEW.Configuration.Structures;
using SYREDOR.MR902NEW.Configuration.Structures.Oscope;
using SYREDOR.MR902NEW.Emulation;
using SYREDOR.MR902NEW.Emulation.Structures;
using SYREDOR.MR902NEW.FileSharingService;
using SYREDOR.MR902NEW.Measuring;
using SYREDOR.MR902NEW.Osc.Structures;
using SYREDOR.MR902NEW.SystemJournal;
using SYREDOR.MR902NEW.SystemJournal.Structures;
using SYREDOR.MR902NEW.Configuration.Structures.Osc;
using Unicon.Common.Connection.Queries;
using SYREDOR.Forms.Properties;

namespace SYREDOR.MR902NEW
{
    public class Mr902New : Device, IDeviceView, IDeviceVersion
    {
        #region [Constants]
        private const string ERROR_SAVE_CONFIG = "Ошибка сохранения конфигурации";
        private const string WRITE_OK = "Конфигурация записана в устройство";
        /// <summary>
        /// Threshold used by Init: at this baud rate or above, blocks are 1024 words and the
        /// whole-journal entities are created; below it, blocks are 64 words.
        /// </summary>
        public const int BAUDE_RATE_MAX = 921600;
        /// <summary>
        /// Register of the measuring data for group 0; GetStartAddrMeasTrans adds one setpoint
        /// group size for each group after that.
        /// </summary>
        public const ushort MEASURE_START_ADDRESS = 0x106C;
        #endregion [Constants]

        #region Логика
        public MemoryEntity<OneWordStruct> ProgramPageStruct { get; private set; }
        public MemoryEntity<StartStruct> ProgramStartStruct { get; private set; }
        public MemoryEntity<LogicProgramSignals> ProgramSignalsStruct { get; private set; }
        public MemoryEntity<SourceProgramStruct> SourceProgramStruct { get; private set; }
        public MemoryEntity<SomeStruct> StateSpl { get; private set; }
        public MemoryEntity<OneWordStruct> StopSpl { get; private set; }
        public MemoryEntity<OneWordStruct> StartSpl { get; private set; }

        #endregion Логика

        #region Конфигурация

        /// <summary>
        /// Both configuration layouts share address 0x1000; they are separate entities over the
        /// same registers.
        /// </summary>
        public MemoryEntity<ConfigurationStruct> Configuration { get; private set; }
        public MemoryEntity<ConfigurationStructVers303> ConfigurationVers303 { get; private set; }
        /// <summary>
        /// Word size of one setpoint group; it is assigned only in the Forms getter and stays 0
        /// before that.
        /// </summary>
        private ushort _groupSetPointSize;

        #endregion Конфигурация

        #region Эмуляция

        public MemoryEntity<WriteStructEmul> WriteStructEmulation { get; private set; }
        /// <summary>
        /// Same address and struct type as WriteStructEmulation, kept as its own entity for writing
        /// zero analog signals.
        /// </summary>
        public MemoryEntity<WriteStructEmul> WriteStructEmulationNull { get; private set; }
        public MemoryEntity<ReadStructEmul> ReadStructEmulation { get; private set; }

        #endregion Эмуляция

        #region Группа Уставок

        public MemoryEntity<OneWordStruct> GroupUstavki { get; private set; }

        #endregion Группа Уставок

        #region Журнал системы

        /// <summary>
        /// Init creates only one of these two, depending on the baud rate; the other is set to
        /// null, so callers must check which one exists.
        /// </summary>
        public MemoryEntity<FullSystemJournalStruct1024> Full1SysJournal024 { get; private set; }
        public MemoryEntity<FullSystemJournalStruct64> FullSysJournal64 { get; private set; }
        public MemoryEntity<SystemJournalStruct> SystemJournal { get; private set; }
        public MemoryEntity<OneWordStruct> SaveSysJournalIndex { get; private set; }

        #endregion Журнал системы

        #region Журнал аварий

        /// <summary>
        /// Created only at the maximum baud rate; at lower rates Init never assigns it and it stays
        /// null, as do AllAlarmJournalVers303 and AllOscJournal.
        /// </summary>
        public MemoryEntity<AllAlarmJournalStruct> AllAlarmJournal { get; private set; }
        public MemoryEntity<AlarmJournalRecordStruct> AlarmJournal { get; private set; }

        #endregion Журнал аварий

        #region Журнал аварий ver. 3.03

        public MemoryEntity<AllAlarmJournalUStruct> AllAlarmJournalVers303 { get; private set; }
        public MemoryEntity<AlarmJournalRecordUStruct> AlarmJournalVers303 { get; private set; }

        #endregion Журнал аварий ver. 3.03

        #region Журнал осциллографа

        public MemoryEntity<OneWordStruct> SetPageJa { get; private set; }
        public MemoryEntity<AllOscJournalStruct> AllOscJournal { get; private set; }

        public MemoryEntity<OneWordStruct> RefreshOscJournal { get; private set; }
        public MemoryEntity<OscJournalStruct> OscJournal { get; private set; }
        public MemoryEntity<OscSettingsStruct> OscOptions { get; private set; }
        public MemoryEntity<OneWordStruct> SetOscStartPage { get; private set; }
        public MemoryEntity<OscPage> OscPage { get; private set; }

        #endregion Журнал осциллографа
        #region Uставки осциллографа

        public MemoryEntity<OscopeStruct> OscilloscopeSettings { get; private set; }

        #endregion Уставки осциллографа

        #region Все каналы

        public MemoryEntity<OscopeAllChannelsStruct> AllChannels { get; private set; }
        /// <summary>
        /// Same struct type as AllChannels but placed at 0x195a instead of 0x110a.
        /// </summary>
        public MemoryEntity<OscopeAllChannelsStruct> AllChannelsVers303 { get; private set; }

        #endregion Все каналы

        public DictionarySignatures DictionarySignatures { get; private set; }

        /// <summary>
        /// Builds the device without a connection; Init is not run, so every memory entity and
        /// DictionarySignatures remain null.
        /// </summary>
        public Mr902New()
        {
            HaveVersion = true;
        }

        public Mr902New(Modbus mb)
        {
            // MB must be assigned before Init, since Init reads MB.BaudeRate; the setter also
            // subscribes the exchange handler.
            MB = mb;
            Init();
            HaveVersion = true;
        }

        private void Init()
        {
            // For example, 921600 baud gives limit 1024, while 115200 baud gives 64; limit is
            // passed to the entities that use the larger block size.
            int limit = MB.BaudeRate >= BAUDE_RATE_MAX ? 1024 : 64;

            Configuration = new MemoryEntity<ConfigurationStruct>("Конфигурация", this, 0x1000, limit);
            ConfigurationVers303 = new MemoryEntity<ConfigurationStructVers303>("Конфигурация", this, 0x1000, limit);
            WriteStructEmulation = new MemoryEntity<WriteStructEmul>("Запись аналоговых сигналов ", this, 0x5800, limit);
            WriteStructEmulationNull = new MemoryEntity<WriteStructEmul>("Запись нулевых аналоговых сигналов ", this, 0x5800, limit);
            ReadStructEmulation = new MemoryEntity<ReadStructEmul>("Чтение времени и статуса эмуляции", this, 0x586e, limit);
            // At high speed the whole alarm, oscilloscope and 1024-record system journals are read
            // as single entities; otherwise only the 64-record system journal is set up.
            if (MB.BaudeRate >= BAUDE_RATE_MAX)
            {
                AllAlarmJournal = new MemoryEntity<AllAlarmJournalStruct>("Журнал аварий", this, 0x0700, limit);
                AllAlarmJournalVers303 = new MemoryEntity<AllAlarmJournalUStruct>("Журнал аварий", this, 0x0700, limit);
                AllOscJournal = new MemoryEntity<AllOscJournalStruct>("Журнал осциллографа (весь)", this, 0x800, limit);
                Full1SysJournal024 = new MemoryEntity<FullSystemJournalStruct1024>("Запись журнала системы 1024", this, 0x0600, limit);
                FullSysJournal64 = null;
            }
            else
            {
                Full1SysJournal024 = null;
                FullSysJournal64 = new MemoryEntity<FullSystemJournalStruct64>("Запись журнала системы 64", this, 0x0600, 64);
            }
            // These journal and page entities use a fixed 64 regardless of baud rate, and several
            // share base addresses 0x0600, 0x0700, 0x0800 and 0x0900.
            SaveSysJournalIndex = new MemoryEntity<OneWordStruct>("Обновление журнала системы", this, 0x0600, 64);
            SystemJournal = new MemoryEntity<SystemJournalStruct>("Журнал системы", this, 0x0600, 64);
            AlarmJournal = new MemoryEntity<AlarmJournalRecordStruct>("Запись журнала аварий", this, 0x0700, 68);
            AlarmJournalVers303 = new MemoryEntity<AlarmJournalRecordUStruct>("Запись журнала аварий", this, 0x0700, 68);
            SetPageJa = new MemoryEntity<OneWordStruct>("Страница ЖА", this, 0x0700, 64);
            RefreshOscJournal = new MemoryEntity<OneWordStruct>("Обновление журнала осциллографа", this, 0x0800, 64);
            OscJournal = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", this, 0x0800, 64);
            OscOptions = new MemoryEntity<OscSettingsStruct>("Параметры осциллографа", this, 0x05a0, 64);
            SetOscStartPage = new MemoryEntity<OneWordStruct>("Установка стартовой страницы осциллограммы", this, 0x900, 64);
            OscPage = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x900, limit);
            OscilloscopeSettings = new MemoryEntity<OscopeStruct>("Уставки осциллографа", this, 0x108c, 64);

            AllChannels = new MemoryEntity<OscopeAllChannelsStruct>("Все каналы осциллографа", this, 0x110a, limit);
            AllChannelsVers303 = new MemoryEntity<OscopeAllChannelsStruct>("Все каналы осциллографа", this, 0x195a, limit);
            GroupUstavki = new MemoryEntity<OneWordStruct>("Группа уставок", this, 0x400, 64);

            //LOGIC
            SourceProgramStruct = new MemoryEntity<SourceProgramStruct>("SaveProgram", this, 0x4300, limit);
            ProgramStartStruct = new MemoryEntity<StartStruct>("SaveProgramStart", this, 0xE00, 64);
            ProgramSignalsStruct = new MemoryEntity<LogicProgramSignals>("LoadProgramSignals_", this, 0x4100, limit);
            ProgramPageStruct = new MemoryEntity<OneWordStruct>("SaveProgrammPage", this, 0x4000, limit);

            StopSpl = new MemoryEntity<OneWordStruct>("Останов логической программы", this, 0xD08, 64);
            StartSpl = new MemoryEntity<OneWordStruct>("Старт логической программы", this, 0xD09, 64);
            StateSpl = new MemoryEntity<SomeStruct>("Состояние ошибок логики", this, 0xD17, 64);
            // A four-word buffer is handed to SetSlots for address 0x0D17 and then also assigned
            // as the entity's Values, so both refer to the same array.
            var slots = new ushort[4];
            StateSpl.Slots = HelperFunctions.SetSlots(slots, 0x0D17, 64);
            StateSpl.Values = slots;
        }

        public void InitDefaultList()
        {
            // Only the first call creates the dictionary; later calls leave an existing one, and
            // the static Strings signatures, unchanged.
            if (DictionarySignatures == null)
            {
                DictionarySignatures = new DictionarySignatures();
                DictionarySignatures.SignaturesForOsc = Strings.DefaultSignaturesForOsc;
                // Also resets the shared Strings.SignaturesForOsc to the defaults.
                Strings.SignaturesForOsc = Strings.DefaultSignaturesForOsc;
            }
        }

        public ushort GetStartAddrMeasTrans(int group)
        {
            // With no known version the base address is returned for every group; otherwise, if a
            // group were 100 words, group 2 would start at 0x106C + 200 = 0x1134, and the sum
            // wraps on the ushort cast if it exceeds 0xFFFF.
            if (String.IsNullOrEmpty(DeviceVersion)) return MEASURE_START_ADDRESS;
            else            return (ushort)(MEASURE_START_ADDRESS + _groupSetPointSize * group);
        }

        #region IDeviceView Members

        public sealed override MBServer.Modbus MB
        {
            get { return this.mb; }
            // A null value is ignored and the current connection kept.
            set
            {
                if (value == null) return;
                // The handler is removed from the old connection so exchanges on it no longer
                // reach this device and it is not attached twice.
                if (mb != null)
                {
                    this.mb.CompleteExchange -= CompleteExchange;
                }
                this.mb = value;
                this.mb.CompleteExchange += CompleteExchange;
            }
        }

        /// <summary>
        /// Forwards each completed query to the base class's mb_CompleteExchange.
        /// </summary>
        private void CompleteExchange(object sender, Query query)
        {
            mb_CompleteExchange(sender, query);
        }

        #endregion

        #region IFormView Members

        public Type[] Forms
        {
            get
            {
                // Each read of Forms refreshes the device info strings and recomputes
                // _groupSetPointSize.
                Strings.InitDeviceInfo(base.Info);
                // The block size is 1024 only when the baud rate equals 921600 exactly; any other
                // rate uses 64.
                _groupSetPointSize = new GroupSetpoint().GetStructInfo(MB.BaudeRate == 921600 ? 1024 : 64).FullSize;
                List<Type> tBr = new List<Type>(7)
                {
                    typeof (Mr902OscilloscopeForm),
                    typeof(Mr902EmulationForm),
                    typeof (ConfigurationForm),
                    typeof (Mr902MeasuringForm),
                    typeof (Mr902SystemJournalForm),
                    typeof(Mr902AlarmJournalForm),
                    typeof(BSBGLEF)
                };
                // The file sharing form is offered only in connection mode while the device is
                // connected, giving eight forms instead of seven.
                if (this.DeviceDlgInfo.IsConnectionMode && this.IsConnect)
                {
                    tBr.Add(typeof(FileSharingForm));
                }

                // Copies the list into an array in the same order.
                int g = 0;
                var types = new Type[tBr.Count];
                foreach (var type in tBr)
                {
                    types[g] = type;
                    g++;
                }
                return types;
            }
        }

        #endregion

        #region IDeviceVersion Members

        /// <summary>
        /// Version strings this device reports; a new list is built on each read.
        /// </summary>
        public List<string> Versions => new List<string> { "3.00", "3.03" };

        #endregion

        #region INodeView Members

        public Type ClassType
        {
            get { return typeof(Mr902New); }
        }
        public bool ForceShow
        {
            get { return false; }
        }
        public string NodeName
        {
            get { return "МР902 (в.3.xx)"; }
        }

        public INodeView[] ChildNodes
        {
            // Returns an empty array, so the node has no children in the tree.
            get { return new INodeView[] { }; }
        }
        public bool Deletable
        {
            get { return true; }
        }
        /// <summary>
        /// Excluded from XML serialization and hidden from property grids, since an Image is not
        /// meant to be stored or edited there.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public Image NodeImage
        {
            get { return Resources.mrBig; }
        }
        #endregion

    }
}
