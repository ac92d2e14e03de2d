/*
 * Describes one protection device reached over Modbus as a set of MemoryEntity windows, each fixed
 * to a register start address. The Modbus constructor stores the connection first, then calls
 * InitAddr to build the windows. The Forms getter turns the device version into a number, picks
 * the editor form set and creates the version-specific configuration window. The MB setter
 * subscribes to exchange completion, so the write started by ConfirmConstraint is reported back
 * through ConfigWriteOk or ConfigWriteFail. LoadVersion picks the size of the info block before
 * the base class reads it.
 */
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.FreeLogicStructures;
using SYREDOR.Forms.Properties;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using SYREDOR.MR901.Big.AlarmJournal;
using SYREDOR.MR901.Big.Configuration;
using SYREDOR.MR901.Big.Configuration.Structures.Osc;
using SYREDOR.MR901.Big.Measuring;
using SYREDOR.MR901.Big.Osc;
using SYREDOR.MR901.Old.AlarmJournal;
using SYREDOR.MR901.Old.AlarmJournal.Structures;
using SYREDOR.MR901.Old.Configuration;
using SYREDOR.MR901.Old.Configuration.Structures;
using SYREDOR.MR901.Old.Configuration.Structures.Connections;
using SYREDOR.MR901.Old.Configuration.Structures.Osc;
using SYREDOR.MR901.Old.ConfigurationV203;
using SYREDOR.MR901.Old.ConfigurationV203.Structures;
using SYREDOR.MR901.Old.HelpClasses;
using SYREDOR.MR901.Old.Measuring;
using SYREDOR.MR901.Old.Measuring.Structures;
using SYREDOR.MR901.Old.Osc;
using SYREDOR.MR901.Old.Osc.Structures;
using SYREDOR.MR901.Old.SystemJournal;
using Unicon.Common.Connection;
using Unicon.Common.Connection.Queries;
using SYREDOR.MR901.Old.BSBGL;
using SYREDOR.MR901.Big.Configuration.Structures;
using Type = System.Type;

namespace SYREDOR.MR901
{
    /// <summary>
    /// Device model that exposes the register windows, the form list and the version list, and acts
    /// as a tree node.
    /// </summary>
    public class Mr901Device : Device, IDeviceView, INodeView, IDeviceVersion
    {
        #region [Const]

        /// <summary>
        /// These are register start addresses. CURRENT_CONNECTIONS, ANALOG and DISCRET are passed
        /// to MemoryEntity without a cast, which compiles because a constant int inside the ushort
        /// range converts implicitly.
        /// </summary>
        private const int SYSTEM_JOURNAL_START_ADRESS = 0x600; // Начало журнала системы
        private const int ALARM_JOURNAL_START_ADRESS = 0x700; // Начало журнала аварий
        private const int OSC_JOURNAL_START_ADRESS = 0x800; // Начало журнала осциллографа
        private const int DISCRET_DATABASE_START_ADRESS = 0xD00; // Начало базы дискретных данных
        private const int ANALOG_DATABASE_START_ADRESS = 0xE00; // Начало базы аналоговых данных
        private const int CURRENT_CONNECTIONS_START_ADRESS = 0x1028; // Начало токов присоединений
        private const int OSC_OPTIONS_START_ADRESS = 0x5A0; //Начало настроек осциллографа

        /// <summary>
        /// Raised only from mb_CompleteExchange, for the query named "MR901ConfirmConfig" plus the
        /// device number.
        /// </summary>
        public event Action ConfigWriteOk;
        public event Action ConfigWriteFail;

        /// <summary>
        /// These range strings are listed first in Versions, and the Forms getter rewrites them to
        /// "1.03" and "2.00" in Info.Version.
        /// </summary>
        private const string LOW_VERSION = "1.00 - 1.03";
        private const string HIGH_VERSION = "2.00 - 2.02";
        #endregion [Const]


        #region [Property]

        /// <summary>
        /// База аналоговых величин
        /// </summary>
        public MemoryEntity<AnalogDataBaseStruct> AnalogDataBase { get; private set; }

        /// <summary>
        /// База дискретных величин
        /// </summary>
        public MemoryEntity<DiscretDataBaseStruct> DiscretDataBase { get; private set; }


        #region [Device Informaton]

        /// <summary>
        /// Номера присоединений - формат,буфер обмена
        /// </summary>
        public MemoryEntity<AllConnectionStruct> ConnectionsMeasuring { get; private set; }

        /// <summary>
        /// чтение даты и времени
        /// </summary>
        public MemoryEntity<DateTimeStruct> DateAndTime { get; private set; }

        #endregion [Device Informaton]
        #region [Oscilloscope]


        /// <summary>
        /// Shares address 0x800 with OscJournal, so it reaches the same registers through a
        /// different structure.
        /// </summary>
        public MemoryEntity<JournalRefreshStruct> RefreshOscJournal { get; private set; }
       

