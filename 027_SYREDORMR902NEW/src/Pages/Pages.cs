/*
 * Declares the thin Mr902New pages: each constructor hands the device's own entities to a shared
 * base form for the alarm journal, system journal, measuring, oscilloscope, emulation and file
 * sharing, and that base does the reading and display. Where the record or database type differs
 * by firmware, the constructor compares Info.VersionDouble with 3.03 and picks one. The journal
 * and oscilloscope pages also register an index entity with a lambda that writes the number it is
 * given into that entity's Word. Every class keeps a parameterless constructor beside the device
 * one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.FileSharing;
using SYREDOR.Forms.Properties;
using SYREDOR.Forms.SystemJournal;
using SYREDOR.Interfaces;
using SYREDOR.MR902NEW.AlarmJournal.Structures;
using SYREDOR.MR902NEW.Emulation.Structures;
using SYREDOR.MR902NEW.Osc.Structures;
using SYREDOR.MR902NEW.SystemJournal.Structures;
using Unicon.Common.Connection;

// Pages of the МР902 (в.3.xx) that the first commit names only in Mr902New.Forms, each a few lines
// on the shared page bases of SYREDOR.Forms.DevicePages.

namespace SYREDOR.MR902NEW.AlarmJournal
{
    /// <summary>Журнал аварий: с версии 3.03 - AlarmJournalVers303, ниже - AlarmJournal; номер записи пишется в SetPageJa</summary>
    public class Mr902AlarmJournalForm : DevicePageForm
    {
        public Mr902AlarmJournalForm() { }

        public Mr902AlarmJournalForm(Mr902New device)
        {
            this._device = device;
            // The cast on the older branch gives the conditional a common type, because the two
            // pages derive from different JournalBaseForm instantiations. For example, version
            // 3.02 gets AlarmJournalPage, while 3.03 or 3.10 gets AlarmJournalPageVers303.
            Form page = device.Info.VersionDouble >= 3.03
                ? new AlarmJournalPageVers303(device)
                : (Form)new AlarmJournalPage(device);
            // The inner page becomes a borderless, non-top-level form so it can be hosted as this
            // page's content. It is shown only after SetContent, and the title is set last.
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            this.SetContent(page);
            page.Show();
            this.SetTitle();
        }

        public override Type FormDevice => typeof(Mr902New);
        public override string NodeName => "Журнал аварий";
        public override Image NodeImage => Resources.ja;
    }

    public class AlarmJournalPage : JournalBaseForm<AlarmJournalRecordStruct>
    {
        public AlarmJournalPage() { }
        public AlarmJournalPage(Mr902New device) : base(device, device.AlarmJournal)
        {
            this.SetIndexEntity(device.SetPageJa, (s, i) => s.Word = i);
        }
        public override Type FormDevice => typeof(Mr902New);
    }

    public class AlarmJournalPageVers303 : JournalBaseForm<AlarmJournalRecordUStruct>
    {
        public AlarmJournalPageVers303() { }
        public AlarmJournalPageVers303(Mr902New device) : base(device, device.AlarmJournalVers303)
        {
            this.SetIndexEntity(device.SetPageJa, (s, i) => s.Word = i);
        }
        public override Type FormDevice => typeof(Mr902New);
    }
}

namespace SYREDOR.MR902NEW.SystemJournal
{
    public class Mr902SystemJournalForm : Mr900SystemJournalBaseForm<SystemJournalStruct>
    {
        public Mr902SystemJournalForm() { }
        public Mr902SystemJournalForm(Mr902New device) : base(device, device.SaveSysJournalIndex, device.SystemJournal) { }
        public override Type FormDevice => typeof(Mr902New);
    }
}

namespace SYREDOR.MR902NEW.Measuring
{
    /// <summary>Mr902New holds no database entity, so the page maps the analog (0xE00) and discrete (0xD00) databases itself</summary>
    public class Mr902MeasuringForm : MeasuringBaseForm
    {
        public Mr902MeasuringForm() { }

        public Mr902MeasuringForm(Mr902New device) : base(device)
        {
            // Both entities are built here, with the same text naming the entity and its place on
            // the page. The analog one is the same for every version, while the discrete one
            // switches struct type at 3.03, as the alarm journal does.
            this.AddEntity(new MemoryEntity<AnalogDataBaseStruct>("Аналоговая БД", device, 0xE00, 64), "Аналоговая БД");
            if (device.Info.VersionDouble >= 3.03)
                this.AddEntity(new MemoryEntity<SYREDOR.MR902New.Measuring.DiscretDataBaseStructVers303>("Дискретная БД", device, 0xD00, 64), "Дискретная БД");
            else
                this.AddEntity(new MemoryEntity<SYREDOR.MR902New.Measuring.DiscretDataBaseStruct>("Дискретная БД", device, 0xD00, 64), "Дискретная БД");
        }

        public override Type FormDevice => typeof(Mr902New);
    }
}

namespace SYREDOR.MR902NEW.Osc
{
    /// <summary>
    /// Журнал осциллографа. The first commit holds no page loader for this device, so the page lists
    /// the journal and loads no oscillogram from it.
    /// </summary>
    public class Mr902OscilloscopeForm : OscilloscopeBaseForm<OscJournalStruct>
    {
        public Mr902OscilloscopeForm() { }

        public Mr902OscilloscopeForm(Mr902New device) : base(device, device.OscJournal)
        {
            this.SetIndexEntity(device.RefreshOscJournal, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(Mr902New);
    }
}

namespace SYREDOR.MR902NEW.Emulation
{
    /// <summary>Эмуляция: сигналы эмуляции пишутся в устройство (0x5800)</summary>
    public class Mr902EmulationForm : EmulationBaseForm<WriteStructEmul, ReadStructEmul>
    {
        public Mr902EmulationForm() { }

        public Mr902EmulationForm(Mr902New device)
            : base(device, device.WriteStructEmulation, device.WriteStructEmulationNull, device.ReadStructEmulation) { }

        public override Type FormDevice => typeof(Mr902New);
    }
}

namespace SYREDOR.MR902NEW.FileSharingService
{
    /// <summary>
    /// FileSharing is not a DevicePageForm, so this class supplies the IFormView members itself
    /// instead of overriding them. Its ChildNodes returns a new empty array on each read.
    /// </summary>
    public class FileSharingForm : FileSharing, IFormView
    {
        public FileSharingForm() { }
        public FileSharingForm(Mr902New device) : base(device) { }
        public Type FormDevice => typeof(Mr902New);
        public bool Multishow => false;
        public INodeView[] ChildNodes => new INodeView[] { };
        public Type ClassType => typeof(FileSharingForm);
        public bool Deletable => false;
        public bool ForceShow => false;
        public Image NodeImage => Resources.filecervice;
        public string NodeName => "Работа с файлами";
    }
}
