/*
 * Describes one relay device model on top of the shared Device base: it declares the device's
 * register windows as MemoryEntity objects with fixed Modbus start addresses, and it answers the
 * UI with node details and the list of form types to open. InitMemoryEntity builds these windows
 * and reads MB.BaudeRate, so a Modbus object must be assigned before it runs; the Modbus
 * constructor does this in that order. The Forms getter fills the static string tables, computes
 * the group setpoint size, and then rebuilds every entity, so each call replaces the previous
 * entity instances. The group size it stores is what GetStartAddrMeasTrans and GetStartAddrDiff
 * use to offset per-group addresses. The CompleteExchange handler routes finished queries by name:
 * the block-state query updates the IsNotCanWriteConfig and IsNotCanChangeGroup flags, the
 * display-info query refreshes FaceSizeDictionary, the panel-type query fills the graphic slot,
 * and every query is then passed to the base handler.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR7LDP.AlarmJournal;
using SYREDOR.MR7LDP.AlarmJournal.Structures;
using SYREDOR.MR7LDP.BSBGL;
using SYREDOR.MR7LDP.Configuration;
using SYREDOR.MR7LDP.Configuration.Structures;
using SYREDOR.MR7LDP.Configuration.Structures.Defenses.Diff;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7LDP.Configuration.Structures.Oscope;
using SYREDOR.MR7LDP.Diagnostics;
using SYREDOR.MR7LDP.Emulation;
using SYREDOR.MR7LDP.Emulation.Structures;
using SYREDOR.MR7LDP.FaceSide4str20ind6f;
using SYREDOR.MR7LDP.FaceSideDeviceNew;
using SYREDOR.MR7LDP.FileSharingService;
using SYREDOR.MR7LDP.GraphSchemeEditor;
using SYREDOR.MR7LDP.GraphSchemeEditor.Structures;
using SYREDOR.MR7LDP.Measuring;
using SYREDOR.MR7LDP.Measuring.Structures;
using SYREDOR.MR7LDP.Osc;
using SYREDOR.MR7LDP.Osc.Loaders;
using SYREDOR.MR7LDP.Osc.Structures;
using SYREDOR.MR7LDP.SystemJournal;
using SYREDOR.MR7LDP.SystemJournal.Structures;
using SYREDOR.NShape.WinFormsUI;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.MR7LDP
{
    public class Mr7LDP : Device, IDeviceView, INodeView, IDeviceVersion
    {
        public const string T12N6D58R51 = "T12N6D58R51";
        public const string T12N5D58R51 = "T12N5D58R51";
        public const string T12N4D26R19 = "T12N4D26R19";
        public const string T9N8D58R51 = "T9N8D58R51";
        public const string T9N8D26R19 = "T9N8D26R19";
        public const string T6N3D42R35 = "T6N3D42R35";
        public const string T4N5D42R35 = "T4N5D42R35";

        public const string T12N6D58R48 = "T12N6D58R48";
        public const string T12N5D58R48 = "T12N5D58R48";
        public const string T12N4D26R16 = "T12N4D26R16";
        public const string T9N8D58R48 = "T9N8D58R48";
        public const string T9N8D26R16 = "T9N8D26R16";
        public const string T6N3D42R32 = "T6N3D42R32";

        #region [Constants]

        private const string NODE_NAME = "МР801LDP";
        private const string ERROR_SAVE_CONFIG = "Ошибка сохранения конфигурации";
        private const string WRITE_OK = "Конфигурация записана в устройство";
        public const int BAUDE_RATE_MAX = 921600;
        public const ushort MEASURE_START_ADDRESS = 0x1382;
        public const ushort GROUP_SETPOINT_SIZE = 1338;
        private const int DISCRET_DATABASE_START_ADRESS = 3328;
        private const int ANALOG_DATABASE_START_ADRESS = 3584;
        private const int ANALOG_DATABASE_START_ADRESS_PERV = 26368;
        private const int SYSTEM_JOURNAL_START_ADRESS = 1536;

        #endregion [Constants]

        #region [Private fields]

        /// <summary>
        /// Two-word window read by LoadBlockConfigAndGroup; GetStateBlocking takes the two
        /// permission flags from the words read here.
        /// </summary>
        private slot _blockConfigSlot = new slot(0x0D25, 0x0D26);
        /// <summary>
        /// Window polled by LoadDisplayInfo and handed to FaceSizeDictionary.GetDisplayInfo when
        /// that query completes.
        /// </summary>
        private slot _slot = new slot(0x100, 0x165);
        /// <summary>
        /// Stays 0 until the Forms getter sets it; while it is 0, both address helpers map every
        /// group to the base address.
        /// </summary>
        private ushort _groupSetPointSize;

        #endregion

        public slot DisplayInfoSlot => _slot;

        public SYREDOR.Forms.DisplayInfoDictionary.DisplayInfoDictionary FaceSizeDictionary { get; private set; }
        public bool IsNotCanWriteConfig { get; set; }
        public bool IsNotCanChangeGroup { get; set; }

        public int GetGroupSetPointSize() => _groupSetPointSize;

        /// <summary>
        /// Leaves MB unset, so InitMemoryEntity would hit a null MB when it reads BaudeRate; MB has
        /// to be assigned first.
        /// </summary>
        public Mr7LDP()
        {
            this.HaveVersion = true;
        }

        /// <summary>
        /// MB is assigned through the overridden setter before InitMemoryEntity runs, because that
        /// method reads MB.BaudeRate.
        /// </summary>
        public Mr7LDP(Modbus mb)
        {
            this.MB = mb;
            this.HaveVersion = true;
            this.InitMemoryEntity();
        }

        public void InitMemoryEntity()
        {
            // Despite its name, this holds the size value passed to every fast entity: 1024 when
            // the link runs at 921600 or faster, otherwise 80. For example, at 115200 it is 80,
            // and at 921600 it is 1024.
            int baudeRate = MB.BaudeRate >= Mr7LDP.BAUDE_RATE_MAX ? 1024 : 80;
            this.FaceSizeDictionary = new SYREDOR.Forms.DisplayInfoDictionary.DisplayInfoDictionary(Info.IsAz);
            // Several entities share a start address: 0x900 here and for OscPage, 0x800 for the
            // oscilloscope journals and RefreshOscJournal, and 0x700 for the alarm journal and
            // SetPageJa. Each is a separate view of the same device region.
            this.SetOscStartPage = new MemoryEntity<OneWordStruct>("Установка стартовой страницы осциллограммы", this, 0x900, 64);
            this.OscOptions = new MemoryEntity<OscSettintsStruct>("Параметры осциллографа", this, 0x5A0, 0x40);
            this.AllChannels = new MemoryEntity<OscopeAllChannelsStruct>("Все каналы осциллографа", this, 0x252C, baudeRate);

            this.CurrentOptionsLoaderOsc = new CurrentOptionsLoader(this);
            this.CurrentOptionsLoaderAj = new CurrentOptionsLoader(this);
            this.OscPage = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x900, baudeRate);
            this.RefreshOscJournal = new MemoryEntity<OneWordStruct>("Индекс журнала осциллографа", this, 0x800, 64);
            MeasureTrans = new MemoryEntity<MeasureTransStruct>("Параметры измерений", this, MEASURE_START_ADDRESS, baudeRate);

            // Only one set of journal entities is built, depending on link speed. On fast links
            // the whole-journal structures are created, and on slower ones the per-record ones.
            // Entities from the other branch are not assigned here, so callers must check which
            // set is non-null.
            if (MB.BaudeRate >= BAUDE_RATE_MAX)
            {
                this.AllAlarmJournal =
                    new MemoryEntity<AllAlarmJournalStruct>("Журнал аварий", this, 0x700, baudeRate);
                this.AllOscJournal = new MemoryEntity<AllOscJournalStruct>("Журнал осциллографа (весь)", this, 0x800,
                    baudeRate);
                this.Full1SysJournal1024 =
                    new MemoryEntity<FullSystemJournalStruct1024>("Запись журнала системы 1024", this, SYSTEM_JOURNAL_START_ADRESS,
                        baudeRate);
            }
            else
            {
                this.AlarmJournal = new MemoryEntity<AlarmJournalRecordStruct>("Запись журнала аварий", this, 0x700,
                    baudeRate);
                this.OscJournal = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", this, 0x800, 64);
                this.FullSysJournal64 =
                    new MemoryEntity<FullSystemJournalStruct64>("Запись журнала системы 64", this, SYSTEM_JOURNAL_START_ADRESS, 64);
            }

            this.DiffLoader = new DiffLoader(this);
            this.AllDiffIzero = new MemoryEntity<AllDiffIzeroStruct>("Данные Iдиф.", this, 0x1016, 64);

            this.SetPageJa = new MemoryEntity<OneWordStruct>("Страница ЖА", this, 0x700, 64);
            this.DateTime = new MemoryEntity<DateTimeStruct>("Время и дата в устройстве", this, 0x0200, 64);
            // All four emulation writers target 0x5800 and differ only in structure type. Callers
            // pick the variant with or without relays, and the variant for real or zero signals.
            this.WriteStructEmulation = new MemoryEntity<WriteStructEmul>("Запись аналоговых сигналов ", this, 0x5800, baudeRate);
            this.WriteStructEmulationIncludeRele = new MemoryEntity<WriteStructEmulIncludeRele>("Запись аналоговых сигналов ", this, 0x5800, baudeRate);
            this.WriteStructEmulationNull = new MemoryEntity<WriteStructEmul>("Запись нулевых аналоговых сигналов ", this, 0x5800, baudeRate);
            this.WriteStructEmulationNullIncludeRele = new MemoryEntity<WriteStructEmulIncludeRele>("Запись нулевых аналоговых сигналов ", this, 0x5800, baudeRate);
            this.ReadStructEmulation = new MemoryEntity<ReadStructEmul>("Чтение времени и статуса эмуляции", this, 0x5864, baudeRate);
            // The index word and the two full-journal entities also start at the system journal
            // address. They are different views of the same region.
            this.IndexSystemJournal = new MemoryEntity<OneWordStruct>("Номер журнала системы v3", this, SYSTEM_JOURNAL_START_ADRESS, baudeRate);
            this.SystemJournal = new MemoryEntity<SystemJournalStruct>("Журнал системы v3", this, SYSTEM_JOURNAL_START_ADRESS, baudeRate);
            this.Imin = new MemoryEntity<OneWordStruct>("Минимально отображаемый ток V3", this, 0xFC05, baudeRate);
            this.GroupUstavki = new MemoryEntity<OneWordStruct>("Группа уставок", this, 0x400, 64);

            // The Z10 and Z6 configurations both map 0x1000, which is also the group-0 base that
            // GetStartAddrDiff returns. The device's Zcount decides which one a caller should use.
            this.ConfigurationZ10 = new MemoryEntity<ConfigurationStructZ10>("Конфигурация устройства", this, 0x1000,
                baudeRate);
            this.ConfigurationZ6 = new MemoryEntity<ConfigurationStructZ6>("Конфигурация устройства", this, 0x1000,
                baudeRate);

            this.DiscretDataBase = new MemoryEntity<DiscretDataBaseStruct>("Дискретная БД", this,
                DISCRET_DATABASE_START_ADRESS, baudeRate);

            this.AnalogDataBase = new MemoryEntity<AnalogDataBaseStruct>("Аналоговая БД", this,
                ANALOG_DATABASE_START_ADRESS, baudeRate);

            this.RPNDataBase = new MemoryEntity<RPNDataBaseStruct>("База данных РПН", this, 0x0420, 64);

            this.SourceProgramStruct = new MemoryEntity<SourceProgramStruct>("SaveProgram", this, 0x4300, baudeRate);
            this.ProgramSignalsStruct = new MemoryEntity<LogicProgramSignals>("LoadProgramSignals", this, 0x4100, baudeRate);
            this.ProgramPageStruct = new MemoryEntity<OneWordStruct>("SaveProgrammPage", this, 0x4000, baudeRate);
            this.ProgramStartStruct = new MemoryEntity<StartStruct>("SaveProgramStart", this, 0x0E00, 64);
            StopSpl = new MemoryEntity<OneWordStruct>("Останов логической программы", this, 0xd0c, 64);
            StartSpl = new MemoryEntity<OneWordStruct>("Старт логической программы", this, 0xd0d, 64);
            // Unlike the other entities, this one gets its slots and values set by hand right
            // after creation. That makes its exchange cover a four-word buffer starting at 0xd17,
            // split by HelperFunctions.SetSlots with the same 64 size argument.
            StateSpl = new MemoryEntity<SomeStruct>("Состояние ошибок логики", this, 0xd17, 64);
            var buff = new ushort[4];
            StateSpl.Slots = HelperFunctions.SetSlots(buff, 0xd17, 64);
            StateSpl.Values = buff;

            this.ElementsGE = new MemoryEntity<ElementsGE>("Конфигурация элементов графики (редактор)", this, 0x28DA, baudeRate);
            this.ButtonsGE = new MemoryEntity<ButtonsGE>("Конфигурация кнопок (редактор)", this, 0x28D4, baudeRate);
        }

        /// <summary>
        /// Both slots are assigned before base.LoadVersion is called, so the base call, which runs
        /// afterwards, sees this device's addresses.
        /// </summary>
        public override void LoadVersion(object deviceObj)
        {
            // Device information is read from the window 0x500–0x520.
            _infoSlot = new slot(0x500, 0x520);
            // The graphic editor flag of this device is at 0xFC10, in the base slot that
            // GetGraphics and the base exchange handler use.
            _graphicSlot = new slot(0xFC10, 0xFC11);
            base.LoadVersion(deviceObj);
        }

        /// <summary>
        /// Starts a repeating read of _slot every 500 ms. The query name is the prefix plus
        /// DeviceNumber, so it must match the name CompleteExchange checks.
        /// </summary>
        public void LoadDisplayInfo()
        {
            this.LoadSlotCycle(DeviceNumber, this._slot, "LoadDisplayInfo" + DeviceNumber.ToString(), TimeSpan.FromMilliseconds(500), 10, this);
        }

        #region [Memory Entity]

        #region RPN
        public MemoryEntity<RPNDataBaseStruct> RPNDataBase { get; private set; }
        #endregion
        #region LogiSPL
        public MemoryEntity<SomeStruct> StateSpl { get; private set; }
        public MemoryEntity<OneWordStruct> StopSpl { get; private set; }
        public MemoryEntity<OneWordStruct> StartSpl { get; private set; }
        public MemoryEntity<StartStruct> ProgramStartStruct { get; private set; }
        public MemoryEntity<SourceProgramStruct> SourceProgramStruct { get; private set; }
        public MemoryEntity<LogicProgramSignals> ProgramSignalsStruct { get; private set; }
        public MemoryEntity<OneWordStruct> ProgramPageStruct { get; private set; }
        #endregion
        public MemoryEntity<WriteStructEmul> WriteStructEmulation { get; private set; }
        public MemoryEntity<WriteStructEmul> WriteStructEmulationNull { get; private set; }
        public MemoryEntity<WriteStructEmulIncludeRele> WriteStructEmulationIncludeRele { get; private set; }
        public MemoryEntity<WriteStructEmulIncludeRele> WriteStructEmulationNullIncludeRele { get; private set; }
        public MemoryEntity<ReadStructEmul> ReadStructEmulation { get; private set; }
        /// <summary>
        /// Чтение Тт
        /// </summary>
        public CurrentOptionsLoader CurrentOptionsLoaderAj { get; private set; }

        /// <summary>
        /// Чтение Тт
        /// </summary>
        public CurrentOptionsLoader CurrentOptionsLoaderOsc { get; private set; }

        public MemoryEntity<OneWordStruct> Imin { get; private set; }

        /// <summary>
        /// Дата и время
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateTime { get; private set; }

        public MemoryEntity<OneWordStruct> GroupUstavki { get; private set; }

        /// <summary>
        /// Дискр.БД
        /// </summary>
        public MemoryEntity<DiscretDataBaseStruct> DiscretDataBase { get; private set; }
        
        /// <summary>
        /// Дискр.Аналог
        /// </summary>
        public MemoryEntity<AnalogDataBaseStruct> AnalogDataBase { get; private set; }

        /// <summary>
        /// Журнал системы
        /// </summary>
        public MemoryEntity<SystemJournalStruct> SystemJournal { get; private set; }

        /// <summary>
        /// Индекс журнала системы
        /// </summary>
        public MemoryEntity<OneWordStruct> IndexSystemJournal { get; private set; }
        /// <summary>
        /// Полный масив журнала системы 1024
        /// </summary>
        public MemoryEntity<FullSystemJournalStruct1024> Full1SysJournal1024 { get; private set; }
        /// <summary>
        /// Полный масив журнала системы 64
        /// </summary>
        public MemoryEntity<FullSystemJournalStruct64> FullSysJournal64 { get; private set; }
        /// <summary>
        /// Журнал осциллографа
        /// </summary>
        public MemoryEntity<OscJournalStruct> OscJournal { get; private set; }

        public MemoryEntity<OneWordStruct> RefreshOscJournal { get; private set; }

        public MemoryEntity<OscPage> OscPage { get; private set; }
        public MemoryEntity<AllOscJournalStruct> AllOscJournal { get; private set; }

        public MemoryEntity<OneWordStruct> SetOscStartPage { get; private set; }
        public MemoryEntity<OscSettintsStruct> OscOptions { get; private set; }

        public MemoryEntity<OscopeAllChannelsStruct> AllChannels { get; private set; }
        public MemoryEntity<ConfigurationStructZ10> ConfigurationZ10 { get; private set; }
        public MemoryEntity<ConfigurationStructZ6> ConfigurationZ6 { get; private set; }

        public DictionarySignatures DictionarySignatures { get; private set; }
        public MemoryEntity<MeasureTransStruct> MeasureTrans { get; private set; }

        public DiffLoader DiffLoader { get; private set; }
        public MemoryEntity<AllDiffIzeroStruct> AllDiffIzero { get; private set; }
        public MemoryEntity<AllAlarmJournalStruct> AllAlarmJournal { get; private set; }
        public MemoryEntity<AlarmJournalRecordStruct> AlarmJournal { get; private set; }
        public MemoryEntity<OneWordStruct> SetPageJa { get; private set; }
        public MemoryEntity<ElementsGE> ElementsGE { get; private set; }
        public MemoryEntity<ButtonsGE> ButtonsGE { get; private set; }

        /// <summary>
        /// Returns the measuring parameters address for a setpoint group. If DeviceVersion is null
        /// or empty, it returns the base address for any group. Example with a group size of 1338:
        /// group 1 gives 0x1382 + 1338 = 0x18BC. The ushort cast wraps results above 65535.
        /// </summary>
        public ushort GetStartAddrMeasTrans(int group)
        {
            if (String.IsNullOrEmpty(DeviceVersion)) return MEASURE_START_ADDRESS;
            return (ushort)(MEASURE_START_ADDRESS + _groupSetPointSize * group);
        }
        // Начало автоматики
        public ushort GetStartAddrDiff(int group)
        {
            if (String.IsNullOrEmpty(DeviceVersion)) return 0x1000;
            return (ushort)(0x1000 + _groupSetPointSize * group);
        }

        #endregion [Memory Entity]

        #region [MB]

        /// <summary>
        /// A null value is ignored and the previous connection is kept. When the connection is
        /// replaced, the handler is removed from the old object first, so only the current one
        /// raises CompleteExchange here.
        /// </summary>
        public sealed override Modbus MB
        {
            get { return this.mb; }
            set
            {
                if (value == null)
                {
                    return;
                }
                if (this.mb != null)
                {
                    this.mb.CompleteExchange -= this.CompleteExchange;
                }
                this.mb = value;
                this.mb.CompleteExchange += this.CompleteExchange;
            }
        }

        /// <summary>
        /// The three name checks are independent ifs, not an else-if chain. A query matching none
        /// of them still reaches mb_CompleteExchange at the end.
        /// </summary>
        private void CompleteExchange(object sender, Query query)
        {
            // Names carry DeviceNumber, so exchanges of other devices on the same connection are
            // not mistaken for this one.
            if (query.name == "BlockConfigAndGroup" + DeviceNumber.ToString())
            {
                // The block-state words are processed into the two permission flags right after
                // Raise has run for this slot.
                this.Raise(query, null, null, ref _blockConfigSlot);
                this.GetStateBlocking(this._blockConfigSlot.Value);
            }
            if (query.name == "LoadDisplayInfo" + DeviceNumber.ToString())
            {
                this.Raise(query, null, null, ref _slot);
                // Re-creates the dictionary if it is missing, for example when display info
                // arrives on an instance built without InitMemoryEntity.
                if (FaceSizeDictionary == null)
                {
                    this.FaceSizeDictionary = new SYREDOR.Forms.DisplayInfoDictionary.DisplayInfoDictionary(Info.IsAz);
                }
                this.FaceSizeDictionary.GetDisplayInfo(this._slot.Value);
            }

            if (query.name == "FaceSidePanelType" + DeviceNumber.ToString())
            {
                // Only Raise runs for this query, with the graphic slot set in LoadVersion.
                this.Raise(query, null, null, ref _graphicSlot);
            }
            
            // Called for every query, after any device-specific handling above.
            this.mb_CompleteExchange(sender, query);
        }

        /// <summary>
        /// Asynchronously reads _blockConfigSlot and returns LoadSlotAsync's result. The same named
        /// query also triggers GetStateBlocking through CompleteExchange.
        /// </summary>
        public async Task<bool> LoadBlockConfigAndGroup()
        {
           var result=await LoadSlotAsync(DeviceNumber, this._blockConfigSlot, "BlockConfigAndGroup" + DeviceNumber.ToString(), this);
            return result;
        }

        private void GetStateBlocking(ushort[] value)
        {
            try
            {
                // GetBitsArray is called with 9 and 10. The first returned element sets
                // IsNotCanWriteConfig and the last sets IsNotCanChangeGroup. If the call or
                // First/Last throws, for example on an empty array, the exception is swallowed and
                // both flags keep their previous values.
                bool[] bits = Common.GetBitsArray(value, 9, 10);
                this.IsNotCanWriteConfig = bits.First();
                this.IsNotCanChangeGroup = bits.Last();
            }
            catch (Exception)
            {
            }
        }

        #endregion [MB]

        /// <summary>
        /// Acts only on the first call, while DictionarySignatures is still null. Later calls leave
        /// both the dictionary and the StringsConfig lists as they are.
        /// </summary>
        public void InitDefaultList()
        {
            if (DictionarySignatures == null)
            {
                // The default lists are placed both in this instance's DictionarySignatures and in
                // the static StringsConfig properties.
                DictionarySignatures = new DictionarySignatures
                {
                    RelaySignals = StringsConfig.DefaultRelaySignals,
                    SwitchSignals = StringsConfig.DefaultSwitchSignals,
                    SwitchSignalsWithTale = StringsConfig.DefaultSwitchSignalsWithTale,
                    VlsSignals = StringsConfig.DefaultVlsSignals,
                    ExternalDafenseSrab = StringsConfig.DefaultExternalDafenseSrab,
                    LsSignals = StringsConfig.DefaultLsSignals,
                    HflSignalsDZ = StringsConfig.DefaultHflSignalsDZ,
                    HflSignalsTZNP = StringsConfig.DefaultHflSignalsTZNP,
                    SignaturesForOsc = StringsConfig.DefaultSignaturesForOsc,
                };
                // The static StringsConfig lists are reset to defaults in the same step, so both
                // sources start with the same lists.
                StringsConfig.RelaySignals = StringsConfig.DefaultRelaySignals;
                StringsConfig.SwitchSignals = StringsConfig.DefaultSwitchSignals;
                StringsConfig.SwitchSignalsWithTale = StringsConfig.DefaultSwitchSignalsWithTale;
                StringsConfig.VlsSignals = StringsConfig.DefaultVlsSignals;
                StringsConfig.ExternalDafenseSrab = StringsConfig.DefaultExternalDafenseSrab;
                StringsConfig.LsSignals = StringsConfig.DefaultLsSignals;
                StringsConfig.HflSignalsDZ = StringsConfig.DefaultHflSignalsDZ;
                StringsConfig.HflSignalsTZNP = StringsConfig.DefaultHflSignalsTZNP;
                StringsConfig.SignaturesForOsc = StringsConfig.DefaultSignaturesForOsc;
            }
        }

        #region [IDeviceView Members]
        /// <summary>
        /// Each read has side effects: it sets up the string tables, recomputes _groupSetPointSize,
        /// and rebuilds all memory entities before returning the form types.
        /// </summary>
        public Type[] Forms
        {
            get
            {
                // The string tables are set up from Info before InitDefaultList, which reads the
                // default lists from StringsConfig.
                AjStrings.InitAjStrings(this.Info);
                StringsConfig.InitDeviceInfo(this.Info);
                CommandsList.InitDeviceInfo(this.Info);

                InitDefaultList();

                List<Type> groupSetpointsType;
                // The group size comes from the Z10 or Z6 setpoint structure laid out with the
                // same 1024-or-80 choice that InitMemoryEntity uses. Any other Zcount gives 0, so
                // per-group addresses then all equal the base.
                switch (Info.Zcount)
                {
                    case 10:
                        this._groupSetPointSize =
                            new GroupSetpointStructZ10().GetStructInfo(MB.BaudeRate >= BAUDE_RATE_MAX ? 1024 : 80).FullSize;
                        break;
                    case 6:
                        this._groupSetPointSize =
                            new GroupSetpointStructZ6().GetStructInfo(MB.BaudeRate >= BAUDE_RATE_MAX ? 1024 : 80).FullSize;
                        break;
                    default:
                        this._groupSetPointSize = 0;
                        break;
                }
                // Runs after _groupSetPointSize is set, and replaces every entity instance created
                // earlier.
                this.InitMemoryEntity();
                // Seven form types are always listed; the capacity matches that base count.
                List<Type> forms = new List<Type>(7);
                forms.Add(typeof(Mr7LDPOscilloscopeForm));
                forms.Add(typeof(Mr7LDPConfigurationForm));
                forms.Add(typeof(BSBGLEF));
                forms.Add(typeof(Mr7LDPSystemJournalForm));
                forms.Add(typeof(Mr7LDPMeasuringForm));
                forms.Add(typeof(Mr7LDPAlarmJournalForm));
                forms.Add(typeof(EmulationFormIncludeRele));
                groupSetpointsType = forms;

                // Two more forms are added only when the device dialog is in connection mode and
                // the device is connected.
                if (this.DeviceDlgInfo.IsConnectionMode && this.IsConnect)
                {
                    groupSetpointsType.Add(typeof(FileSharingForm));
                    groupSetpointsType.Add(typeof(AllInformationsDeviceForm));
                }

                // With a graphic editor, two forms are added; otherwise one. The result therefore
                // holds from 8 to 11 types.
                if (Info.HaveGraphicEditor)
                {
                    groupSetpointsType.Add(typeof(FaceSideDeviceNewForm));
                    groupSetpointsType.Add(typeof(DiagramDesignerMainForm));
                }
                else
                {
                    groupSetpointsType.Add(typeof(FaceSide4str20ind6fForm));
                }
                // Copies the list into an array in insertion order, so forms come out in the order
                // they were added.
                var count = 0;
                var types = new Type[groupSetpointsType.Count];
                foreach (var type in groupSetpointsType)
                {
                    types[count] = type;
                    count++;
                }
               
                return types;
            }
        }

        /// <summary>
        /// Builds a new single-entry list "1.00" on each read.
        /// </summary>
        public List<string> Versions => new List<string>(1) { "1.00" };

        public Type ClassType => typeof(Mr7LDP);

        public bool ForceShow => false;

        public Image NodeImage => SYREDOR.Forms.Properties.Resources.mr801;

        public string NodeName => NODE_NAME;

        /// <summary>
        /// A new empty array on each read, so this node never reports children.
        /// </summary>
        public INodeView[] ChildNodes => new INodeView[0];

        /// <summary>
        /// The node is always offered as deletable.
        /// </summary>
        public bool Deletable => true;

        #endregion [IDeviceView Members]
    }
}