        /// <summary>
        /// Журнал осцилографа
        /// </summary>
        public MemoryEntity<OscJournalStruct> OscJournal { get; private set; }

        /// <summary>
        /// Настройки осцилографа
        /// </summary>
        public MemoryEntity<OscOptionsStruct> OscOptions { get; private set; }

        /// <summary>
        /// Страница осцилограммы
        /// </summary>
        public MemoryEntity<OscPage> OscPage { get; private set; }

        /// <summary>
        /// Установка номера стартовой страницы 
        /// </summary>
        public MemoryEntity<SetOscStartPageStruct> SetOscStartPage { get; private set; }

        /// <summary>
        /// Built in InitAddr on top of ConnectionsAlarmJournal, not ConnectionsMeasuring, although
        /// both point at 0x1028.
        /// </summary>
        public CurrentOptionsLoader CurrentOptionsLoader { get; private set; }

        /// <summary>
        /// All channel settings are read from 0x10FE. OscilloscopeSettings reads from 0x108C.
        /// </summary>
        public MemoryEntity<OscilloscopeSettingsBigStruct213> AllChannels { get; private set; }
        public MemoryEntity<OscilloscopeSettingsStruct> OscilloscopeSettings { get; private set; }
        /// <summary>
        /// Shares address 0x600 with SystemJournal.
        /// </summary>
        public MemoryEntity<OneWordStruct> RefreshSystemJournal { get; private set; }
        public MemoryEntity<SystemJournalStruct> SystemJournal { get; private set; }

        #endregion [Oscilloscope]
        #region [Journals]

        /// <summary>
        /// Shares address 0x700 with AlarmJournal.
        /// </summary>
        public MemoryEntity<JournalRefreshStruct> RefreshAlarmJournal { get; private set; }
        /// <summary>
        /// Журнал аварий
        /// </summary>
        public MemoryEntity<AlarmJournalRecordStruct> AlarmJournal { get; private set; }
        /// <summary>
        /// A separate window over the same 0x1028 block as ConnectionsMeasuring, so the alarm
        /// journal and the measuring view keep their own copies.
        /// </summary>
        public MemoryEntity<AllConnectionStruct> ConnectionsAlarmJournal { get; private set; }
        #endregion [Journals]

        /// <summary>
        /// Конфигурация
        /// </summary>
        public MemoryEntity<ConfigurationStruct> Configuration { get; private set; }

        /// <summary>
        /// Points at the same 0x1000 block as Configuration. The version band chosen in Forms
        /// decides which form, and so which layout, is used.
        /// </summary>
        public MemoryEntity<ConfigurationStructV203> ConfigurationV203 { get; private set; }


        /// <summary>
        /// InitAddr does not create these two. They stay null until the Forms getter runs with a
        /// version of 2.1 or higher, and only the one matching that version is set.
        /// </summary>
        public MemoryEntity<ConfigurationStructBigV210> ConfigurationBigV210 { get; private set; }
        public MemoryEntity<ConfigurationStructBigV213> ConfigurationBigV213 { get; private set; }

        public MemoryEntity<ProgramPageStruct> ProgramPage { get; private set; }

        public MemoryEntity<StartStruct> ProgramStartStruct { get; private set; }

        public MemoryEntity<ProgramSignalsStruct> ProgramSignalsStruct { get; private set; }

        public MemoryEntity<SourceProgramStruct> SourceProgramStruct { get; private set; }

        #endregion [Property]


        /// <summary>
        /// Calls neither InitAddr nor the MB setter, so every MemoryEntity property stays null
        /// after this constructor.
        /// </summary>
        public Mr901Device()
        {
            HaveVersion = true;
            
        }

        public Mr901Device(Modbus mb)
        {
            // MB is set before InitAddr, and its setter subscribes the completion handler.
            this.MB = mb;
            InitAddr();
            HaveVersion = true;
        }

