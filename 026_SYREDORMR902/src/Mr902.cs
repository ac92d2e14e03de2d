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
using SYREDOR.MR902.Big.Configuration.Structures.Osc;
using SYREDOR.MR902.Old.SystemJournal;

namespace SYREDOR.MR902
{
    /// <summary>
    /// МР902 до версии 3. The first commit has no device class; it holds the members its pages and
    /// builders call: the system journal (0x600, as in МР901 and МР902 v3) and the oscillograph channels.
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
            HaveVersion = true;
        }

        [XmlIgnore]
        [Browsable(false)]
        public Keeper Keeper { get; private set; }

        [XmlIgnore]
        [Browsable(false)]
        public MemoryEntity<OscilloscopeSettingsBigStructV213> AllChannels { get; private set; }

        public Type[] Forms => new[] { typeof(Mr902SystemJournalForm) };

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
        }

        public MemoryEntity<SystemJournalStruct> SystemJournal { get; }

        public MemoryEntity<OneWordStruct> RefreshSystemJournal { get; }
    }
}
