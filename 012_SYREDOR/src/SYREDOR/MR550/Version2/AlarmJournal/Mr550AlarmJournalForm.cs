/*
 * Binds the shared journal page to the AlarmRecord entity of Mr550Device. Reading and showing the
 * records come from JournalBaseForm; this class sets only the device type and the tree node's name
 * and image.
 */
using System;
using System.Drawing;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MR550.Version2.AlarmJournal.Structures;

namespace SYREDOR.MR550.Version2.AlarmJournal
{
    /// <summary>
    /// Журнал аварий МР550 (AlarmRecord).
    /// </summary>
    public class Mr550AlarmJournalForm : JournalBaseForm<AlarmJournalStruct>
    {
        public Mr550AlarmJournalForm() { }

        public Mr550AlarmJournalForm(Mr550Device device) : base(device, device.AlarmRecord) { }

        public override Type FormDevice => typeof(Mr550Device);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}