        private void InitAddr()
        {
            #region [Journal]

            // The refresh window below starts at the same address with a one-word structure, so it
            // works on the first word of the journal block.
            SystemJournal = new MemoryEntity<SystemJournalStruct>("Журнал системы", this,
                (ushort)SYSTEM_JOURNAL_START_ADRESS, 64);
            RefreshSystemJournal = new MemoryEntity<OneWordStruct>("Обновление журнала системы", this,
                (ushort)SYSTEM_JOURNAL_START_ADRESS, 64);

            AlarmJournal = new MemoryEntity<AlarmJournalRecordStruct>("Журнал аварий", this,
                (ushort)ALARM_JOURNAL_START_ADRESS, 64); //список структур журнала аварий
            RefreshAlarmJournal = new MemoryEntity<JournalRefreshStruct>("Обновление журнала аварий", this,
                (ushort)ALARM_JOURNAL_START_ADRESS, 64);
            ConnectionsAlarmJournal = new MemoryEntity<AllConnectionStruct>(
                "Токи присоединений для ЖА", this, (ushort)CURRENT_CONNECTIONS_START_ADRESS, 64);

            #endregion [Journal]
            #region [Configuration]

            // Configuration and ConfigurationV203 both start at 0x1000 and differ only in their
            // structure layout.
            Configuration =
                new MemoryEntity<ConfigurationStruct>("Конфигурация", this, 0x1000, 64);

            ConfigurationV203 = new MemoryEntity<ConfigurationStructV203>("Конфигурация v2.03 и выше", this, 0x1000, 64);
            #endregion [Configuration]

            #region [Targets & Measure]

            // Uses the same 0x1028 block as ConnectionsAlarmJournal but is a separate instance.
            ConnectionsMeasuring = new MemoryEntity<AllConnectionStruct>(
                "Токи присоединений для измерений", this, CURRENT_CONNECTIONS_START_ADRESS, 64);
            AnalogDataBase = new MemoryEntity<AnalogDataBaseStruct>(
                "Аналоговая БД", this, ANALOG_DATABASE_START_ADRESS, 64);
            DiscretDataBase = new MemoryEntity<DiscretDataBaseStruct>(
                "Дискретная БД", this, DISCRET_DATABASE_START_ADRESS, 64);

            #endregion [Targets]

            #region [Info]

            DateAndTime = new MemoryEntity<DateTimeStruct>("DateAndTime", this, 0x200, 64);

            #endregion [Info]

            #region [Oscillogramm]

            OscJournal = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", this,
                (ushort)OSC_JOURNAL_START_ADRESS, 64); // Список структур журнала осцилографа
            OscOptions = new MemoryEntity<OscOptionsStruct>("Настройки осциллографа", this,
                (ushort)OSC_OPTIONS_START_ADRESS, 64);
            // OscPage and SetOscStartPage both use 0x900. The start-page number and the page data
            // go through the same address.
            OscPage = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x0900, 64);
            SetOscStartPage =
                new MemoryEntity<SetOscStartPageStruct>("Установка стартовой страницы осциллограммы", this, 0x900, 64);

            RefreshOscJournal = new MemoryEntity<JournalRefreshStruct>("Обновление журнала осциллографа", this,
                (ushort)OSC_JOURNAL_START_ADRESS, 64);
            OscilloscopeSettings = new MemoryEntity<OscilloscopeSettingsStruct>("Уставки осциллографа", this, 0x108C,
                64);
            AllChannels = new MemoryEntity<OscilloscopeSettingsBigStruct213>("Все каналы осциллографа", this, 0x10FE,
                64);
            // Must come after ConnectionsAlarmJournal is assigned, or the loader would get null.
            CurrentOptionsLoader = new CurrentOptionsLoader(ConnectionsAlarmJournal);

            #endregion [Oscillogramm]

            #region [FreeLogic]

