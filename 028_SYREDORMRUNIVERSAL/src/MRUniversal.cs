/*
 * Binds one relay device's Modbus address ranges to typed memory entities and routes completed
 * Modbus exchanges to notifications and state flags. It also builds the list of form types the
 * device offers. The MB property must be set before InitMemoryEntity runs, because the baud rate
 * picks 64- or 1024-byte blocks, and that choice decides which of each pair of journal entities
 * exists. The Forms getter computes the group setpoint size that GetStartAddrMeasTrans later adds
 * per group, so Forms should be read first. The shared slots _slot and _blockConfigSlot are filled
 * by loads started here and read back in CompleteExchange, which matches queries by names that
 * carry DeviceNumber.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DisplayInfoDictionary;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MRUNIVERSAL.AlarmJournal.Structures;
using SYREDOR.MRUNIVERSAL.BSBGL;
using SYREDOR.MRUNIVERSAL.Configuration.Structures;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.Oscope;
using SYREDOR.MRUNIVERSAL.Configuration.Structures.RelayInd;
using SYREDOR.MRUNIVERSAL.Diagnostics;
using SYREDOR.MRUNIVERSAL.Emulation.Structures;
using SYREDOR.MRUNIVERSAL.FaceSideDevice;
using SYREDOR.MRUNIVERSAL.FaceSideDeviceNew;
using SYREDOR.MRUNIVERSAL.FileSharingService;
using SYREDOR.MRUNIVERSAL.GraphSchemeEditor;
using SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures;
using SYREDOR.MRUNIVERSAL.Measuring.Structures;
using SYREDOR.MRUNIVERSAL.Osc.Structures;
using SYREDOR.MRUNIVERSAL.SystemJournal.Structures;
using SYREDOR.NShape.WinFormsUI;


namespace SYREDOR.MRUNIVERSAL
{
    using Unicon.Common.Connection;
    using Unicon.Common.Connection.Queries;
    using SYREDOR.Forms;

    public class MRUniversal : Device, IDeviceView, INodeView, IDeviceVersion
    {
        #region [Constants]
        
        /// <summary>
        /// Baud-rate threshold for block size: at or above 921600, InitMemoryEntity and the Forms
        /// getter use 1024-byte blocks, and below it they use 64.
        /// </summary>
        public const int BAUDE_RATE_MAX = 921600;

        /// <summary>
        /// Base address of the measuring transformer parameters; for older firmware,
        /// GetStartAddrMeasTrans adds a per-group offset to it.
        /// </summary>
        private const ushort START_ADDR_MEAS_TRANS = 0x1318;
        /// <summary>
        /// Fixed measuring transformer address used, with no group offset, once the firmware
        /// version test in GetStartAddrMeasTrans passes.
        /// </summary>
        private const ushort START_ADDR_MEAS_TRANS_VERS_121_OR_316 = 0x131C;
        #endregion
        
        /// <summary>
        /// Size of one setpoint group, assigned only in the Forms getter; until then it is zero, so
        /// for older firmware GetStartAddrMeasTrans returns 0x1318 for every group.
        /// </summary>
        private ushort _groupSetPointSize;

        /// <summary>
        /// Created once by InitDefaultList and not replaced afterwards from this class.
        /// </summary>
        public  DictionarySignatures DictionarySignatures { get; private set; }
        /// <summary>
        /// Set by GetState from the first bit returned for the block-configuration slot.
        /// </summary>
        public bool IsNotCanWriteConfig { get; set; }
        /// <summary>
        /// Set by GetState from the last bit returned for the block-configuration slot.
        /// </summary>
        public bool IsNotCanChangeGroup { get; set; }
        public event Action SetBitWriteSchemeOk;

        /// <summary>
        /// Returns the measuring transformer start address for a setpoint group. For example, with
        /// a device other than MR771 at version 3.15, a group size of 0x200 and group 2, the result
        /// is 0x1318 + 0x400 = 0x1718. At version 3.16 or later it is 0x131C for any group.
        /// </summary>
        public ushort GetStartAddrMeasTrans(int group)
        {
            // && binds tighter than ||, and ?: binds loosest, so the condition reads (MR771 and
            // version ≥ 1.21) or (not MR771 and version ≥ 3.16).
            var res = Strings.DeviceName == "MR771" && Strings.DeviceVersion >= 1.21 ||
                      Strings.DeviceName != "MR771" && Strings.DeviceVersion >= 3.16 ? 
                START_ADDR_MEAS_TRANS_VERS_121_OR_316 : 
                START_ADDR_MEAS_TRANS + _groupSetPointSize * group;
            // The int result is narrowed to ushort, so a sum above 0xFFFF wraps modulo 65536.
            return (ushort)res;
        }

        /// <summary>
        /// Конструктор
        /// </summary>
        public MRUniversal()
        {
            // This constructor leaves MB null and creates no memory entities; InitMemoryEntity
            // must be called after MB is assigned, since it reads MB.BaudeRate.
            HaveVersion = true;
        }

        /// <summary>
        /// Slot read by LoadDisplayInfo; CompleteExchange passes its Value to FaceSizeDictionary.
        /// </summary>
        private slot _slot = new slot(0x100, 0x165);
        /// <summary>
        /// Slot read by LoadBlockConfigAndGroup; its Value is decoded by GetState and exposed
        /// through BlockConfigSlot.
        /// </summary>
        private slot _blockConfigSlot = new slot(0xD23, 0xD24);
        private slot _graphicSlot = new slot(0xFC11, 0xFC12);
            

        /// <summary>
        /// Конструктор
        /// </summary>
        public MRUniversal(Modbus mb)
        {
            // Assigning through the MB property subscribes CompleteExchange before any entity
            // exists, and it gives InitMemoryEntity the baud rate it needs.
            this.MB = mb;
            this.HaveVersion = true;
            this.InitMemoryEntity();
        }

        /// <summary>
        /// Creates every memory entity with a display name, this device as owner, a start address
        /// and the chosen block size. For each journal pair, only the 64- or 1024-byte variant is
        /// assigned, and its partner stays null, or keeps an earlier instance if this method runs
        /// again. Callers must therefore check which one is set.
        /// </summary>
        public void InitMemoryEntity()
        {
            // For example, 921600 baud gives 1024 and 115200 gives 64; only these two sizes occur.
            int bytesInStruct = this.MB.BaudeRate >= BAUDE_RATE_MAX ? 1024 : 64;
            // Only one of AllSystemJournal1024 and AllSystemJournal64 is assigned, depending on
            // the block size.
            if (bytesInStruct == 1024)
            {
                this.AllSystemJournal1024 = new MemoryEntity<AllSystemJournalStruct1024>("Журнал системы", this, 0x600, bytesInStruct);
            }
            else
            {
                this.AllSystemJournal64 = new MemoryEntity<AllSystemJournalStruct64>("Журнал системы", this, 0x600, bytesInStruct);
            }
            // The journal index entity reads the same 0x600 region as the system journal itself.
            this.IndexJS = new MemoryEntity<OneWordStruct>("Индекс ЖС", this, 0x600, bytesInStruct);
            // All ten configuration layouts are separate entities over the same 0x1000 region;
            // they differ only in the structure type used to interpret it.
            this.Configuration = new MemoryEntity<ConfigurationStruct>("Конфигурация", this, 0x1000, bytesInStruct);
            this.Configuration771 = new MemoryEntity<ConfigurationStruct771>("Конфигурация", this, 0x1000, bytesInStruct);
            this.ConfigurationOBR = new MemoryEntity<ConfigurationStructOBR>("Конфигурация", this, 0x1000, bytesInStruct);
            this.ConfigurationOBRd114 = new MemoryEntity<ConfigurationStructOBRd114>("Конфигурация", this, 0x1000, bytesInStruct);
            ConfigurationVers315 = new MemoryEntity<ConfigurationStructVers315>("Конфигурация", this, 0x1000, bytesInStruct);
            Configuration771Vers120 = new MemoryEntity<ConfigurationStruct771Vers120>("Конфигурация", this, 0x1000, bytesInStruct);
            ConfigurationOBRVers315 = new MemoryEntity<ConfigurationStructOBRVers315>("Конфигурация", this, 0x1000, bytesInStruct);
            ConfigurationOBRVers315d114 = new MemoryEntity<ConfigurationStructOBRVers315d114>("Конфигурация", this, 0x1000, bytesInStruct);
            ConfigurationVers316 = new MemoryEntity<ConfigurationStructVers316>("Конфигурация", this, 0x1000, bytesInStruct);
            Configuration771Vers121 = new MemoryEntity<ConfigurationStruct771Vers121>("Конфигурация", this, 0x1000, bytesInStruct);
            this.Rele = new MemoryEntity<ReleOutputStruct>("Реле", this, 0x2540, bytesInStruct);
            // Created at the fixed base 0x1318; the group offset from GetStartAddrMeasTrans is not
            // applied here.
            this.MeasureTrans = new MemoryEntity<MeasureTransStruct>("Параметры измерений", this, 0x1318, bytesInStruct);
            this.GroupUstavki = new MemoryEntity<OneWordStruct>("Группа уставок", this, 0x400, bytesInStruct);
            this.Imin = new MemoryEntity<OneWordStruct>("Минимально отображаемый ток", this, 0xFC05, bytesInStruct);
            this.DateTime = new MemoryEntity<SYREDOR.Devices.Structures.DateTimeStruct>("Время и дата в устройстве", this, 0x200, bytesInStruct);

            this.AnalogDataBase =
                new MemoryEntity<AnalogDataBaseStruct>("Аналоговая база данных", this, 0xE00, bytesInStruct);
            this.DiscretDataBase =
                new MemoryEntity<DiscretDataBaseStruct>("Дискретная база данных", this, 0xD00, bytesInStruct);
            // Only one of AllOscJournal and OscJournal is assigned, depending on the block size.
            if (bytesInStruct == 1024)
            {
                this.AllOscJournal = new MemoryEntity<AllOscJournalStruct>("Журнал осциллографа (весь)", this, 0x800, bytesInStruct);
            }
            else
            {
                this.OscJournal = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", this, 0x800, bytesInStruct);
            }
            this.SetOscStartPage = new MemoryEntity<OneWordStruct>("Установка стартовой страницы осциллограммы", this, 0x900, bytesInStruct);
            this.OscOptions = new MemoryEntity<OscOptionsStruct>("Параметры осциллографа", this, 0x5A0, bytesInStruct);
            this.AllChannels = new MemoryEntity<OscopeAllChannelsStruct>("Все каналы осциллографа", this, 0x24D4, bytesInStruct);
            // Differs from AllChannels only in its start address, 0x24EC instead of 0x24D4.
            this.AllChannelsVers316 = new MemoryEntity<OscopeAllChannelsStruct>("Все каналы осциллографа", this, 0x24EC, bytesInStruct);
            this.OscPage = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x900, bytesInStruct);
            // Shares 0x800 with the oscillograph journal, just as SetOscStartPage and OscPage both
            // use 0x900.
            this.RefreshOscJournal = new MemoryEntity<OneWordStruct>("Индекс журнала осциллографа", this, 0x800, bytesInStruct);

            // Only one of AllAlarmJournal and AlarmJournal is assigned, depending on the block
            // size.
            if (bytesInStruct == 1024)
            {
                this.AllAlarmJournal = new MemoryEntity<AllAlarmJournalStruct>("Журнал аварий", this, 0x700, bytesInStruct);
            }
            else
            {
                this.AlarmJournal = new MemoryEntity<AlarmJournalStruct>("Запись журнала аварий", this, 0x700, bytesInStruct);
            }

            // The page selector shares the 0x700 address with the alarm journal entries.
            this.SetPageAlarmJournal = new MemoryEntity<OneWordStruct>("Страница ЖА", this, 0x700, bytesInStruct);
            this.AlarmJournalSize = new MemoryEntity<OneWordStruct>("Размер одной записи ЖА", this, 0x5AE, bytesInStruct);
            // Created here and recreated in CompleteExchange if it is null when display info
            // arrives.
            this.FaceSizeDictionary = new DisplayInfoDictionary(Info.IsAz);

            this.WriteStructEmulation = new MemoryEntity<WriteStructEmul>("Запись аналоговых сигналов ", this, 0x5800, bytesInStruct);
            // Same type and address as WriteStructEmulation, but a separate instance, so the
            // zero-signal write keeps its own values.
            this.WriteStructEmulationNull = new MemoryEntity<WriteStructEmul>("Запись нулевых аналоговых сигналов ", this, 0x5800, bytesInStruct);
            this.ReadStructEmulation = new MemoryEntity<ReadStructEmul>("Чтение времени и статуса эмуляции", this, 0x585A, bytesInStruct);
            this.SourceProgramStruct = new MemoryEntity<SYREDOR.Devices.Structures.FreeLogicStructures.SourceProgramStruct>("SaveProgram", this, 0x4300, bytesInStruct);
            this.ProgramStartStruct = new MemoryEntity<SYREDOR.Devices.Structures.FreeLogicStructures.StartStruct>("SaveProgramStart", this, 0xE00, bytesInStruct);
            this.ProgramSignalsStruct = new MemoryEntity<SYREDOR.Devices.Structures.FreeLogicStructures.LogicProgramSignals>("LoadProgramSignals_", this, 0x4100, bytesInStruct);
            this.ProgramPageStruct = new MemoryEntity<OneWordStruct>("SaveProgrammPage", this, 0x4000, bytesInStruct);
            this.StopSpl = new MemoryEntity<OneWordStruct>("Останов логической программы", this, 0xD0C, bytesInStruct);
            this.StartSpl = new MemoryEntity<OneWordStruct>("Старт логической программы", this, 0xD0D, bytesInStruct);
            this.StateSpl = new MemoryEntity<SYREDOR.Devices.Structures.SomeStruct>("Состояние ошибок логики", this, 0xD17, bytesInStruct);
            // StateSpl gets custom slots built by HelperFunctions.SetSlots from 0xD17 over a
            // four-word buffer, and Values is set to that same array.
            ushort[] values = new ushort[4];
            this.StateSpl.Slots = HelperFunctions.SetSlots(values, 0xD17, 0x40);
            this.StateSpl.Values = values;
            // A second set of entities with the same names, addresses and block size, kept as
            // separate instances from the main set; the same one-of-two rule applies to its
            // journals.
            if (bytesInStruct == 1024)
            {
                this.AllSystemJournal1024Diagnostics = new MemoryEntity<AllSystemJournalStruct1024>("Журнал системы", this, 0x600, bytesInStruct);
            }
            else
            {
                this.AllSystemJournal64Diagnostics = new MemoryEntity<AllSystemJournalStruct64>("Журнал системы", this, 0x600, bytesInStruct);
            }
            this.IndexJSDiagnostics = new MemoryEntity<OneWordStruct>("Индекс ЖС", this, 0x600, bytesInStruct);
            this.ConfigurationDiagnostics = new MemoryEntity<ConfigurationStruct>("Конфигурация", this, 0x1000, bytesInStruct);
            this.Configuration771Diagnostics = new MemoryEntity<ConfigurationStruct771>("Конфигурация", this, 0x1000, bytesInStruct);
            this.ConfigurationOBRDiagnostics = new MemoryEntity<ConfigurationStructOBR>("Конфигурация", this, 0x1000, bytesInStruct);
            this.ConfigurationOBRd114Diagnostics = new MemoryEntity<ConfigurationStructOBRd114>("Конфигурация", this, 0x1000, bytesInStruct);
            ConfigurationVers315Diagnostics = new MemoryEntity<ConfigurationStructVers315>("Конфигурация", this, 0x1000, bytesInStruct);
            Configuration771Vers120Diagnostics = new MemoryEntity<ConfigurationStruct771Vers120>("Конфигурация", this, 0x1000, bytesInStruct);
            ConfigurationOBRVers315Diagnostics = new MemoryEntity<ConfigurationStructOBRVers315>("Конфигурация", this, 0x1000, bytesInStruct);
            ConfigurationOBRVers315d114Diagnostics = new MemoryEntity<ConfigurationStructOBRVers315d114>("Конфигурация", this, 0x1000, bytesInStruct);
            ConfigurationVers316Diagnostics = new MemoryEntity<ConfigurationStructVers316>("Конфигурация", this, 0x1000, bytesInStruct);
            Configuration771Vers121Diagnostics = new MemoryEntity<ConfigurationStruct771Vers121>("Конфигурация", this, 0x1000, bytesInStruct);

            if (bytesInStruct == 1024)
            {
                this.AllOscJournalDiagnostics = new MemoryEntity<AllOscJournalStruct>("Журнал осциллографа (весь)", this, 0x800, bytesInStruct);
            }
            else
            {
                this.OscJournalDiagnostics = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", this, 0x800, bytesInStruct);
            }
            this.SetOscStartPageDiagnostics = new MemoryEntity<OneWordStruct>("Установка стартовой страницы осциллограммы", this, 0x900, bytesInStruct);
            this.OscOptionsDiagnostics = new MemoryEntity<OscOptionsStruct>("Параметры осциллографа", this, 0x5A0, bytesInStruct);
            this.AllChannelsDiagnostics = new MemoryEntity<OscopeAllChannelsStruct>("Все каналы осциллографа", this, 0x24D4, bytesInStruct);
            this.AllChannelsDiagnosticsVers316 = new MemoryEntity<OscopeAllChannelsStruct>("Все каналы осциллографа", this, 0x24EC, bytesInStruct);
            this.OscPageDiagnostics = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x900, bytesInStruct);
            this.RefreshOscJournalDiagnostics = new MemoryEntity<OneWordStruct>("Индекс журнала осциллографа", this, 0x800, bytesInStruct);

            if (bytesInStruct == 1024)
            {
                this.AllAlarmJournalDiagnostics = new MemoryEntity<AllAlarmJournalStruct>("Журнал аварий", this, 0x700, bytesInStruct);
            }
            else
            {
                this.AlarmJournalDiagnostics = new MemoryEntity<AlarmJournalStruct>("Запись журнала аварий", this, 0x700, bytesInStruct);
            }
            this.SetPageAlarmJournalDiagnostics = new MemoryEntity<OneWordStruct>("Страница ЖА", this, 0x700, bytesInStruct);

            // UserCommandsGE is not assigned in this method and stays null after it.
            this.ButtonsGE = new MemoryEntity<ButtonsGEStruct>("Конфигурация кнопок (редактор)", this, 0x29AE, bytesInStruct);
            this.ElementsGE = new MemoryEntity<ElementsGE>("Конфигурация элементов графики (редактор)", this, 0x2A26, bytesInStruct);
        }
        
        #region MemoryEntity

        #region Configuration

        /// <summary>
        /// Alternative interpretations of the configuration region at 0x1000, all created in
        /// InitMemoryEntity.
        /// </summary>
        public MemoryEntity<ConfigurationStruct> Configuration { get; private set; }

        public MemoryEntity<ConfigurationStruct771> Configuration771 { get; private set; }

        public MemoryEntity<ConfigurationStructOBR> ConfigurationOBR { get; private set; }

        public MemoryEntity<ConfigurationStructOBRd114> ConfigurationOBRd114 { get; private set; }

        public MemoryEntity<ConfigurationStructVers315> ConfigurationVers315 { get; private set; }

        public MemoryEntity<ConfigurationStruct771Vers120> Configuration771Vers120 { get; private set; }

        public MemoryEntity<ConfigurationStructOBRVers315> ConfigurationOBRVers315 { get; private set; }

        public MemoryEntity<ConfigurationStructOBRVers315d114> ConfigurationOBRVers315d114 { get; private set; }

        public MemoryEntity<ConfigurationStructVers316> ConfigurationVers316 { get; private set; }

        public MemoryEntity<ConfigurationStruct771Vers121> Configuration771Vers121 { get; private set; }

        /// <summary>
        /// Relay output entity at 0x2540.
        /// </summary>
        public MemoryEntity<ReleOutputStruct> Rele { get; private set; }

        #endregion

        #region Логич программа

        /// <summary>
        /// Stop and start entities for the logic program sit at 0xD0C and 0xD0D.
        /// </summary>
        public MemoryEntity<OneWordStruct> StopSpl { get; private set; }

        public MemoryEntity<OneWordStruct> StartSpl { get; private set; }

        public MemoryEntity<OneWordStruct> ProgramPageStruct { get; private set; }

        public MemoryEntity<SYREDOR.Devices.Structures.FreeLogicStructures.StartStruct> ProgramStartStruct { get; private set; }

        public MemoryEntity<SYREDOR.Devices.Structures.FreeLogicStructures.LogicProgramSignals> ProgramSignalsStruct { get; private set; }

        public MemoryEntity<SYREDOR.Devices.Structures.FreeLogicStructures.SourceProgramStruct> SourceProgramStruct { get; private set; }

        /// <summary>
        /// Logic error state, read through the four-word slots set up in InitMemoryEntity.
        /// </summary>
        public MemoryEntity<SYREDOR.Devices.Structures.SomeStruct> StateSpl { get; private set; }
        #endregion

        #region Эмуляция

        public MemoryEntity<WriteStructEmul> WriteStructEmulation { get; private set; }
        public MemoryEntity<WriteStructEmul> WriteStructEmulationNull { get; private set; }
        public MemoryEntity<ReadStructEmul> ReadStructEmulation { get; private set; }

        #endregion

        #region Осциллограф

        /// <summary>
        /// After InitMemoryEntity, OscJournal is set only at 64-byte blocks and AllOscJournal only
        /// at 1024-byte blocks.
        /// </summary>
        public MemoryEntity<OscJournalStruct> OscJournal { get; private set; }

        public MemoryEntity<OneWordStruct> RefreshOscJournal { get; private set; }

        public MemoryEntity<SYREDOR.Devices.Structures.OscPage> OscPage { get; private set; }

        public MemoryEntity<AllOscJournalStruct> AllOscJournal { get; private set; }

        public MemoryEntity<OneWordStruct> SetOscStartPage { get; private set; }

        public MemoryEntity<OscOptionsStruct> OscOptions { get; private set; }

        public MemoryEntity<OscopeAllChannelsStruct> AllChannels { get; private set; }

        public MemoryEntity<OscopeAllChannelsStruct> AllChannelsVers316 { get; private set; }

        #endregion

        #region Журналы

        #region Системный журнал
        /// <summary>
        /// After InitMemoryEntity, only one of AllSystemJournal1024 and AllSystemJournal64 is
        /// non-null, chosen by baud rate.
        /// </summary>
        public MemoryEntity<AllSystemJournalStruct1024> AllSystemJournal1024 { get; private set; }

        public MemoryEntity<AllSystemJournalStruct64> AllSystemJournal64 { get; private set; }

        public MemoryEntity<OneWordStruct> IndexJS { get; private set; }

        #endregion

        #region Журнал аварий

        public MemoryEntity<OneWordStruct> AlarmJournalSize { get; private set; }
        /// <summary>
        /// After InitMemoryEntity, AlarmJournal is set only at 64-byte blocks and AllAlarmJournal
        /// only at 1024-byte blocks.
        /// </summary>
        public MemoryEntity<AlarmJournalStruct> AlarmJournal { get; private set; }

        public MemoryEntity<AllAlarmJournalStruct> AllAlarmJournal { get; private set; }

        public MemoryEntity<OneWordStruct> SetPageAlarmJournal { get; private set; }

        #endregion
        #endregion

        #region Memory Entity for Diagnostics

        /// <summary>
        /// Mirrors the main entities with separate instances; the same null rules for the journal
        /// pairs apply.
        /// </summary>
        public MemoryEntity<AllSystemJournalStruct1024> AllSystemJournal1024Diagnostics { get; private set; }

        public MemoryEntity<AllSystemJournalStruct64> AllSystemJournal64Diagnostics { get; private set; }

        public MemoryEntity<OneWordStruct> IndexJSDiagnostics { get; private set; }

        public MemoryEntity<AlarmJournalStruct> AlarmJournalDiagnostics { get; private set; }

        public MemoryEntity<AllAlarmJournalStruct> AllAlarmJournalDiagnostics { get; private set; }

        public MemoryEntity<OneWordStruct> SetPageAlarmJournalDiagnostics { get; private set; }

        public MemoryEntity<ConfigurationStruct> ConfigurationDiagnostics { get; private set; }

        public MemoryEntity<ConfigurationStruct771> Configuration771Diagnostics { get; private set; }

        public MemoryEntity<ConfigurationStructOBR> ConfigurationOBRDiagnostics { get; private set; }

        public MemoryEntity<ConfigurationStructOBRd114> ConfigurationOBRd114Diagnostics { get; private set; }

        public MemoryEntity<ConfigurationStructVers315> ConfigurationVers315Diagnostics { get; private set; }

        public MemoryEntity<ConfigurationStruct771Vers120> Configuration771Vers120Diagnostics { get; private set; }

        public MemoryEntity<ConfigurationStructOBRVers315> ConfigurationOBRVers315Diagnostics { get; private set; }

        public MemoryEntity<ConfigurationStructOBRVers315d114> ConfigurationOBRVers315d114Diagnostics { get; private set; }

        public MemoryEntity<ConfigurationStructVers316> ConfigurationVers316Diagnostics { get; private set; }

        public MemoryEntity<ConfigurationStruct771Vers121> Configuration771Vers121Diagnostics { get; private set; }

        public MemoryEntity<OscJournalStruct> OscJournalDiagnostics { get; private set; }

        public MemoryEntity<OneWordStruct> RefreshOscJournalDiagnostics { get; private set; }

        public MemoryEntity<OscPage> OscPageDiagnostics { get; private set; }

        public MemoryEntity<AllOscJournalStruct> AllOscJournalDiagnostics { get; private set; }

        public MemoryEntity<OneWordStruct> SetOscStartPageDiagnostics { get; private set; }

        public MemoryEntity<OscOptionsStruct> OscOptionsDiagnostics { get; private set; }

        public MemoryEntity<OscopeAllChannelsStruct> AllChannelsDiagnostics { get; private set; }

        public MemoryEntity<OscopeAllChannelsStruct> AllChannelsDiagnosticsVers316 { get; private set; }
        #endregion Memory Entity for Diagnostics

        #region [GraphicEditor]

        /// <summary>
        /// Never assigned in this class, so it is null unless set elsewhere through its private
        /// setter.
        /// </summary>
        public MemoryEntity<UserCommandsGE> UserCommandsGE { get; private set; }

        public MemoryEntity<ButtonsGEStruct> ButtonsGE { get; private set; }

        public MemoryEntity<ElementsGE> ElementsGE { get; private set; }

        #endregion

        /// <summary>
        /// Refilled from _slot each time a LoadDisplayInfo query for this device completes.
        /// </summary>
        public DisplayInfoDictionary FaceSizeDictionary { get; private set; }

        public slot BlockConfigSlot => this._blockConfigSlot;

        /// <summary>
        /// Время и дата
        /// </summary>
        public MemoryEntity<SYREDOR.Devices.Structures.DateTimeStruct> DateTime { get; private set; }
        /// <summary>
        /// Setpoint group entity, a single word at 0x400.
        /// </summary>
        public MemoryEntity<OneWordStruct> GroupUstavki { get; private set; }

        public MemoryEntity<OneWordStruct> Imin { get; private set; }

        #region Измерения
        public MemoryEntity<DiscretDataBaseStruct> DiscretDataBase { get; private set; }

        public MemoryEntity<AnalogDataBaseStruct> AnalogDataBase { get; private set; }


        /// <summary>
        /// Измерительный трансформатор
        /// </summary>
        public MemoryEntity<MeasureTransStruct> MeasureTrans { get; private set; }

        #endregion
        #endregion

        #region [INodeView Members]
        /// <summary>
        /// Setting null is ignored and the current connection is kept. Otherwise the handler is
        /// removed from the old connection before it is added to the new one, so reassigning, even
        /// the same instance, leaves exactly one subscription. The memory entities are not rebuilt,
        /// so their block size stays whatever InitMemoryEntity chose.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public sealed override Modbus MB
        {
            get
            {
                return mb;
            }
            set
            {
                if (value == null)
                    return;
                if (mb != null)
                {
                    mb.CompleteExchange -= this.CompleteExchange;
                }
                mb = value;
                mb.CompleteExchange += this.CompleteExchange;
            } 
        }

        /// <summary>
        /// Checks the completed query's name against each known name in independent ifs, then
        /// always passes the query on to mb_CompleteExchange, including queries handled here. The
        /// two load names include DeviceNumber, so only queries for this device's number match.
        /// </summary>
        private void CompleteExchange(object sender, Query query)
        {
            if (query.name == "Бит подтверждения записи конфигурации")
            {
                    MessageBox.Show("Запись реле успешно завершена.", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            if(query.name == "Бит подтверждения записи графического файла")
            {
                MessageBox.Show("Запись файла в устройство успешно завершена.", "Уведомление", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            if (query.name == $"LoadDisplayInfo{this.DeviceNumber}")
            {
                // Raise receives _slot by ref, and the code then reads _slot.Value as the display
                // data.
                this.Raise(query, null, null, ref _slot);
                // Guards against a null dictionary, for instance when this event arrives on an
                // instance built without InitMemoryEntity.
                if (FaceSizeDictionary == null)
                {
                    FaceSizeDictionary = new DisplayInfoDictionary(Info.IsAz);
                }
                this.FaceSizeDictionary.GetDisplayInfo(_slot.Value);
            }

            if (query.name == $"BlockConfigAndGroup{DeviceNumber}")
            {
                // Same pattern for the block-configuration slot; GetState then updates the two
                // lock flags.
                this.Raise(query, null, null, ref _blockConfigSlot);
                GetState(_blockConfigSlot.Value);

            }
            // Runs for every query, so base-class handling is not skipped for the names handled
            // above.
            mb_CompleteExchange(sender, query);
        }

        /// <summary>
        /// Decodes the two lock flags from the slot words: the first bit from Common.GetBitsArray
        /// becomes IsNotCanWriteConfig and the last becomes IsNotCanChangeGroup. With a
        /// single-element result, both get the same bit.
        /// </summary>
        private void GetState(ushort[] value)
        {
            // Any exception is swallowed. An empty bit array makes First throw before either flag
            // is set, so both keep their previous values.
            try
            {
                var bits = Common.GetBitsArray(value, 0x0003, 0x0004);
                IsNotCanWriteConfig = bits.First();
                IsNotCanChangeGroup = bits.Last();
            }
            catch (Exception)
            {
            }
        }

        #endregion

        /// <summary>
        /// Fills DictionarySignatures and the matching static Strings lists with their defaults,
        /// but only the first time. Once the dictionary exists, later calls change nothing, even if
        /// Strings was modified in between.
        /// </summary>
        public void InitDefaultList()
        {
            if (DictionarySignatures == null)
            {
                DictionarySignatures = new DictionarySignatures
                {
                    RelaySignals = Strings.DefaultRelaySignals,
                    SwitchSignals = Strings.DefaultSwitchSignals,
                    VlsSignals = Strings.DefaultVLSSignals,
                    ExternalDafenseSrab = Strings.DefaultExternalDafenseSignals,
                    LsSignals = Strings.DefaultLsSignals,
                    HflSignalsDZ = Strings.DefaultHflSignalsDZ(),
                    HflSignalsTZNP = Strings.DefaultHflSignalsTZNP(),
                    SignaturesForOsc = Strings.DefaultSignaturesForOsc
                };
                // The static Strings lists are reset together with the dictionary, so both start
                // from the same defaults; the Hfl lists come from separate calls to the default
                // methods.
                Strings.RelaySignals = Strings.DefaultRelaySignals;
                Strings.SwitchSignals = Strings.DefaultSwitchSignals;
                Strings.VlsSignals = Strings.DefaultVLSSignals;
                Strings.ExternalDafenseSrab = Strings.DefaultExternalDafenseSignals;
                Strings.LsSignals = Strings.DefaultLsSignals;
                Strings.HflSignalsDZ = Strings.DefaultHflSignalsDZ();
                Strings.HflSignalsTZNP = Strings.DefaultHflSignalsTZNP();
                Strings.SignaturesForOsc = Strings.DefaultSignaturesForOsc;
            }
        }

        /// <summary>
        /// Обновление сл-ка
        /// </summary>
        public void LoadDisplayInfo()
        {
            // Starts a repeated load of _slot, with a 500 ms TimeSpan and a count of 10; the query
            // name must match the one CompleteExchange checks, or the display dictionary is never
            // updated.
            this.LoadSlotCycle(DeviceNumber, this._slot, $"LoadDisplayInfo{DeviceNumber}",TimeSpan.FromMilliseconds(500),10, this);
        }

        #region Загрузка схемы, блока конфигурации и обновления гтупп уставок

        /// <summary>
        /// Awaits a single load of the block-configuration slot, then decodes the lock flags
        /// whatever the result, and returns the load result. CompleteExchange also calls GetState
        /// when a query with this name completes.
        /// </summary>
        public async Task<bool> LoadBlockConfigAndGroup()
        {
            var res = await LoadSlotAsync(DeviceNumber, _blockConfigSlot, $"BlockConfigAndGroup{DeviceNumber}", this);
            GetState(_blockConfigSlot.Value);
            return res;
        }

        #endregion

        /// <summary>
        /// Чтение версии ПО
        /// </summary>
        /// <param name="deviceObj"></param>
        public override void LoadVersion(object deviceObj)
        {
            // Replaces the info slot with the 0x500–0x520 range before the base version load runs.
            this._infoSlot = new slot(0x500, 0x520);
            base.LoadVersion(deviceObj);
        }

        /// <summary>
        /// Формы, содержащиеся внутри блока
        /// </summary>
        public Type[] Forms
        {
            // Reading this property has side effects: it initializes Strings and CommandsList from
            // Info and recomputes _groupSetPointSize. It then returns seven fixed form types plus
            // extras that depend on connection and graphic-editor support.
            get
            {
                Strings.InitDeviceInfo(Info); // чтобы сигналы отображались
                
                CommandsList.InitDeviceInfo(Info);

                List<Type> tmp;
                
                // For MR771, version 1.21 or later uses the GroupSetpoint771Vers121 size and
                // earlier versions use GroupSetpoint771. For other devices, versions below 3.16
                // use GroupSetpoint and later ones use GroupSetpointVers316. The block size
                // follows the same baud threshold as InitMemoryEntity. This test uses DeviceType
                // and Info.VersionDouble, while GetStartAddrMeasTrans uses Strings.DeviceName and
                // Strings.DeviceVersion.
                if(DeviceType == "MR771")
                    _groupSetPointSize = Info.VersionDouble >= 1.21 ?
                                         new GroupSetpoint771Vers121().GetStructInfo(this.MB.BaudeRate < BAUDE_RATE_MAX ? (ushort)64 : (ushort)1024).FullSize :
                                         Info.VersionDouble < 1.21 ?
                                         new GroupSetpoint771().GetStructInfo(this.MB.BaudeRate < BAUDE_RATE_MAX ? (ushort)64 : (ushort)1024).FullSize :
                                         new GroupSetpointVers316().GetStructInfo(this.MB.BaudeRate < BAUDE_RATE_MAX ? (ushort)64 : (ushort)1024).FullSize;
                else
                    _groupSetPointSize = Info.VersionDouble < 3.16 ?
                                         new GroupSetpoint().GetStructInfo(this.MB.BaudeRate < BAUDE_RATE_MAX ? (ushort)64 : (ushort)1024).FullSize:
                                         new GroupSetpointVers316().GetStructInfo(this.MB.BaudeRate < BAUDE_RATE_MAX ? (ushort)64 : (ushort)1024).FullSize;
                
                // These seven form types are returned in every case, in this order, ahead of any
                // additions.
                tmp = new List<Type>(7)
                {
                    typeof(Osc.OscilloscopeForm),
                    typeof(Emulation.EmulationForm),
                    typeof(BSBGLEF),
                    typeof(SYREDOR.MRUNIVERSAL.Configuration.ConfigurationForm),
                    typeof(Measuring.MrMeasuringForm),
                    typeof(SystemJournal.SystemJournalForm),
                    typeof(AlarmJournal.AlarmJournalForm),
                };
                // Connected with a graphic editor gives 7 + 3 + 2 = 12 forms; connected without it
                // gives 7 + 1 + 2 = 10; offline with an editor gives 9; offline without one gives
                // 7.
                if (DeviceDlgInfo.IsConnectionMode && this.IsConnect)
                {
                    if (this.Info.HaveGraphicEditor)
                    {
                        tmp.Add(typeof(FaceSideDeviceNewForm));
                        tmp.Add(typeof(DiagramDesignerMainForm));
                        tmp.Add(typeof(GraphicalMenu.GraphicalMenuForm));
                    }
                    else
                    {
                        tmp.Add(typeof(FaceSideDeviceForm));
                    }
                    tmp.Add(typeof(AllInformationsDeviceForm));
                    tmp.Add(typeof(FileSharingForm));
                }
                else
                {
                    if (this.Info.HaveGraphicEditor)
                    {
                        tmp.Add(typeof(DiagramDesignerMainForm));
                        tmp.Add(typeof(GraphicalMenu.GraphicalMenuForm));
                    }
                }
                // Copies the list into an array in the same order.
                var tmpcount = 0;
                var tmpTypearray = new Type[tmp.Count];
                foreach (var item in tmp)
                {
                    tmpTypearray[tmpcount] = item;
                    tmpcount++;
                }
                return tmpTypearray;
            }
        }

        /// <summary>
        /// A new list is built on each read, so changes made by a caller are not kept.
        /// </summary>
        public List<string> Versions => new List<string>(6) { "3.09", "3.10", "3.11", "3.12", "3.15", "3.18" };

        [XmlIgnore]
        [Browsable(false)]
        public Type ClassType => typeof(MRUniversal);

        [XmlIgnore]
        [Browsable(false)]
        public bool ForceShow => false;

        [XmlIgnore]
        [Browsable(false)]
        public Image NodeImage => SYREDOR.Forms.Properties.Resources.mrBig;

        [XmlIgnore]
        [Browsable(false)]
        public INodeView[] ChildNodes => new INodeView[0];

        [XmlIgnore]
        [Browsable(false)]
        public bool Deletable => true;

        [Browsable(false)]
        public string NodeName => "МР";

        /// <summary>
        /// Device variant code strings, kept exactly as written and compared as plain strings.
        /// </summary>
        public const string T4N4D18R16 = "T4N4D18R16";
        public const string T4N4D42R32 = "T4N4D42R32";
        public const string T4N4D42R35 = "T4N4D42R35";
        public const string T4N4D74R64 = "T4N4D74R64";
        public const string T4N4D74R67 = "T4N4D74R67";
        public const string T4N5D42R32 = "T4N5D42R32";
        public const string T4N5D42R35 = "T4N5D42R35";
        public const string T4N5D74R64 = "T4N5D74R64";
        public const string T4N5D74R67 = "T4N5D74R67";
        public const string T5N3D42R35 = "T5N3D42R35";
        public const string T5N3D42R32 = "T5N3D42R32";
        public const string T5N3D74R64 = "T5N3D74R64";
        public const string T5N3D74R67 = "T5N3D74R67";
        public const string T5N3D26R19 = "T5N3D26R19";
        public const string T5N4D26R19 = "T5N4D26R19";
        public const string T5N4D42R32 = "T5N4D42R32";
        public const string T5N4D42R35 = "T5N4D42R35";
        public const string T5N4D74R64 = "T5N4D74R64";
        public const string T5N4D74R67 = "T5N4D74R67";
        public const string T0N0D74R32 = "T0N0D74R32";
        public const string T0N0D74R35 = "T0N0D74R35";
        public const string T0N0D114R56 = "T0N0D114R56";
        public const string T0N0D114R59 = "T0N0D114R59";
        public const string T4N8D42R32 = "T4N8D42R32";
        public const string T4N8D42R35 = "T4N8D42R35";
        public const string T8N8D42R32 = "T8N8D42R32";
        public const string T8N8D42R35 = "T8N8D42R35";
        public const string T4N4D26R16 = "T4N4D26R16";
        public const string T4N4D26R19 = "T4N4D26R19";
        public const string T4N5D26R16 = "T4N5D26R16";
        public const string T4N5D26R19 = "T4N5D26R19";
        /// <summary>
        /// This name and its value are spelled with Cyrillic letters, so the value does not compare
        /// equal to the T5N3D26R19 constant.
        /// </summary>
        public const string Т5Н3Д26Р19 = "Т5Н3Д26Р19";
        public const string T8N8D58R48 = "T8N8D58R48";
        public const string T8N8D58R51 = "T8N8D58R51";
    }
}
