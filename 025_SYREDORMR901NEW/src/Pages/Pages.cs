/*
 * Builds the МР901 device pages, each tied to entities of MR901New and handed to a shared base
 * form. The configuration page picks its structure by firmware version and hosts a
 * ConfigurationBaseForm inside itself. The alarm journal and oscilloscope pages pair an entity
 * with a setter that writes a record index into its Word. The measuring page adds a discrete
 * database entity of its own beside the device's date and time. The emulation, system journal and
 * file pages pass device entities to their bases, and the file page implements IFormView itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.FileSharing;
using SYREDOR.Forms.Properties;
using SYREDOR.Forms.SystemJournal;
using SYREDOR.Interfaces;
using SYREDOR.MR901NEW.AlarmJournal.Structures;
using SYREDOR.MR901NEW.Configuration.Structures;
using SYREDOR.MR901NEW.Emulation.Structures;
using SYREDOR.MR901NEW.Osc.Structures;
using SYREDOR.MR901NEW.SystemJournal.Structures;
using Unicon.Common.Connection;

// Pages of the МР901 (в.3.xx) that the first commit names only in MR901New.Forms, each a few lines
// on the shared page bases of SYREDOR.Forms.DevicePages.

namespace SYREDOR.MR901NEW.Configuration
{
    /// <summary>Конфигурация: с версии 3.03 - ConfigurationVers303, ниже - Configuration (обе по 0x1000)</summary>
    public class ConfigurationForm : DevicePageForm
    {
        public ConfigurationForm() { }

        public ConfigurationForm(MR901New device)
        {
            this._device = device;
            // The threshold is inclusive: a VersionDouble of 3.02 takes ConfigurationStruct, while
            // 3.03 or higher takes ConfigurationStructVers303. The two generic form types have no
            // conversion to each other, so the cast to Form on the second branch gives the
            // conditional a common type.
            Form page = device.Info.VersionDouble >= 3.03
                ? new ConfigurationBaseForm<ConfigurationStructVers303>(device, device.ConfigurationVers303)
                : (Form)new ConfigurationBaseForm<ConfigurationStruct>(device, device.Configuration);
            // A top-level form cannot be added as a child control in WinForms, so TopLevel is
            // cleared before SetContent hosts the page; the border is dropped so it fills the
            // host.
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            this.SetContent(page);
            // A non-top-level form stays hidden until shown, so Show comes after it is hosted.
            page.Show();
            this.SetTitle();
        }

        public override Type FormDevice => typeof(MR901New);
        public override string NodeName => "Конфигурация";
        public override Image NodeImage => Resources.config.ToBitmap();
    }
}

namespace SYREDOR.MR901NEW.AlarmJournal
{
    public class AlarmJournalForm : JournalBaseForm<AlarmJournalRecordStruct>
    {
        public AlarmJournalForm() { }

        public AlarmJournalForm(MR901New device) : base(device, device.AlarmJournal)
        {
            // The setter stores the requested record index i in the entity's Word; the base
            // decides when to call it.
            this.SetIndexEntity(device.SetPageJa, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MR901New);
        public override string NodeName => "Журнал аварий";
        public override Image NodeImage => Resources.ja;
    }
}

namespace SYREDOR.MR901NEW.SystemJournal
{
    public class SystemJournalForm : Mr900SystemJournalBaseForm<SystemJournalStruct>
    {
        public SystemJournalForm() { }
        /// <summary>
        /// Hands the base both the entity that saves the journal index and the journal entity.
        /// </summary>
        public SystemJournalForm(MR901New device) : base(device, device.SaveSysJournalIndex, device.SystemJournal) { }
        public override Type FormDevice => typeof(MR901New);
    }
}

namespace SYREDOR.MR901NEW.Measuring
{
    /// <summary>MR901New holds no database entity, so the page maps the discrete database (0xD00) itself</summary>
    public class MeasuringForm : MeasuringBaseForm
    {
        public MeasuringForm() { }

        public MeasuringForm(MR901New device) : base(device)
        {
            // The entity is created here for each page instance, at 0xD00; its first argument and
            // the caption passed with it are the same text.
            this.AddEntity(new MemoryEntity<DiscretDataBaseBigStruct>("Дискретная БД", device, 0xD00, 64), "Дискретная БД");
            this.AddEntity(device.DateTime, "Дата и время");
        }

        public override Type FormDevice => typeof(MR901New);
    }
}

namespace SYREDOR.MR901NEW.Osc
{
    /// <summary>
    /// Журнал осциллографа. The first commit holds no page loader for this device, so the page lists
    /// the journal and loads no oscillogram from it.
    /// </summary>
    public class Mr901OscilloscopeForm : OscilloscopeBaseForm<OscJournalStruct>
    {
        public Mr901OscilloscopeForm() { }

        public Mr901OscilloscopeForm(MR901New device) : base(device, device.OscJournal)
        {
            // Same pattern as the alarm journal, with the oscilloscope journal refresh entity
            // taking the index.
            this.SetIndexEntity(device.RefreshOscJournal, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MR901New);
    }
}

namespace SYREDOR.MR901NEW.Emulation
{
    /// <summary>Эмуляция: сигналы эмуляции пишутся в устройство (0x5800)</summary>
    public class EmulationForm : EmulationBaseForm<WriteStructEmul, ReadStructEmul>
    {
        public EmulationForm() { }

        /// <summary>
        /// Passes the base two write entities, the emulation one and the Null one, followed by the
        /// read entity.
        /// </summary>
        public EmulationForm(MR901New device)
            : base(device, device.WriteStructEmulation, device.WriteStructEmulationNull, device.ReadStructEmulation) { }

        public override Type FormDevice => typeof(MR901New);
    }
}

namespace SYREDOR.MR901NEW.FileSharingService
{
    public class FileSharingForm : FileSharing, IFormView
    {
        public FileSharingForm() { }
        public FileSharingForm(MR901New device) : base(device) { }
        public Type FormDevice => typeof(MR901New);
        public bool Multishow => false;
        /// <summary>
        /// Returns a new empty array on each get, so the node has no children.
        /// </summary>
        public INodeView[] ChildNodes => new INodeView[] { };
        public Type ClassType => typeof(FileSharingForm);
        public bool Deletable => false;
        public bool ForceShow => false;
        public Image NodeImage => Resources.filecervice;
        public string NodeName => "Работа с файлами";
    }
}
