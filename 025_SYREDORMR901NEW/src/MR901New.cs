/*
 * Describes one protection device to the application: it maps each readable or writable block of
 * the device's Modbus memory (configuration, journals, oscilloscope, emulation, logic program,
 * clock) to a MemoryEntity at a fixed address, and lists the forms and versions the UI offers for
 * it. InitMemoryEntity needs MB to be set first, because the block size and the choice between
 * whole-journal and record-wise journal entities depend on the baud rate. The MB setter routes
 * every finished exchange to the base handler. The Forms getter also computes the group setpoint
 * size, which GetStartAddrMeasTrans later uses to offset measuring addresses per group.
 */
using System;
using System.Drawing;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms;
using SYREDOR.Forms.Properties;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR901NEW.AlarmJournal;
using SYREDOR.MR901NEW.AlarmJournal.Structures;
using SYREDOR.MR901NEW.BSBGL;
using SYREDOR.MR901NEW.Configuration;
using SYREDOR.MR901NEW.Configuration.Structures;
using SYREDOR.MR901NEW.Configuration.Structures.Defenses;
using SYREDOR.MR901NEW.Configuration.Structures.Oscope;
using SYREDOR.MR901NEW.Emulation;
using SYREDOR.MR901NEW.Emulation.Structures;
using SYREDOR.MR901NEW.FileSharingService;
using SYREDOR.MR901NEW.Measuring;
using SYREDOR.MR901NEW.Osc;
using SYREDOR.MR901NEW.Osc.Structures;
using SYREDOR.MR901NEW.SystemJournal;
using SYREDOR.MR901NEW.SystemJournal.Structures;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.MR901NEW
{
    public class MR901New : Device, IDeviceView, INodeView, IDeviceVersion
    {
        #region Константы

        private const string ERROR_SAVE_CONFIG = "Ошибка сохранения конфигурации";
        private const string WRITE_OK = "Конфигурация записана в устройство";
        /// <summary>
        /// Baud-rate threshold in InitMemoryEntity: at or above it, the whole-journal entities are
        /// created instead of the 64-step system journal.
        /// </summary>
        public const int BAUDE_RATE_MAX = 921600;
        /// <summary>
        /// Base address of the measuring block for group 0; GetStartAddrMeasTrans adds a per-group
        /// offset to it.
        /// </summary>
        public const ushort MEASURE_START_ADDRESS = 0x106C;
        public const ushort GROUP_SETPOINT_SIZE = 0x053A;
        #endregion

        #region Переменные

        /// <summary>
        /// Set only by the Forms getter and zero until then, so GetStartAddrMeasTrans returns the
        /// base address for every group before Forms is read.
        /// </summary>
        private ushort _groupSetPointSize;

        #endregion


        #region [Ctor's]

        /// <summary>
        /// Leaves MB and all memory entities unset; InitMemoryEntity must not run before MB is
        /// assigned, since it reads MB.BaudeRate.
        /// </summary>
        public MR901New()
        {
            this.HaveVersion = true;
        }
        public MR901New(Modbus mb)
        {
            // Goes through the overriding MB setter, so the exchange handler is subscribed before
            // any entity is created.
            MB = mb;
            this.HaveVersion = true;
            this.InitMemoryEntity();
        }
        public void InitMemoryEntity()
        {
            // Large blocks get 1024 at 921600 baud or more and 64 otherwise, e.g. 115200 baud
            // gives 64; small single-word entities use fixed 0x40 instead.
            int difStep = this.MB.BaudeRate >= 921600 ? 1024 : 64;
            this.Configuration = new MemoryEntity<ConfigurationStruct>("Конфигурация",
                this, 0x1000, difStep);

            // Shares address 0x1000 with Configuration and differs only in struct layout, so the
            // caller picks one by device version.
            this.ConfigurationVers303 = new MemoryEntity<ConfigurationStructVers303>("Конфигурация",
                this, 0x1000, difStep);

            // Shares 0x900 with OscPage below; both address the same oscilloscope page area.
            this.SetOscStartPage = new MemoryEntity<OneWordStruct>("Установка стартовой страницы осциллограммы", this, 0x900, 0x40);

            this.OscOptions = new MemoryEntity<OscSettintsStruct>("Параметры осциллографа", this, 0x5A0, 0x40);

            //все каналы осциллографа
            this.AllChannels = new MemoryEntity<OscopeAllChannelsStruct>("Все каналы осциллографа",
                this, 0x110A, difStep);

            // все каналы осциллографа v3.03
            this.AllChannelsVer303 = new MemoryEntity<OscopeAllChannelsStruct>("Все каналы осциллографа",
                this, 0x196A, difStep);
            this.OscPage = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x900, difStep);

            this.RefreshOscJournal = new MemoryEntity<OneWordStruct>("Индекс журнала осциллографа", this, 0x800, 0x40);

            // Below the threshold, AllAlarmJournal, AllAlarmUJournal and AllOscJournal are not
            // assigned here, so callers must handle them being null; exactly one of the two full
            // system journal entities is non-null after this branch.
            if (MB.BaudeRate >= BAUDE_RATE_MAX)
            {
                this.AllAlarmJournal = new MemoryEntity<AllAlarmJournalStruct>("Журнал аварий", this, 0x700,
                    difStep);

                this.AllAlarmUJournal = new MemoryEntity<AllAlarmJournalUStruct>("Журнал аварий", this, 0x700,
                    difStep);

                this.AllOscJournal = new MemoryEntity<AllOscJournalStruct>("Журнал осциллографа (весь)", this, 0x800,
                    difStep);

                this.Full1SysJournal024 = new MemoryEntity<FullSystemJournalStruct1024>(
                    "Запись журнала системы 1024", this, 0x600, difStep);

                this.FullSysJournal64 = null;
            }
            else
            {
                this.Full1SysJournal024 = null;
                this.FullSysJournal64 = new MemoryEntity<FullSystemJournalStruct64>("Запись журнала системы 64",
                    this, 0x600, 0x40);
            }

            // Record-wise alarm journal entities are created at every baud rate, unlike the
            // whole-journal ones above.
            this.AlarmJournal = new MemoryEntity<AlarmJournalRecordStruct>("Запись журнала аварий", this, 0x700, 0x44);

            this.AlarmJournalU = new MemoryEntity<AlarmJournalRecordUStruct>("Запись журнала аварий", this, 0x700,
                0x44);



            // Uses the same base 0x700 as the alarm journal entities, and SaveSysJournalIndex
            // below shares 0x600 with the system journal ones.
            this.SetPageJa = new MemoryEntity<OneWordStruct>("Страница ЖА", this, 0x700, 0x40);
            this.SaveSysJournalIndex = new MemoryEntity<OneWordStruct>("Обновление журнала системы", this, 0x600, 0x40);
            this.SystemJournal = new MemoryEntity<SystemJournalStruct>("Запись журнала системы",
                this, 0x600, 0x40);

            this.OscJournal = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", this, 0x800, 0x40);

            this.GroupUstavki = new MemoryEntity<OneWordStruct>("Группа уставок", this, 0x400, 0x40);


            this.DateTime = new MemoryEntity<DateTimeStruct>("Время и дата в устройстве", this, 0x200, 0x40);

            // Both write entities target 0x5800 with the same struct, so real and zeroed analog
            // signals overwrite the same area; status and time are read back from 0x586E.
            this.WriteStructEmulation = new MemoryEntity<WriteStructEmul>("Запись аналоговых сигналов ", this, 0x5800, difStep);
            this.WriteStructEmulationNull = new MemoryEntity<WriteStructEmul>("Запись нулевых аналоговых сигналов ", this, 0x5800, difStep);
            this.ReadStructEmulation = new MemoryEntity<ReadStructEmul>("Чтение времени и статуса эмуляции", this, 0x586E, difStep);

            // Logic program areas: source at 0x4300, signals at 0x4100, page word at 0x4000, start
            // structure at 0xE00, and stop/start command words at 0xD08 and 0xD09.
            this.SourceProgramStruct = new MemoryEntity<SourceProgramStruct>("SaveProgram", this, 0x4300, difStep);
            this.ProgramStartStruct = new MemoryEntity<StartStruct>(
                "SaveProgramStart", this, 0xE00, 0x40);
            this.ProgramSignalsStruct = new MemoryEntity<LogicProgramSignals>("LoadProgramSignals_",
                this, 0x4100, difStep);
            this.ProgramPageStruct = new MemoryEntity<OneWordStruct>("SaveProgrammPage", this, 0x4000, difStep);
            this.StopSpl = new MemoryEntity<OneWordStruct>("Останов логической программы", this, 0xD08, 0x40);
            this.StartSpl = new MemoryEntity<OneWordStruct>("Старт логической программы", this, 0xD09, 0x40);
            this.StateSpl = new MemoryEntity<SomeStruct>("Состояние ошибок логики", this, 0xD17, 0x40);
            // StateSpl gets its slots and value buffer set by hand: a four-word array starting at
            // 0xD17, split with step 0x40 by SetSlots, replacing what the constructor prepared.
            ushort[] val = new ushort[4];
            StateSpl.Slots = HelperFunctions.SetSlots(val, 0xD17, 0x40);
            StateSpl.Values = val;
        }

        #endregion [Ctor's]


        #region [MemoryEntityes]

        public MemoryEntity<AllAlarmJournalStruct> AllAlarmJournal { get; private set; }

        public MemoryEntity<AllAlarmJournalUStruct> AllAlarmUJournal { get; private set; }

        public MemoryEntity<AlarmJournalRecordStruct> AlarmJournal { get; private set; }

        public MemoryEntity<AlarmJournalRecordUStruct> AlarmJournalU { get; private set; }

        public MemoryEntity<OneWordStruct> SetPageJa { get; private set; }

        //Останов логической программы
        public MemoryEntity<OneWordStruct> StopSpl { get; private set; }

        //Старт логической программы
        public MemoryEntity<OneWordStruct> StartSpl { get; private set; }

        //запись журнала системы номера записи
        public MemoryEntity<FullSystemJournalStruct1024> Full1SysJournal024 { get; private set; }

        //запись журнала системы номера записи
        public MemoryEntity<FullSystemJournalStruct64> FullSysJournal64 { get; private set; }

        //Запись журнала системы
        public MemoryEntity<SystemJournalStruct> SystemJournal { get; private set; }

        //обновление журнала системы
        public MemoryEntity<OneWordStruct> SaveSysJournalIndex { get; private set; }

        public MemoryEntity<WriteStructEmul> WriteStructEmulation { get; private set; }

        public MemoryEntity<WriteStructEmul> WriteStructEmulationNull { get; private set; }

        public MemoryEntity<ReadStructEmul> ReadStructEmulation { get; private set; }

        public MemoryEntity<DateTimeStruct> DateTime { get; private set; }

        public MemoryEntity<OscJournalStruct> OscJournal { get; private set; }

        public MemoryEntity<ConfigurationStruct> Configuration { get; private set; }

        public MemoryEntity<ConfigurationStructVers303> ConfigurationVers303 { get; private set; }

        public MemoryEntity<OneWordStruct> RefreshOscJournal { get; private set; }

        public MemoryEntity<OscPage> OscPage { get; private set; }

        public MemoryEntity<AllOscJournalStruct> AllOscJournal { get; private set; }

        public MemoryEntity<OneWordStruct> SetOscStartPage { get; private set; }

        public MemoryEntity<OscSettintsStruct> OscOptions { get; private set; }

        //все каналы осциллографа
        public MemoryEntity<OscopeAllChannelsStruct> AllChannels { get; private set; }

        //все каналы осциллографа v3.03
        public MemoryEntity<OscopeAllChannelsStruct> AllChannelsVer303 { get; private set; }

        public MemoryEntity<OneWordStruct> GroupUstavki { get; private set; }

        public MemoryEntity<OneWordStruct> ProgramPageStruct { get; private set; }
        public MemoryEntity<Devices.Structures.FreeLogicStructures.ProgramPageStruct> ProgramPage { get; }

        public MemoryEntity<StartStruct> ProgramStartStruct { get; private set; }
        public MemoryEntity<LogicProgramSignals> ProgramSignalsStruct { get; private set; }

        public MemoryEntity<SourceProgramStruct> SourceProgramStruct { get; private set; }

        // Состояние ошибок логики
        public MemoryEntity<SomeStruct> StateSpl { get; private set; }
        #endregion [MemoryEntityes]


        #region Сигналы

        public DictionarySignatures DictionarySignatures { get; private set; }

        /// <summary>
        /// Idempotent: only the first call creates the dictionary. It also resets the shared
        /// Strings.SignaturesForOsc to the defaults, which affects all other readers of that static
        /// value.
        /// </summary>
        public void InitDefaultList()
        {
            if (DictionarySignatures == null)
            {
                DictionarySignatures = new DictionarySignatures
                {
                    SignaturesForOsc = Strings.DefaultSignaturesForOsc
                };
                Strings.SignaturesForOsc = Strings.DefaultSignaturesForOsc;
            }
        }

        #endregion


        public override void LoadVersion(object deviceObj)
        {
            // The info slot must be set to 0x500–0x520 before the base call, which then reads the
            // version from that range.
            _infoSlot = new slot(0x500, 0x520); 
            base.LoadVersion(deviceObj);
        }


        #region [IDeviceView.Members]

        /// <summary>
        /// Null assignments are ignored, so MB cannot be cleared. The old instance is unsubscribed
        /// before the swap, so at most one handler stays attached, even when the same instance is
        /// assigned again.
        /// </summary>
        public sealed override MBServer.Modbus MB
        {
            get { return this.mb; }
            set
            {
                if (null == value)
                {
                    return;
                }

                if (null != this.mb)
                {
                    this.mb.CompleteExchange -= this.CompleteExchange;
                }
                this.mb = value;
                this.mb.CompleteExchange += this.CompleteExchange;
            }
        }

        /// <summary>
        /// Forwards every completed Modbus query to the base class handler mb_CompleteExchange.
        /// </summary>
        private void CompleteExchange(object sender, Query query)
        {
            this.mb_CompleteExchange(sender, query);
        }

        /// <summary>
        /// Has side effects on each read: it pushes device info into Strings and recomputes
        /// _groupSetPointSize. Here the 1024 block size applies only at exactly 921600 baud, an
        /// equality test, while InitMemoryEntity uses 921600 or more.
        /// </summary>
        public Type[] Forms
        {
            get
            {
                Strings.InitDeviceInfo(base.Info);
                _groupSetPointSize = new GroupSetpoint().GetStructInfo(this.MB.BaudeRate == 921600 ? 1024 : 64).FullSize;
                
                
                
                var formsList = new System.Collections.Generic.List<Type>(7)
                    { typeof(ConfigurationForm), typeof(Mr901OscilloscopeForm), typeof(EmulationForm), typeof(BSBGLEF), typeof(SystemJournalForm), typeof(AlarmJournalForm), typeof(MeasuringForm)  };

                // The file exchange form is offered only in connection mode with a live
                // connection, giving eight forms instead of seven.
                if (this.DeviceDlgInfo.IsConnectionMode && IsConnect)
                {
                    formsList.Add(typeof(FileSharingForm));
                }

                // Copies the list into an array in insertion order, so the seven fixed forms come
                // first.
                int i = 0;
                var res = new Type[formsList.Count];
                foreach (var form in formsList)
                {
                    res[i++] = form;
                }
                
                return res;
            }
        }

        /// <summary>
        /// A new list is built on each access, so callers may change it without affecting later
        /// reads.
        /// </summary>
        public System.Collections.Generic.List<string> Versions => new System.Collections.Generic.List<string>(2) { "3.00", "3.03" };

        /// <summary>
        /// With no device version, every group maps to the base address. Otherwise the offset is
        /// size × group; e.g. with a size of 100 and group 2, 0x106C + 200 gives 0x1134. The ushort
        /// cast wraps on overflow.
        /// </summary>
        public ushort GetStartAddrMeasTrans(int group)
        {
            return string.IsNullOrEmpty(this.DeviceVersion)
                ? MEASURE_START_ADDRESS
                : (ushort)(MEASURE_START_ADDRESS + this._groupSetPointSize * group);
        }

        
        
        public Type ClassType => typeof(MR901New);

        public bool ForceShow => false;

        public Image NodeImage => Resources.mrBig;

        public string NodeName => "МР901 (в.3.xx)";

        /// <summary>
        /// Returns a new empty array, so the node never shows children in the tree.
        /// </summary>
        public INodeView[] ChildNodes => new INodeView[0];

        public bool Deletable => true;
        #endregion [IDeviceView.Members]
    }
}