            SourceProgramStruct = new MemoryEntity<SourceProgramStruct>("SaveProgram", this,
                0x4300, 64);
            // Start address 0x0E00 is the same value as ANALOG_DATABASE_START_ADRESS.
            ProgramStartStruct = new MemoryEntity<StartStruct>("SaveProgramStart", this,
                0x0E00, 64);
            ProgramSignalsStruct = new MemoryEntity<ProgramSignalsStruct>("LoadProgramSignals_", this,
                0x4100, 64);
            ProgramPage = new MemoryEntity<ProgramPageStruct>("SaveProgrammPage", this,
                0x4000, 64);
            #endregion [FreeLogic]
        }

        /// <summary>
        /// Each read has side effects. It may rewrite Info.Version, it sets Strings.Version and,
        /// for 2.1 and up, Strings.DeviceType, and it creates a new configuration window. Reading
        /// it twice replaces that window.
        /// </summary>
        public Type[] Forms
        {
            get
            {
                // The two range strings are turned into single versions, "1.03" and "2.00", before
                // the version is converted to a number.
                if (this.Info.Version == LOW_VERSION)
                    this.Info.Version = "1.03";
                else if (this.Info.Version == HIGH_VERSION)
                    this.Info.Version = "2.00";

                // The number comes from DeviceVersion through Common.VersionConverter. It is
                // stored in Strings.Version so other code can read it.
                double ver = Common.VersionConverter(this.DeviceVersion);
                Strings.Version = ver;

                // The checks below pick exactly one window. For example, 2.12 is below 2.13 and
                // creates ConfigurationBigV210, while 2.13 creates ConfigurationBigV213. Both use
                // 0x1000.
                if (ver >= 2.1)
                {
                    Strings.DeviceType = this.DevicePlant;
                    if (ver < 2.13)
                    {
                        ConfigurationBigV210 = new MemoryEntity<ConfigurationStructBigV210>("Конфигурация от вер. 2.10", this, 0x1000, 64);
                    }
                    if (ver >= 2.13)
                    {
                        ConfigurationBigV213 = new MemoryEntity<ConfigurationStructBigV213>("Конфигурация от вер. 2.13", this, 0x1000, 64);
                    }
                    return new Type[] { typeof(BSBGLEF), typeof(Mr901AlarmJournalBigForm), typeof(Mr901BigConfigurationForm), typeof(Mr901MeasuringBigForm),typeof(OscilloscopeNewForm), typeof(Mr901SystemJournalForm), };

                }
                // The band from 2.03 up to, but not including, 2.1 (for example 2.05) keeps the
                // old alarm journal, measuring and oscilloscope forms and swaps in the V203
                // configuration form.
                if (ver >= 2.03 && ver < 2.1)
                {
                    return new Type[] { typeof(BSBGLEF), typeof(Mr901AlarmJournalForm), typeof(Mr901ConfigurationFormV203), typeof(Mr901MeasuringForm),typeof(Mr901OscilloscopeForm), typeof(Mr901SystemJournalForm), };
                }
                // Any other value, such as 1.03 or 2.00 after the rewrite above, gets the oldest
                // configuration form.
                return new Type[] { typeof(BSBGLEF), typeof(Mr901AlarmJournalForm), typeof(Mr901ConfigurationForm), typeof(Mr901MeasuringForm), typeof(Mr901OscilloscopeForm), typeof(Mr901SystemJournalForm), };



            }
        }

        /// <summary>
        /// Builds a new list on each read. The two range strings come first, followed by the single
        /// versions from 2.03 to 2.13.
        /// </summary>
        public List<string> Versions
        {
            get
            {
                return new List<string>
                    {
                        LOW_VERSION, HIGH_VERSION, "2.03", "2.04", "2.05", "2.06","2.10","2.11","2.12","2.13"
                    };
            }
        }

        #region [INodeView]


        [XmlIgnore]
        [Browsable(false)]
        public Type ClassType => typeof(Mr901Device);

        [XmlIgnore]
        [Browsable(false)]
        public bool ForceShow => false;

        [XmlIgnore]
        [Browsable(false)]
        public Image NodeImage => Resources.mrBig;

        [Browsable(false)]
        public string NodeName => "МР901 (до в.2.13)";

        [XmlIgnore]
        [Browsable(false)]
        public INodeView[] ChildNodes => new INodeView[] { };

        [XmlIgnore]
        [Browsable(false)]
        public bool Deletable => true;
        #endregion [INodeView]

        /// <summary>
        /// The TypeConverter attribute gives the connection an expandable view in property grids.
        /// XmlIgnore keeps it out of XML serialization.
        /// </summary>
        [XmlIgnore]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public sealed override Modbus MB {
            get => this.mb;
            // Assigning a non-null connection subscribes mb_CompleteExchange to its
            // CompleteExchange. A null value stores null and subscribes nothing.
            set
            {
                this.mb = value;
                if (null != this.mb)
                    this.mb.CompleteExchange += this.mb_CompleteExchange;
            }
        }

        /// <summary>
        /// Handles every completed query. Only the one whose name matches the string built in
        /// ConfirmConstraint for this device number raises the events. The base handler still runs
        /// for all queries.
        /// </summary>
        private void mb_CompleteExchange(object sender, Query query)
        {
            if ("MR901ConfirmConfig" + this.DeviceNumber == query.name)
            {
                // A fail value of zero means the exchange succeeded. Any non-zero value raises
                // ConfigWriteFail.
                if (query.fail == 0)
                {
                    ConfigWriteOk?.Invoke();
                }
                else
                {
                    ConfigWriteFail?.Invoke();
                }
            }
            base.mb_CompleteExchange(sender,query);
        }

        /// <summary>
        /// Sets the info slot before the base load, so the base reads the larger 0x500–0x520 range
        /// from version 2.1 and the shorter 0x500–0x510 range below it. For example, 2.05 uses
        /// 0x510.
        /// </summary>
        public override void LoadVersion(object deviceObj)
        {
            if (Common.VersionConverter(DeviceVersion) >= 2.1)
            {
                this._infoSlot = new slot(0x500, 0x520);
                base.LoadVersion(deviceObj);
            }
            else
            {
                this._infoSlot = new slot(0x500, 0x510);
                base.LoadVersion(deviceObj);
            }
        }

        /// <summary>
        /// Sets a bit at 0xD00, the same address as the discrete database, under a query name that
        /// contains the device number. mb_CompleteExchange matches that name to report the outcome.
        /// </summary>
        public void ConfirmConstraint()
        {
            this.SetBit(this.DeviceNumber, 0xD00, true, "MR901ConfirmConfig" + this.DeviceNumber, this);
        }
    }
}
