using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR902.Big.Configuration;
using SYREDOR.MR902.Big.Configuration.Structures;
using SYREDOR.MR902.Big.Configuration.Structures.Osc;
using SYREDOR.MR902.Old.Osc;
using SYREDOR.MR902.Old.Structures.JournalStructures;
using SYREDOR.MR902.Old.Structures.OscillogramStruct;
using SYREDOR.MR902.Old.SystemJournal;
using Unicon.Common.Connection;

namespace SYREDOR.MR902
{
    /// <summary>
    /// МР902 до версии 3. The first commit has no device class; it holds the members its pages and
    /// builders call: the system journal (0x600, as in МР901 and МР902 v3) and the oscillograph channels.
    /// The configuration (0x1000) and the oscillograph (journal 0x800, options 0x5A0, page 0x900) are
    /// at the addresses of МР901 до в.2.13: no line of this part shows the МР902's own.
    /// </summary>
    public class Mr902 : Device, IDeviceView, INodeView, IDeviceVersion
    {
        public Mr902()
        {
            HaveVersion = true;
        }

        public Mr902(Modbus mb)
        {
            this.MB = mb;
            this.Keeper = new Keeper(this);
            this.AllChannels = new MemoryEntity<OscilloscopeSettingsBigStructV213>("Все каналы осциллографа", this, 0x10FE, 64);
            this.OscOptions = new MemoryEntity<OscOptionsStruct>("Настройки осциллографа", this, 0x5A0, 64);
            this.OscPage = new MemoryEntity<OscPage>("Страница осциллографа", this, 0x900, 64);
            this.SetOscStartPage = new MemoryEntity<SetOscStartPageStruct>("Установка стартовой страницы осциллограммы", this, 0x900, 64);
            HaveVersion = true;
        }

        /// <summary>
        /// Конфигурация версий 2.10-2.12; Forms creates it for such a version
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public MemoryEntity<ConfigurationStructBigV210> ConfigurationBigV210 { get; private set; }

        /// <summary>
        /// Конфигурация от версии 2.13; Forms creates it for such a version
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public MemoryEntity<ConfigurationStructBigV213> ConfigurationBigV213 { get; private set; }

        [XmlIgnore]
        [Browsable(false)]
        public MemoryEntity<OscOptionsStruct> OscOptions { get; private set; }

        [XmlIgnore]
        [Browsable(false)]
        public MemoryEntity<OscPage> OscPage { get; private set; }

        [XmlIgnore]
        [Browsable(false)]
        public MemoryEntity<SetOscStartPageStruct> SetOscStartPage { get; private set; }

        [XmlIgnore]
        [Browsable(false)]
        public Keeper Keeper { get; private set; }

        [XmlIgnore]
        [Browsable(false)]
        public MemoryEntity<OscilloscopeSettingsBigStructV213> AllChannels { get; private set; }

        /// <summary>
        /// The pages of the device's version: the configuration of 2.10 or of 2.13 (its entity is made
        /// here), the oscillograph and the system journal. The version and plant are set for the
        /// structures that read them.
        /// </summary>
        public Type[] Forms
        {
            get
            {
                double ver = Common.VersionConverter(this.DeviceVersion);
                StringData.Version = ver;
                if (ver >= 2.13)
                {
                    ConfigurationStructBigV213.DeviceModelType = this.DevicePlant;
                    this.ConfigurationBigV213 ??= new MemoryEntity<ConfigurationStructBigV213>("Конфигурация от вер. 2.13", this, 0x1000, 64);
                    return new[] { typeof(Mr902ConfigurationFormV213), typeof(Mr902OscilloscopeForm), typeof(Mr902SystemJournalForm) };
                }
                ConfigurationStructBigV210.DeviceModelType = this.DevicePlant;
                this.ConfigurationBigV210 ??= new MemoryEntity<ConfigurationStructBigV210>("Конфигурация от вер. 2.10", this, 0x1000, 64);
                return new[] { typeof(Mr902ConfigurationFormV210), typeof(Mr902OscilloscopeForm), typeof(Mr902SystemJournalForm) };
            }
        }

        public List<string> Versions => new List<string> { "2.10", "2.13" };

        public Type ClassType => typeof(Mr902);

        public bool ForceShow => false;

        [XmlIgnore]
        [Browsable(false)]
        public Image NodeImage => SYREDOR.Forms.Properties.Resources.mrBig;

        public string NodeName => "МР902";

        public INodeView[] ChildNodes => new INodeView[] { };

        public bool Deletable => true;
    }

    /// <summary>
    /// Области памяти журналов МР902.
    /// </summary>
    public class Keeper
    {
        public Keeper(Device device)
        {
            this.SystemJournal = new MemoryEntity<SystemJournalStruct>("Журнал системы", device, 0x600, 64);
            this.RefreshSystemJournal = new MemoryEntity<OneWordStruct>("Обновление журнала системы", device, 0x600, 64);
            this.OscJournal = new MemoryEntity<OscJournalStruct>("Журнал осциллографа", device, 0x800, 64);
            this.RefreshOscJournal = new MemoryEntity<JournalRefreshStruct>("Обновление журнала осциллографа", device, 0x800, 64);
        }

        public MemoryEntity<SystemJournalStruct> SystemJournal { get; }

        public MemoryEntity<OneWordStruct> RefreshSystemJournal { get; }

        public MemoryEntity<OscJournalStruct> OscJournal { get; }

        public MemoryEntity<JournalRefreshStruct> RefreshOscJournal { get; }
    }
}
