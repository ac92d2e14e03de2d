/*
 * Describes one Modbus device to the application: it builds MemoryEntity descriptors for the
 * device's register areas, such as configuration, journals, oscilloscope data, measurements,
 * emulation, the logic program and the graphics editor. Structure variants are chosen by firmware
 * version, and the number passed as each entity's size argument is chosen by baud rate. The Forms
 * getter is the main entry point: it fills the shared StringsConfig and CommandsList from Info,
 * sets the default signal lists, computes the group setpoint size, rebuilds every entity and
 * returns the form types to open. Modbus replies come back through CompleteExchange, which routes
 * queries whose names end in DeviceNumber into private slots and then hands every query to the
 * base handler. The group address helpers give correct offsets only after Forms has set
 * _groupSetPointSize.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms;
using SYREDOR.Forms.DisplayInfoDictionary;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR7.AlarmJournal;
using SYREDOR.MR7.AlarmJournal.Structures;
using SYREDOR.MR7.BSBGL;
using SYREDOR.MR7.Configuration;
using SYREDOR.MR7.Configuration.Structures;
using SYREDOR.MR7.Configuration.Structures.Beep;
using SYREDOR.MR7.Configuration.Structures.Connection;
using SYREDOR.MR7.Configuration.Structures.Defenses.Diff;
using SYREDOR.MR7.Configuration.Structures.Defenses.External;
using SYREDOR.MR7.Configuration.Structures.Defenses.I;
using SYREDOR.MR7.Configuration.Structures.Defenses.APV;
using SYREDOR.MR7.Configuration.Structures.Defenses.IH;
using SYREDOR.MR7.Configuration.Structures.Defenses.Nutrypt;
using SYREDOR.MR7.Configuration.Structures.Defenses.RN;
using SYREDOR.MR7.Configuration.Structures.Defenses.T;
using SYREDOR.MR7.Configuration.Structures.Defenses.U;
using SYREDOR.MR7.Configuration.Structures.Defenses.UROV;
using SYREDOR.MR7.Configuration.Structures.Defenses.WhI;
using SYREDOR.MR7.Configuration.Structures.Defenses.WhU;
using SYREDOR.MR7.Configuration.Structures.Inputs;
using SYREDOR.MR7.Configuration.Structures.Inputs.Keys;
using SYREDOR.MR7.Configuration.Structures.Inputs.Vls;
using SYREDOR.MR7.Configuration.Structures.L;
using SYREDOR.MR7.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7.Configuration.Structures.Oscope;
using SYREDOR.MR7.Configuration.Structures.Outputs;
using SYREDOR.MR7.Configuration.Structures.Switch;
using SYREDOR.MR7.Configuration.Structures.Switch.Traps;
using SYREDOR.MR7.Configuration.Structures.System;
using SYREDOR.MR7.Configuration.Structures.Tt;
using SYREDOR.MR7.Configuration.Structures.Ssl;
using SYREDOR.MR7.Diagnostics;
using SYREDOR.MR7.Emulation;
using SYREDOR.MR7.Emulation.Structures;
using SYREDOR.MR7.FileSharingService;
using SYREDOR.MR7.GraphSchemeEditor;
using SYREDOR.MR7.GraphSchemeEditor.Structures;
using SYREDOR.MR7.Measuring;
using SYREDOR.MR7.Measuring.Structures;
using SYREDOR.MR7.Osc;
using SYREDOR.MR7.Osc.Loaders;
using SYREDOR.MR7.Osc.Sources;
using SYREDOR.MR7.Osc.Structures;
using SYREDOR.MR7.Osc.Structures.OscJournal;
using SYREDOR.MR7.SystemJournal;
using SYREDOR.MR7.SystemJournal.Structures;
using SYREDOR.NShape.WinFormsUI;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;

namespace SYREDOR.MR7
{
    /// <summary>
    /// Acts as both the device model and the tree node that shows it, so the node properties below
    /// are static per class, while the memory map depends on the connection and the firmware
    /// version.
    /// </summary>
    public class Mr7:Device, IDeviceView , INodeView, IDeviceVersion
    {
        #region Constants

        /// <summary>
        /// Twelve public string constants follow, and each constant's value is the same text as its
        /// identifier.
        /// </summary>
        public const string T12N6D58R51 = "T12N6D58R51";
        public const string T12N5D58R51 = "T12N5D58R51";
        public const string T12N4D26R19 = "T12N4D26R19";
        public const string T9N8D58R51 = "T9N8D58R51";
        public const string T9N8D26R19 = "T9N8D26R19";
        public const string T6N3D42R35 = "T6N3D42R35";
        public const string T12N6D58R48 = "T12N6D58R48";
        public const string T12N5D58R48 = "T12N5D58R48";
        public const string T12N4D26R16 = "T12N4D26R16";
        public const string T9N8D58R48 = "T9N8D58R48";
        public const string T9N8D26R16 = "T9N8D26R16";
        public const string T6N3D42R32 = "T6N3D42R32";

        /// <summary>
        /// Text returned by NodeName, shown as the node label.
        /// </summary>
        private const string NODE_NAME = "МР801 (в.3.xx)";

        private const string ERROR_SAVE_CONFIG = "Ошибка сохранения конфигурации";
        private const string WRITE_OK = "Конфигурация записана в устройство";
        /// <summary>
        /// Baud rate threshold. At or above it, InitMemoryEntity passes 1024 instead of 80 as the
        /// entity size, uses the grouped whole-journal entities, and the Forms getter sizes group
        /// setpoints with 1024.
        /// </summary>
        public const int BAUDE_RATE_MAX = 921600;
        /// <summary>
        /// Start of the measuring parameters for group 0 on versions below 3.05. It is 0x4FE words
        /// past the 0x1000 base that GetStartAddrDiff uses for group 0.
        /// </summary>
        public const ushort MEASURE_START_ADDRESS = 0x14FE;
        /// <summary>
        /// The same start for 3.05 and later, eight words further on.
        /// </summary>
        public const ushort MEASURE_START_ADDRESS_V305 = 0x1506;   // Для версии 3.05
        public const ushort GROUP_SETPOINT_SIZE = 1338;

        /// <summary>
        /// Start addresses of the discrete and analog databases read by DiscretDataBase and
        /// AnalogDataBase. 0xE00 is also the start used by ProgramStartStruct.
        /// </summary>
        private const int DISCRET_DATABASE_START_ADRESS = 0xD00;
        private const int ANALOG_DATABASE_START_ADRESS = 0xE00;
        private const int ANALOG_DATABASE_START_ADRESS_PERV = 0x6700;
        /// <summary>
        /// Shared start of IndexSystemJournal, SystemJournal and both whole-journal variants, so
        /// all four read the same device area through different layouts.
        /// </summary>
        private const int SYSTEM_JOURNAL_START_ADRESS = 0x600;

        #endregion [Constants]

        #region [Properties]
        //Блок конфигурации и управления
        private slot _blockConfigSlot = new slot(0xD23, 0xD24);
        /// <summary>
        /// Filled from "FaceSidePanelType" replies in CompleteExchange. Its words are then passed
        /// to GetState, the same as the block configuration slot.
        /// </summary>
        private slot _graphicSlot = new slot(0xFC10, 0xFC11);

        /// <summary>
        /// Created in InitMemoryEntity, and created again on demand in CompleteExchange if it is
        /// still null when display info arrives.
        /// </summary>
        public DisplayInfoDictionary FaceSizeDictionary { get; private set; }

        /// <summary>
        /// Range read by LoadDisplayInfo. CompleteExchange writes the reply into it before
        /// FaceSizeDictionary parses the values.
        /// </summary>
        private slot _slot = new slot(0x100, 0x165);
        /// <summary>
        /// Size of one setpoint group, used as the stride in GetStartAddrMeasTrans and
        /// GetStartAddrDiff. It stays 0 until the Forms getter runs, so before that every group
        /// maps to the group 0 address.
        /// </summary>
        private ushort _groupSetPointSize;

        public slot DisplayInfoSlot
        {
            get { return this._slot; }
        }

        public int GetGroupSetPointSize()
        {
            return this._groupSetPointSize;
        }

        /// <summary>
        /// Set from bit data by GetState after a block configuration or face panel reply. It keeps
        /// its last value if parsing throws.
        /// </summary>
        public bool IsNotCanWriteConfig { get; set; }

        public bool IsNotCanChangeGroup { get; set; }

        #endregion [Properties]

        #region Constructors

        /// <summary>
        /// Parameterless form. It sets no Modbus connection and builds no memory entities, so MB
        /// must be assigned and InitMemoryEntity or Forms called before any entity is used.
        /// </summary>
        public Mr7()
        {
            this.HaveVersion = true;
        }

        public Mr7(Modbus mb)
        {
            // MB is assigned before InitMemoryEntity because that method reads MB.BaudeRate to
            // choose the entity size.
            this.MB = mb;
            HaveVersion = true;
            InitMemoryEntity();
        }

        #endregion [Constructors]

        /// <summary>
        /// Инициализирует ячейки памяти
        /// </summary>
        public void InitMemoryEntity() //работа с памятью
        {
            // Size argument for most entities. At 921600 baud or more it is 1024, and at 115200 it
            // is 80. Entities that use a fixed 0x40 instead do not change with speed.
            int chislo = this.MB.BaudeRate >= BAUDE_RATE_MAX ? 1024 : 80;
            this.FaceSizeDictionary = new DisplayInfoDictionary(base.Info.IsAz);
            //Начальная страница осциллограммы v3
            this.SetOscStartPage = new MemoryEntity<OneWordStruct>("Установка стартовой страницы осциллограммы", this, 0x900, 0x40);
            //Настройки осциллографа v3
            this.OscOptions = new MemoryEntity<OscSettintsStruct>("Параметры осциллографа", this, 0x5A0, 0x40);
            //Каналы осциллографа v3
            this.AllChannels = new MemoryEntity<OscopeAllChannelsStruct>(@"Все каналы осциллографа",
                                                                         this,
                                                                               (ushort) (StringsConfig.DeviceVersion < 3.05 ? 0x1A90 : 0x253C),
                                                                         (ushort) chislo);
            // Versions below 3.05 get the older options loaders and 3.05 and later get the V305
            // ones. Only one pair is assigned on each call, so callers must use the pair that
            // matches the version.
            if (base.Info.VersionDouble < 3.05)
            {
                this.CurrentOptionsLoaderOsc = new CurrentOptionsLoader(this);
                this.CurrentOptionsLoaderAj = new CurrentOptionsLoader(this);

            }
            else
            {
                this.CurrentOptionsLoaderOscV305 = new CurrentOptionsLoaderV305(this);
                this.CurrentOptionsLoaderAjV305 = new CurrentOptionsLoaderV305(this);

            }

            //Страницы осциллограмм 3
            this.OscPage = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x900, (ushort)chislo);

            //Индекс осциллограммы v3
            this.RefreshOscJournal = new MemoryEntity<OneWordStruct>("Индекс журнала осциллографа", this, 0x800, 0x40);
            // Exactly one of MeasureTrans and MeasureTransV305 is assigned here. The other keeps
            // null or whatever an earlier call left in it.
            if (base.Info.VersionDouble < 3.05)
            {
                //Параметры измерений
                this.MeasureTrans = new MemoryEntity<MeasureTransStruct>("Параметры измерений", this, MEASURE_START_ADDRESS,
                                                                   (ushort)chislo);
            }
            else
            {
                this.MeasureTransV305 = new MemoryEntity<MeasureTransStructV305>("Параметры измерений", this, MEASURE_START_ADDRESS_V305,
                                                                                   (ushort)chislo);
            }
            // A fast link reads the grouped whole-journal entities. A slower link reads single
            // records and uses the 64 variant of the system journal. Properties in the branch not
            // taken are not reassigned.
            if (this.MB.BaudeRate >= Mr7.BAUDE_RATE_MAX)
            {
                //Журнал аварий сгруппированный
                if (base.Info.VersionDouble < 3.05)
                {
                    this.AllAlarmJournal = new MemoryEntity<AllAlarmJournalStruct>("Журнал аварий", this, 0x700,
                                                                                   (ushort) chislo);
                }
                else
                {
                    this.AllAlarmJournalV305 = new MemoryEntity<AllAlarmJournalStructV305>("Журнал аварий", this, 0x700,
                                                                                      (ushort) chislo);
                }
                //Журнал осциллографа сгруппированный
                this.AllOscJournal = new MemoryEntity<AllOscJournalStruct>("Журнал осциллографа (весь)", this, 0x800, (ushort)chislo);
                //Журнал системы v3 весь
                this.Full1SysJournal024 = new MemoryEntity<FullSystemJournalStruct1024>("Запись журнала системы 1024", this, SYSTEM_JOURNAL_START_ADRESS, (ushort)chislo);
            }
            else
            {
                //Запись журнала аварий
                if (base.Info.VersionDouble < 3.05)
                {
                    this.AlarmJournal = new MemoryEntity<AlarmJournalRecordStruct>("Запись журнала аварий", this, 0x700,
                                                                               (ushort) chislo);
                }
                else
                {
                    this.AlarmJournalV305 = new MemoryEntity<AlarmJournalRecordStructV305>("Запись журнала аварий", this, 0x700,
                                                                               (ushort)chislo);
                }
                //Запись журнала осциллографа
                this.OscJournal = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", this, 0x800, 0x40);
                //Журнал системы v3
                this.FullSysJournal64 = new MemoryEntity<FullSystemJournalStruct64>("Запись журнала системы 64", this, SYSTEM_JOURNAL_START_ADRESS, 0x40);
            }

            // DiffLoader gets this device and does not depend on version or baud rate.
            this.DiffLoader = new DiffLoader(this);

            //Iдифф
            this.AllDiffIzero =
                new MemoryEntity<AllDiffIzeroStruct>("Данные Iдиф.", this, 0x1016, 0x40);
            //Страница ЖА
            this.SetPageJa = new MemoryEntity<OneWordStruct>("Страница ЖА", this, 0x700, 0x40);
            //Часы v3
            this.DateTime = new MemoryEntity<DateTimeStruct>("Время и дата в устройстве", this, 0x200, 0x40);
            //Запись аналоговых сигналов v3
            this.WriteStructEmulation = new MemoryEntity<WriteStructEmul>("Запись аналоговых сигналов ", this, 0x5800,
                                                                          (ushort)chislo);
            // Both emulation write layouts, with and without relay data, share the 0x5800 start.
            // The Forms getter picks EmulationFormIncludeRele from version 3.03 and EmulationForm
            // below it.
            this.WriteStructEmulationIncludeRele = new MemoryEntity<WriteStructEmulIncludeRele>("Запись аналоговых сигналов ", this, 0x5800,
                                                                          (ushort)chislo);
            //Запись нулевых аналоговых сигналов v3
            this.WriteStructEmulationNull = new MemoryEntity<WriteStructEmul>("Запись нулевых аналоговых сигналов ",
                                                                              this, 0x5800, (ushort)chislo);
            // The null variants use the same address and types as the write entities above, as
            // separate instances, so writing zeroed signals does not touch the values held by the
            // normal write entities.
            this.WriteStructEmulationNullIncludeRele = new MemoryEntity<WriteStructEmulIncludeRele>("Запись нулевых аналоговых сигналов ",
                                                                              this, 0x5800, (ushort)chislo);
            //Чтение времени и статуса эмуляции 
            this.ReadStructEmulation = base.Info.VersionDouble >= 3.02
                                           ? new MemoryEntity<ReadStructEmul>("Чтение времени и статуса эмуляции", this,
                                                                              0x5854, (ushort)chislo)
                                           : new MemoryEntity<ReadStructEmul>("Чтение времени и статуса эмуляции", this,
                                                                              0x584E, (ushort)chislo);

            //Журнал системы v3
            this.IndexSystemJournal = new MemoryEntity<OneWordStruct>("Номер журнала системы v3", this,SYSTEM_JOURNAL_START_ADRESS, (ushort)chislo);
            // SystemJournal and IndexSystemJournal both start at SYSTEM_JOURNAL_START_ADRESS: one
            // reads the records and the other reads a single word at the same start.
            this.SystemJournal = new MemoryEntity<SystemJournalStruct>("Журнал системы v3", this, SYSTEM_JOURNAL_START_ADRESS, (ushort)chislo);

            //Минимально отображаемый ток v3
            this.Imin = new MemoryEntity<OneWordStruct>("Минимально отображаемый ток V3", this, 0xFC05, (ushort)chislo);
            //Группа уставок
            this.GroupUstavki = new MemoryEntity<OneWordStruct>("Группа уставок", this, 0x400, 0x40);
            //Конфигурация 
            this.Configuration = new MemoryEntity<ConfigurationStruct>("Конфигурация устройства", this,
                                                                       0x1000,
                                                                       (ushort) chislo);
            // Both configuration layouts are always created at 0x1000, whatever the version, so
            // the caller chooses which one to read or write.
            this.ConfigurationV305 = new MemoryEntity<ConfigurationStructV305>("Конфигурация устройства", this,
                                                                       0x1000,
                                                                       (ushort)chislo);

            //Дискретная БД
            this.DiscretDataBase = new MemoryEntity<DiscretDataBaseStruct>("Дискретная БД", this,
                                                                           DISCRET_DATABASE_START_ADRESS, (ushort)chislo);
            //Аналоговая БД
            this.AnalogDataBase = new MemoryEntity<AnalogDataBaseStruct>("Аналоговая БД", this,
                                                                            ANALOG_DATABASE_START_ADRESS, (ushort)chislo);

            //База данных РПН
            this.RPNDataBase = new MemoryEntity<RPNDataBaseStruct>("База данных РПН", this, 0x420, 0x40);

            //Программа ПЛК сохранение
            this.SourceProgramStruct = new MemoryEntity<SourceProgramStruct>("SaveProgram", this, 0x4300, (ushort)chislo);
            //Программа ПЛК сигналы
            this.ProgramSignalsStruct = new MemoryEntity<LogicProgramSignals>("LoadProgramSignals", this, 0x4100, (ushort)chislo);
            //Программа ПЛК страница
            this.ProgramPageStruct = new MemoryEntity<OneWordStruct>("SaveProgrammPage", this, 0x4000, (ushort)chislo);
            //Программа ПЛК старт
            this.ProgramStartStruct = new MemoryEntity<StartStruct>("SaveProgramStart", this, 0x0E00, 0x40);

            //Стоп СПЛ
            this.StopSpl = new MemoryEntity<OneWordStruct>("Останов логической программы", this, 0x0D0C, 0x40);
            //Старт СПЛ
            this.StartSpl = new MemoryEntity<OneWordStruct>("Старт логической программы", this, 0x0D0D, 0x40);
            //Ошибки в логической программе
            this.StateSpl = new MemoryEntity<SomeStruct>("Состояние ошибок логики", this, 0x0D17, 0x40);
            // StateSpl is given explicit slots and a value buffer built from a four-word array
            // starting at 0x0D17, instead of relying only on its struct type.
            ushort[] values = new ushort[4];
            this.StateSpl.Slots = HelperFunctions.SetSlots(values, 0x0D17, 0x40);
            this.StateSpl.Values = values;
            //Конфигурация элементов графики (редактор)
            this.ElementsGE = new MemoryEntity<ElementsGE>("Конфигурация элементов графики (редактор)", this,
                                                           0x28DA, (ushort)chislo);
            //Конфигурация кнопок (редактор)
            this.ButtonsGE = new MemoryEntity<ButtonsGE>("Конфигурация кнопок (редактор)", this,
                                                           0x28D4, (ushort)chislo);

        }


        /// <summary>
        /// Sealed so that subclasses cannot skip the handler wiring below.
        /// </summary>
        public sealed override Modbus MB
        {
            get
            {
                return base.mb;
            }
            set
            {
                // A null assignment is ignored, so the current connection and its subscription
                // stay in place.
                if (value == null)
                    return;
                if (base.mb != null)
                {
                    // Detaches from the old connection first, so a device that is moved to a new
                    // Modbus object does not get replies from both.
                    base.mb.CompleteExchange -= new CompleteExchangeHandler(this.CompleteExchange);
                }
                base.mb = value;
                base.mb.CompleteExchange += new CompleteExchangeHandler(this.CompleteExchange);
            }
        }
        /// <summary>
        /// Routes replies by query name. A name matches only when it carries this device's
        /// DeviceNumber suffix, so several devices can share one connection. Every reply, matched
        /// or not, is then passed to mb_CompleteExchange.
        /// </summary>
        private void CompleteExchange(object sender, Query query)
        {
            if (query.name == "BlockConfigAndGroup" + DeviceNumber)
            {
                // Raise copies the reply into the slot passed by ref, and GetState then reads the
                // block configuration and group lock bits from its value.
                this.Raise(query, null, null, ref this._blockConfigSlot);
                GetState(_blockConfigSlot.Value);
            }
            if (query.name == "LoadDisplayInfo" + DeviceNumber)
            {
                this.Raise(query, null, null, ref this._slot);
                // Guards against a reply arriving when no dictionary exists yet, for example
                // before InitMemoryEntity has run.
                if (this.FaceSizeDictionary == null)
                {
                    this.FaceSizeDictionary = new DisplayInfoDictionary(base.Info.IsAz);
                }
                this.FaceSizeDictionary.GetDisplayInfo(_slot.Value);
            }
            if (query.name == "FaceSidePanelType" + DeviceNumber)
            {
                this.Raise(query, null, null, ref this._graphicSlot);
                // Face panel replies also go through GetState, so they overwrite both lock flags
                // from the graphic slot's words.
                GetState(_graphicSlot.Value);
            }
            // Runs after the device-specific handling, so the base handler sees slots that are
            // already updated.
            mb_CompleteExchange(sender, query);
        }

        /// <summary>
        /// Reads the block configuration slot once. The query name built here must match the one
        /// tested in CompleteExchange for the flags to be updated.
        /// </summary>
        public async Task<bool> LoadBlockConfigAndGroup() //Блок конфигурации и управления
        {
            bool result = await this.LoadSlotAsync(DeviceNumber, this._blockConfigSlot, "BlockConfigAndGroup" + this.DeviceNumber, this);
            return result;
        }

        /// <summary>
        /// Загружает версию устройства
        /// </summary>
        public override void LoadVersion(object deviceObj)
        {
            // The info slot range is set before handing off to the base loader.
            this._infoSlot = new slot(0x500, 0x520);
            base.LoadVersion(deviceObj);
        }

        public void LoadDisplayInfo()
        {
            // Starts a cyclic read of the display info slot. new TimeSpan(500) is 500 ticks, which
            // is 50 microseconds. Each reply is handled by the "LoadDisplayInfo" branch of
            // CompleteExchange.
            base.LoadSlotCycle(DeviceNumber, this._slot, "LoadDisplayInfo" + DeviceNumber, new TimeSpan(500), 10, this);
        }

        private void GetState(ushort[] value) 
        {
            try
            {
                // Takes bits 8 to 9 from the slot words. The first flag becomes
                // IsNotCanWriteConfig and the last becomes IsNotCanChangeGroup.
                bool[] tmp = Common.GetBitsArray(value, 8, 9);
                IsNotCanWriteConfig = tmp.First();
                IsNotCanChangeGroup = tmp.Last();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Инициализирут список сигналов
        /// </summary>
        public void InitDefaultList() //список сигналов
        {
            // Runs only the first time. Later calls keep the existing dictionary and do not reset
            // the StringsConfig lists again.
            if (this.DictionarySignatures == null)
            {
                this.DictionarySignatures = new DictionarySignatures(DeviceType, base.Info.Plant)
                {
                    RelaySignals = StringsConfig.DefaultRelaySignals,
                    SwitchSignals = StringsConfig.DefaultSwitchSignals,
                    VlsSignals = StringsConfig.DefaultVlsSignals,
                    ExternalDafenseSrab = StringsConfig.DefaultExternalDafenseSrab,
                    LsSignals = StringsConfig.DefaultLsSignals,
                    HflSignalsDZ = StringsConfig.DefaultHflSignalsDZ,
                    HflSignalsTZNP = StringsConfig.DefaultHflSignalsTZNP,
                    SignaturesForOsc = StringsConfig.DefaultSignaturesForOsc,
                };

                // Also resets the current signal lists held in StringsConfig to their defaults, so
                // StringsConfig and the new dictionary start from the same defaults.
                StringsConfig.RelaySignals = StringsConfig.DefaultRelaySignals;
                StringsConfig.SwitchSignals = StringsConfig.DefaultSwitchSignals;
                StringsConfig.VlsSignals = StringsConfig.DefaultVlsSignals;
                StringsConfig.ExternalDafenseSrab = StringsConfig.DefaultExternalDafenseSrab;
                StringsConfig.LsSignals = StringsConfig.DefaultLsSignals;
                StringsConfig.HflSignalsDZ = StringsConfig.DefaultHflSignalsDZ;
                StringsConfig.HflSignalsTZNP = StringsConfig.DefaultHflSignalsTZNP;
                StringsConfig.SignaturesForOsc = StringsConfig.DefaultSignaturesForOsc;
            }
        }
        
        #region [IDeviceView]

        /// <summary>
        /// The getter has side effects and rebuilds device state on every read. The steps run in
        /// order: device info, signal lists, setpoint size, then InitMemoryEntity. The AllChannels
        /// address there depends on StringsConfig.DeviceVersion, which is read only after
        /// StringsConfig.InitDeviceInfo.
        /// </summary>
        public Type[] Forms
        {
            get
            {
                //Строим карту памяти
                StringsConfig.InitDeviceInfo(this.Info);
                CommandsList.InitDeviceInfo(this.Info);
                this.InitDefaultList();

                // Group size is the FullSize of the version-matching setpoint structure, using the
                // same 1024 or 80 choice as InitMemoryEntity. It must be set before the
                // GetStartAddr helpers are used.
                this._groupSetPointSize = this.Info.VersionDouble < 3.05 ? new GroupSetpointStruct().GetStructInfo(MB.BaudeRate >= Mr7.BAUDE_RATE_MAX ? 1024 : 80).FullSize : new GroupSetpointStructV305().GetStructInfo(MB.BaudeRate >= Mr7.BAUDE_RATE_MAX ? 1024 : 80).FullSize;
                
                // Replaces every memory entity, so references taken from an earlier read of Forms
                // no longer match the device's properties.
                this.InitMemoryEntity();

                // Six forms are always offered. The conditions below add to them.
                List<Type> list = new List<Type>(6)
                {
                    typeof (Mr7OscilloscopeForm), typeof (Mr7ConfigurationForm), typeof (BSBGLEF),
                    typeof (Mr7SystemJournalForm),
                    typeof (Mr7MeasuringForm), typeof (Mr7AlarmJournalForm),
                };
                // File sharing and the full information form need an open connection in connection
                // mode.
                if (this.DeviceDlgInfo.IsConnectionMode && this.IsConnect)
                {
                    list.Add(typeof(FileSharingForm));
                    list.Add(typeof(AllInformationsDeviceForm));
                }
                if (this.Info.VersionDouble >= 3.03)
                {
                    list.Add(typeof(EmulationFormIncludeRele));
                }
                else
                {
                    list.Add(typeof(EmulationForm));
                }
                // Example: version 3.04, not connected, with a graphics editor gives the six base
                // forms, EmulationFormIncludeRele and DiagramDesignerMainForm, which is eight
                // types. Connected at 3.05 or later, the face panel form is offered: the new face
                // panel form plus the designer with the editor, or the old face panel form without
                // it.
                if (this.DeviceDlgInfo.IsConnectionMode && this.IsConnect && this.Info.VersionDouble >= 3.05)
                {
                    if (Info.HaveGraphicEditor)
                    {
                        list.Add(typeof(FaceSideDeviceNew.FaceSideDeviceNewForm));
                        list.Add(typeof(DiagramDesignerMainForm));
                    }
                    else
                    {
                        list.Add(typeof(FaceSideDevice.FaceSideDeviceForm));
                    }
                }
                else
                {
                    if (Info.HaveGraphicEditor)
                    {
                        list.Add(typeof(DiagramDesignerMainForm));
                    }
                }

                // Copies the list into an array in insertion order, so the order the forms were
                // added is kept.
                int i = 0;
                Type[] array = new Type[list.Count];

                foreach (Type item in list)
                {
                    array[i] = item;
                    i++;
                }
                return array;
            }
        }

        public List<string> Versions
        {
            get
            {
                // Firmware versions offered for this device. Only 3.05 switches to the V305
                // structures, and 3.02 and 3.03 switch the emulation address and form.
                return new List<string>(6){"3.00", "3.01", "3.02", "3.03", "3.04", "3.05"};
            }
        }

        public Type ClassType
        {
            get { return typeof(Mr7); }
        }

        public bool ForceShow
        {
            get { return false; }
        }

        public Image NodeImage
        {
            get { return SYREDOR.Forms.Properties.Resources.mr801; }
        }

        public string NodeName
        {
            get
            {
                return NODE_NAME;
            }
        }

        public INodeView[] ChildNodes
        {
            // A new empty array is returned on each call, so this node has no children.
            get { return new INodeView[0]; }
        }

        public bool Deletable
        {
            get { return true; }
        }

        #endregion [IDeviceView]

        #region [Memory Entity]

        //База данных РПН
        public MemoryEntity<RPNDataBaseStruct> RPNDataBase { get; private set; }

        #region Память загрузки конфигурации
        //Память загрузки конфигурации
        	
        //Стоп СПЛ
        public MemoryEntity<OneWordStruct> StopSpl { get; private set; }

        //Старт СПЛ
        public MemoryEntity<OneWordStruct> StartSpl { get; private set; }

        //Программа ПЛК старт
        public MemoryEntity<StartStruct> ProgramStartStruct { get; private set; }

        //Программа ПЛК сохранение
        public MemoryEntity<SourceProgramStruct> SourceProgramStruct { get; private set; }

        //Программа ПЛК сигналы
        public MemoryEntity<LogicProgramSignals> ProgramSignalsStruct { get; private set; }

        //Программа ПЛК страница
        public MemoryEntity<OneWordStruct> ProgramPageStruct { get; private set; }

        //Ошибки сохранения
        public MemoryEntity<SomeStruct> StateSpl { get; private set; }

        #endregion

        #region Emulation Struct
        //Emulation
        public MemoryEntity<WriteStructEmul> WriteStructEmulation { get; private set; }

        //EmulationNull
        public MemoryEntity<WriteStructEmul> WriteStructEmulationNull { get; private set; }

        //Emulation Include Rele
        public MemoryEntity<WriteStructEmulIncludeRele> WriteStructEmulationIncludeRele { get; private set; }

        //EmulationNull Include Rele
        public MemoryEntity<WriteStructEmulIncludeRele> WriteStructEmulationNullIncludeRele { get; private set; }

        //Чтение времени и состояния эмуляции
        public MemoryEntity<ReadStructEmul> ReadStructEmulation { get; private set; }
        #endregion

        #region Осциллографы v3
        //Настройки загрузки конкретных каналов осциллографа
        public CurrentOptionsLoader CurrentOptionsLoaderAj { get; private set; }

        //Настройки загрузки конкретных каналов осциллографа
        public CurrentOptionsLoader CurrentOptionsLoaderOsc { get; private set; }

        //Настройки загрузки конкретных каналов осциллографа для версии 3.05
        public CurrentOptionsLoaderV305 CurrentOptionsLoaderAjV305 { get; private set; }

        //Настройки загрузки конкретных каналов осциллографа для версии 3.05
        public CurrentOptionsLoaderV305 CurrentOptionsLoaderOscV305 { get; private set; }

        //Минимально отображаемый ток
        public MemoryEntity<OneWordStruct> Imin { get; private set; }

        //Время и дата
        public MemoryEntity<DateTimeStruct> DateTime { get; private set; }

        //Активная группа уставок
        public MemoryEntity<OneWordStruct> GroupUstavki { get; private set; }

        //Дискретная БД
        public MemoryEntity<DiscretDataBaseStruct> DiscretDataBase { get; private set; }

        //Аналоговая БД
        public MemoryEntity<AnalogDataBaseStruct> AnalogDataBase { get; private set; }

        //Записи журнала системы
        public MemoryEntity<SystemJournalStruct> SystemJournal { get; private set; }

        //Номер перезаписываемой записи журнала системы v3
        public MemoryEntity<OneWordStruct> IndexSystemJournal { get; private set; }

        //Журнал системы v3 весь 1024
        public MemoryEntity<FullSystemJournalStruct1024> Full1SysJournal024 { get; private set; }

        //Журнал системы v3 весь 64
        public MemoryEntity<FullSystemJournalStruct64> FullSysJournal64 { get; private set; }

        //Журнал осциллографа
        public MemoryEntity<OscJournalStruct> OscJournal { get; private set; }

        //Индекс журнала осциллографа v3
        public MemoryEntity<OneWordStruct> RefreshOscJournal { get; private set; }

        //Страницы сигналов
        public MemoryEntity<OscPage> OscPage { get; private set; }

        //Журнал осциллографа весь v3
        public MemoryEntity<AllOscJournalStruct> AllOscJournal { get; private set; }

        //Индекс страницы сигналов
        public MemoryEntity<OneWordStruct> SetOscStartPage { get; private set; }

        //Настройки осциллографа
        public MemoryEntity<OscSettintsStruct> OscOptions { get; private set; }

        //Каналы осциллографа v3 все
        public MemoryEntity<OscopeAllChannelsStruct> AllChannels { get; private set; }
        #endregion

        #region Конфигурация
        //Конфигурация
        public MemoryEntity<ConfigurationStruct> Configuration { get; private set; }

        //Конфигурация
        public MemoryEntity<ConfigurationStructV305> ConfigurationV305 { get; private set; }

        //Словарь с сигнатурами
        public DictionarySignatures DictionarySignatures { get; private set; }

        #endregion

        #region Уставки

        //Уставки измерений v3
        public MemoryEntity<MeasureTransStruct> MeasureTrans { get; private set; }

        //Уставки измерений v3.05 
        public MemoryEntity<MeasureTransStructV305> MeasureTransV305 { get; private set; }

        //Загрузчик дифф. защит
        public DiffLoader DiffLoader { get; private set; }

        //Все дифф. защиты
        public MemoryEntity<AllDiffIzeroStruct> AllDiffIzero { get; private set; }


        #endregion

        #region Журналы
        //Журнал аварий весь v3
        public MemoryEntity<AllAlarmJournalStruct> AllAlarmJournal { get; private set; }

        //Журнал аварий весь v3.05
        public MemoryEntity<AllAlarmJournalStructV305> AllAlarmJournalV305 { get; private set; }

        //Журнал аварий v3
        public MemoryEntity<AlarmJournalRecordStruct> AlarmJournal { get; private set; }

        //Журнал аварий v3 v3.05
        public MemoryEntity<AlarmJournalRecordStructV305> AlarmJournalV305 { get; private set; }
        #endregion

        //Страница ЖА
        public MemoryEntity<OneWordStruct> SetPageJa { get; private set; }
        
        #region Редактор схем
        //Конфигурация элементов графики (редактор схем)
        public MemoryEntity<ElementsGE> ElementsGE { get; private set; }
        //Конфигурация кнопок (редактор схем)
        public MemoryEntity<ButtonsGE> ButtonsGE { get; private set; }
        #endregion

        #endregion [Memory Entity]

        /// <summary>
        /// Start address of a group's measuring parameters. With no DeviceVersion it returns the
        /// group 0 address whatever group is asked for. Example: version 3.04 with a group size of
        /// 1338 and group 2 gives 0x14FE + 2676 = 0x1F72. The cast truncates the sum to 16 bits.
        /// </summary>
        public ushort GetStartAddrMeasTrans(int group)
        {
             return string.IsNullOrEmpty(this.DeviceVersion)
                 ? MEASURE_START_ADDRESS
                 : (ushort) (this.Info.VersionDouble < 3.05
                                 ? MEASURE_START_ADDRESS + (this._groupSetPointSize*group)
                                 : MEASURE_START_ADDRESS_V305 + (this._groupSetPointSize*group));
        }

        /// <summary>
        /// Start of a group's setpoint block, based at 0x1000 like the Configuration entities.
        /// Example: a size of 1338 and group 1 gives 0x1000 + 1338 = 0x153A. With no DeviceVersion
        /// it always gives 0x1000.
        /// </summary>
        public ushort GetStartAddrDiff(int group)
        {
            return string.IsNullOrEmpty(this.DeviceVersion)
                       ? (ushort)0x1000
                       : (ushort) (0x1000 + (this._groupSetPointSize*group));
        }
    }
}
