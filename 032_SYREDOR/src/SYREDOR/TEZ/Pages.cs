/*
 * Page forms of the Tez device, each bound to a Tez instance and built on the shared page bases.
 * The measuring pages register device entities with captions. The system journal page picks a
 * journal structure from the converted device version and hosts a JournalBaseForm inside itself.
 * The configuration pages pass a device structure to ConfigurationBaseForm. The file-sharing page
 * implements IFormView itself, because its base is the file-sharing page rather than a device page
 * base.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.Interfaces;
using SYREDOR.TEZ.SystemJournal.Structures;
using FileSharingPage = SYREDOR.Forms.FileSharing.FileSharing;

// Pages of the ТЭЗ-24 that the first commit names only in Tez.Forms, each a few lines on the shared
// page bases of SYREDOR.Forms.DevicePages.

namespace SYREDOR.TEZ.TezStatus
{
    /// <summary>Состояние: ОЗУ устройства и часы, читаемые в цикле</summary>
    public class TezStateForm : MeasuringBaseForm
    {
        public TezStateForm() { }

        public TezStateForm(Tez device) : base(device)
        {
            // The second argument is the caption given to the entity.
            this.AddEntity(device.RamMemory, "Состояние");
            this.AddEntity(device.DateAndTime, "Дата и время");
        }

        public override Type FormDevice => typeof(Tez);
        public override string NodeName => "Состояние";
    }

    /// <summary>Состояние для версий 1.8 и выше</summary>
    public class TezStateFormV18 : MeasuringBaseForm
    {
        public TezStateFormV18() { }

        public TezStateFormV18(Tez device) : base(device)
        {
            // Same captions as TezStateForm; only the device members differ, here the V18
            // structures.
            this.AddEntity(device.RamMemoryV18, "Состояние");
            this.AddEntity(device.DateAndTimeV18, "Дата и время");
        }

        public override Type FormDevice => typeof(Tez);
        public override string NodeName => "Состояние";
    }
}

namespace SYREDOR.TEZ.SystemJournal
{
    /// <summary>Журнал системы: с версии 1.2 - JournalV12, ниже - JournalV10 (оба по 0x1100)</summary>
    public class TezSystemJournalForm : DevicePageForm
    {
        public TezSystemJournalForm() { }

        public TezSystemJournalForm(Tez device)
        {
            // The device is stored directly because this constructor calls no base constructor
            // that takes the device.
            this._device = device;
            // The converted version is compared as a number: 1.2 or above selects JournalV12, and
            // 1.1 selects JournalV10. Casting one branch to Form gives the conditional expression
            // a common type, since the two generic instantiations are unrelated types.
            Form page = device.VersionConverterForTEZ(device.DeviceVersion) >= 1.2
                ? new JournalBaseForm<NewJournalV12Struct>(device, device.JournalV12)
                : (Form)new JournalBaseForm<NewJournalV10Struct>(device, device.JournalV10);
            // A top-level form cannot be placed inside another control, so it is made a child form
            // without a border before SetContent.
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            this.SetContent(page);
            // A child form stays hidden until it is shown.
            page.Show();
            this.SetTitle();
        }

        public override Type FormDevice => typeof(Tez);
        public override string NodeName => "Журнал системы";
        public override Image NodeImage => Resources.js;
    }
}

namespace SYREDOR.TEZ.POInformation
{
    /// <summary>Информация о ПО: слово версии (0x53) и слово обновления ПО (0x54)</summary>
    public class TezPoInformationForm : MeasuringBaseForm
    {
        public TezPoInformationForm() { }

        public TezPoInformationForm(Tez device) : base(device)
        {
            this.AddEntity(device.VersionEntitySj, "Версия ПО");
            this.AddEntity(device.UpdateEntity, "Обновление ПО");
        }

        public override Type FormDevice => typeof(Tez);
        public override string NodeName => "Информация о ПО";
        /// <summary>
        /// The icon resource is converted to a new Bitmap on every read of this property.
        /// </summary>
        public override Image NodeImage => Resources.information_icon.ToBitmap();
    }
}

namespace SYREDOR.TEZ.Configuration
{
    /// <summary>
    /// Structures.ConfigurationStruct resolves to SYREDOR.TEZ.Configuration.Structures through the
    /// enclosing namespace.
    /// </summary>
    public class TezConfigurationForm : ConfigurationBaseForm<Structures.ConfigurationStruct>
    {
        public TezConfigurationForm() { }
        public TezConfigurationForm(Tez device) : base(device, device.ConfigurationStruct) { }
        public override Type FormDevice => typeof(Tez);
    }
}

namespace SYREDOR.TEZ.NewConfiguration
{
    public class MDOTEZConfigurationFormV14 : ConfigurationBaseForm<FlashMemoryStructNewV14>
    {
        public MDOTEZConfigurationFormV14() { }
        public MDOTEZConfigurationFormV14(Tez device) : base(device, device.FlashMemoryNewV14) { }
        public override Type FormDevice => typeof(Tez);
    }

    public class MDOTEZConfigurationFormV18 : ConfigurationBaseForm<FlashMemoryStructV18>
    {
        public MDOTEZConfigurationFormV18() { }
        public MDOTEZConfigurationFormV18(Tez device) : base(device, device.FlashMemoryV18) { }
        public override Type FormDevice => typeof(Tez);
    }
}

namespace SYREDOR.TEZ.FileSharing
{
    /// <summary>
    /// This page cannot override the node members of a device page base, so it declares every
    /// IFormView member here.
    /// </summary>
    public class FileSharingForm : FileSharingPage, IFormView
    {
        public FileSharingForm() { }
        public FileSharingForm(Tez device) : base(device) { }
        public Type FormDevice => typeof(Tez);
        public bool Multishow => false;
        /// <summary>
        /// A new empty array is returned on each read, so the page has no child nodes.
        /// </summary>
        public INodeView[] ChildNodes => new INodeView[] { };
        public Type ClassType => typeof(FileSharingForm);
        public bool Deletable => false;
        public bool ForceShow => false;
        public Image NodeImage => Resources.filecervice;
        public string NodeName => "Работа с файлами";
    }
}
