/*
 * Represents one MR550 device: it creates typed memory entities bound to numeric device addresses,
 * exposes them through read-only properties for the forms, and describes itself as a tree node.
 * Only the constructor that takes a Modbus connection builds the entities, and it assigns the
 * connection first. Both configuration methods set the same device bit and differ only in the
 * value written. The Forms property converts DeviceVersion to a number, and the result picks
 * either the version-1 or version-2 configuration and oscilloscope forms.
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
using SYREDOR.Forms.Properties;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR550.Version1.Configuration.Structures;
using SYREDOR.MR550.Version2.AlarmJournal.Structures;
using SYREDOR.MR550.Version2.Configuration.Structures;
using SYREDOR.MR550.Version2.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR550.Version2.Measuring.Structures;
using SYREDOR.MR550.Version2.Osc.Structures;
using SYREDOR.MR550.Version2.SystemJournal.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MR550
{
    public class Mr550Device : Device, IDeviceView, INodeView, IDeviceVersion
    {
        /// <summary>
        /// Several entities share the value 0x1000: both configuration structs, both
        /// voltage-parameter structs, _measureTrans and _measureTransAj. Each reads or writes that
        /// area through its own struct layout, so the one that matches the device version must be
        /// used.
        /// </summary>
        private MemoryEntity<ConfigurationStructV2> _configuration;
        private MemoryEntity<ConfigurationStructV1> _configurationV1;
        private MemoryEntity<SystemJournalStruct> _systemJournal;
        private MemoryEntity<AlarmJournalStruct> _alarmRecord;
        private MemoryEntity<MeasureTransStruct> _measureTransAj;
        private MemoryEntity<SourceProgramStruct> _sourceProgramStruct;
        private MemoryEntity<StartStruct> _programStartStruct;
        private MemoryEntity<ProgramStorageStruct> _programStorageStruct;
        private MemoryEntity<ProgramSignalsStruct> _programSignalsStruct;
        private MemoryEntity<MeasureTransStruct> _voltageConfiguration;
        private MemoryEntity<SYREDOR.MR550.Version1.Configuration.Structures.MeasuringTransformer.MeasureTransStruct> _voltageConfigurationV1;
        private MemoryEntity<OscJournalStruct> _oscJournal;
        /// <summary>
        /// Shares 0x0800 with _oscJournal and uses a one-word struct, so it touches the same area
        /// as the journal but only one word of it.
        /// </summary>
        private MemoryEntity<OneWordStruct> _refreshOscJournal;
        /// <summary>
        /// Shares 0x0900 with _oscPage: a one-word entity and a full-page entity over the same
        /// area.
        /// </summary>
        private MemoryEntity<OneWordStruct> _setStartPage;
        private MemoryEntity<OscPage> _oscPage;
        private MemoryEntity<DateTimeStruct> _dateTime;
        private MemoryEntity<DiscretDataBaseStruct> _discretDataBase;
        private MemoryEntity<AnalogDataBaseStruct> _analogDataBase;
        private MemoryEntity<MeasureTransStruct> _measureTrans;
        private MemoryEntity<GroupSetpointBaseStruct> _groupSetpointBase;

        /// <summary>
        /// These accessors return the fields directly, so each returns null when the device was
        /// built with the parameterless constructor, because only InitMemoryEntity assigns the
        /// fields.
        /// </summary>
        public MemoryEntity<ProgramStorageStruct> ProgramStorageStruct
        {
            get { return this._programStorageStruct; }
        }

        public MemoryEntity<StartStruct> ProgramStartStruct
        {
            get { return this._programStartStruct; }
        }

        public MemoryEntity<ProgramSignalsStruct> ProgramSignalsStruct
        {
            get { return this._programSignalsStruct; }
        }

        public MemoryEntity<SourceProgramStruct> SourceProgramStruct
        {
            get { return this._sourceProgramStruct; }
        }

        public MemoryEntity<SYREDOR.MR550.Version1.Configuration.Structures.MeasuringTransformer.MeasureTransStruct> VoltageConfigurationV1
        {
            get { return this._voltageConfigurationV1; }
        }

        public MemoryEntity<DiscretDataBaseStruct> DiscretDataBase
        {
            get { return this._discretDataBase; }
        }

        public MemoryEntity<DateTimeStruct> DateAndTime
        {
            get { return this._dateTime; }
        }
        public MemoryEntity<AnalogDataBaseStruct> AnalogDataBase
        {
            get { return this._analogDataBase; }
        }
        public MemoryEntity<MeasureTransStruct> MeasureTrans
        {
            get { return this._measureTrans; }
        }

        public MemoryEntity<SYREDOR.MR550.Version2.AlarmJournal.Structures.AlarmJournalStruct> AlarmRecord
        {
            get { return this._alarmRecord; }
        }

        public MemoryEntity<MeasureTransStruct> MeasureTransAj
        {
            get { return this._measureTransAj; }
        }

        public MemoryEntity<SYREDOR.MR550.Version2.SystemJournal.Structures.SystemJournalStruct> SystemJournal
        {
            get { return this._systemJournal; }
        }

        public MemoryEntity<OscJournalStruct> OscJournal
        {
            get { return this._oscJournal; }
        }

        public MemoryEntity<OneWordStruct> RefreshOscJournal
        {
            get { return this._refreshOscJournal; }
        }

        public MemoryEntity<OneWordStruct> SetStartPage
        {
            get { return this._setStartPage; }
        }
        public MemoryEntity<OscPage> OscPage
        {
            get { return this._oscPage; }
        }

        public MemoryEntity<MeasureTransStruct> VoltageConfiguration
        {
            get { return this._voltageConfiguration; }
        }

        public MemoryEntity<ConfigurationStructV2> Configuration
        {
            get { return this._configuration; }
        }

        public MemoryEntity<ConfigurationStructV1> ConfigurationV1
        {
            get { return this._configurationV1; }
        }

        public MemoryEntity<GroupSetpointBaseStruct> GroupSetpointBase
        {
            get { return this._groupSetpointBase; }
        }

        /// <summary>
        /// Sets HaveVersion but neither MB nor any memory entity, so every entity property stays
        /// null after this constructor.
        /// </summary>
        public Mr550Device()
        {
            this.HaveVersion = true;
        }

        /// <summary>
        /// MB is assigned before InitMemoryEntity, so the entities, which each receive this device,
        /// are created on a device that already holds its connection.
        /// </summary>
        public Mr550Device(Modbus mb)
        {
            this.MB = mb;
            this.HaveVersion = true;
            this.InitMemoryEntity();
        }

        [XmlIgnore]
        [TypeConverter(typeof(RussianExpandableObjectConverter))]
        public override Modbus MB
        {
            // The getter reads the inherited mb field while the setter goes through base.MB, so a
            // value set here is read back through whatever the base setter stores. XmlIgnore keeps
            // the connection out of XML serialization, and the converter controls how it appears
            // as an expandable property.
            get => this.mb;
            set => base.MB = value;
        }

        #region [IDeviceVersion Members]
        /// <summary>
        /// A new list is built on each access, so changes made by a caller do not carry over to the
        /// next read.
        /// </summary>
        public List<string> Versions => new List<string>
        {
            "1.0", "1.01", "1.02", "1.03"
        };
        #endregion [IDeviceVersion Members]

        #region [Memory Entity]
        /// <summary>
        /// For each entity, the first argument is a caption string, the second is this device as
        /// owner, and the third is the numeric value that places it in device memory. Only the
        /// Modbus constructor calls this method, and a second call would replace all twenty
        /// entities with new instances.
        /// </summary>
        private void InitMemoryEntity()
        {
            this._configuration = new MemoryEntity<SYREDOR.MR550.Version2.Configuration.Structures.ConfigurationStructV2>("Конфигурация", this, 0x1000);
            this._configurationV1 = new MemoryEntity<SYREDOR.MR550.Version1.Configuration.Structures.ConfigurationStructV1>("КонфигурацияV1", this, 0x1000);
            this._oscJournal = new MemoryEntity<OscJournalStruct>("Журнал Осц", this, 0x0800);
            this._refreshOscJournal = new MemoryEntity<OneWordStruct>("Сброс Журнала Осц", this, 0x0800);
            this._setStartPage = new MemoryEntity<OneWordStruct>("Установка страницы осциллографа", this, 0x0900);
            this._oscPage = new MemoryEntity<OscPage>("Чтение страницы осциллографа", this, 0x0900);
            this._voltageConfiguration = new MemoryEntity<MeasureTransStruct>("Параметры напряжений", this, 0x1000);
            this._voltageConfigurationV1 = new MemoryEntity<SYREDOR.MR550.Version1.Configuration.Structures.MeasuringTransformer.MeasureTransStruct>("Параметры напряженийV1", this, 0x1000);
            this._systemJournal = new MemoryEntity<SYREDOR.MR550.Version2.SystemJournal.Structures.SystemJournalStruct>("ЖС", this, 0x2000);
            this._dateTime = new MemoryEntity<DateTimeStruct>("DateAndTime", this, 0x0200);
            this._discretDataBase = new MemoryEntity<DiscretDataBaseStruct>("Дискретная БД", this, 0x1800);
            this._analogDataBase = new MemoryEntity<AnalogDataBaseStruct>("Аналоговая БД", this, 0x1900);
            this._groupSetpointBase = new MemoryEntity<GroupSetpointBaseStruct>("Группа уставок", this, 0x0400);
            this._measureTrans = new MemoryEntity<MeasureTransStruct>("Параметры измерений", this, 0x1000);
            this._alarmRecord = new MemoryEntity<SYREDOR.MR550.Version2.AlarmJournal.Structures.AlarmJournalStruct>("ЖА", this, 0x2800);
            this._measureTransAj = new MemoryEntity<SYREDOR.MR550.Version2.Configuration.Structures.MeasuringTransformer.MeasureTransStruct>("Параметры измерений ЖА", this, 0x1000);
            // The four program entities use their own values, 0xB000, 0x0001, 0xC000 and 0xA000,
            // and none of them is shared with the configuration entities.
            this._sourceProgramStruct = new MemoryEntity<SourceProgramStruct>("SaveProgram", this, 0xB000);
            this._programStartStruct = new MemoryEntity<StartStruct>("SaveProgramStart", this, 0x0001);
            this._programStorageStruct = new MemoryEntity<ProgramStorageStruct>("SaveLoadProgramStorage", this, 0xC000);
            this._programSignalsStruct = new MemoryEntity<ProgramSignalsStruct>("LoadProgramSignals", this, 0xA000);
        }

        /// <summary>
        /// Writes true to bit 0x00 at this device's number. ReadConfiguration writes false to the
        /// same bit, so the bit value is the only difference between the two requests.
        /// </summary>
        public void WriteConfiguration()
        {
            this.SetBit(this.DeviceNumber, 0x00, true, "МР550 запрос подтверждения", this);
        }

        public void ReadConfiguration()
        {
            this.SetBit(this.DeviceNumber, 0x00, false, "МР550 запрос обновления", this);
        }
        #endregion [Memory Entity]

        #region [INodeView Members]
        [XmlIgnore]
        [Browsable(false)]
        public Type ClassType
        {
            get => typeof(Mr550Device);
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool ForceShow
        {
            get => false;
        }

        [XmlIgnore]
        [Browsable(false)]
        public Image NodeImage
        {
            // The image comes from the SYREDOR.Forms.Properties resources imported at the top of
            // the file, not from the AssemblyResources class.
            get => Resources.mr550;
        }

        [Browsable(false)]
        public string NodeName
        {
            get => "МР550";
        }

        [XmlIgnore]
        [Browsable(false)]
        public INodeView[] ChildNodes
        {
            // A new empty array is returned on each access, so this node never has child nodes in
            // the tree.
            get => new INodeView[] { };
        }

        [XmlIgnore]
        [Browsable(false)]
        public bool Deletable
        {
            // Always true, so the node can be removed from the tree.
            get => true;
        }
        #endregion [INodeView Members]
        #region [IDeviceView Members]

        /// <summary>
        /// Both arrays list the same first four form types, including the version-2 measuring and
        /// journal forms. Only the configuration and oscilloscope forms differ between the two
        /// branches.
        /// </summary>
        public Type[] Forms
        {
            get
            {
                // The threshold is applied to the converted number, not to the string. For
                // example, a converted value of 1.0 selects the version-1 forms, while a converted
                // value of 1.02 falls into the else branch.
                double version = Common.VersionConverter(this.DeviceVersion);
                if (version <= 1)
                {
                    return new Type[]
                    {
                        typeof(BSBGL.BSBGLEF),
                        typeof(Version2.Measuring.Mr550MeasuringForm),
                        typeof(Version2.SystemJournal.Mr550SystemJournalForm),
                        typeof(Version2.AlarmJournal.Mr550AlarmJournalForm),
                        typeof(Version1.Configuration.Mr550ConfigurationFormV1),
                        typeof(Version1.Osc.Mr550OscilloscopeFormV1)
                    };
                }
                else
                {
                    // Any converted value above 1 reaches this branch, which returns the version-2
                    // configuration form and the oscilloscope form from the Version2.Osc.Forms
                    // namespace.
                    return new Type[]
                    {
                        typeof(BSBGL.BSBGLEF),
                        typeof(Version2.Measuring.Mr550MeasuringForm),
                        typeof(Version2.SystemJournal.Mr550SystemJournalForm),
                        typeof(Version2.AlarmJournal.Mr550AlarmJournalForm),
                        typeof(Version2.Configuration.Mr550ConfigurationFormV2),
                        typeof(Version2.Osc.Forms.Mr550OscilloscopeForm)
                    };
                }
            }
        }

        #endregion [IDeviceView Members]
    }
}
