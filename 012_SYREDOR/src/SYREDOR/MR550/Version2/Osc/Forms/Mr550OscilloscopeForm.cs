using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR550.Version2.Osc.Structures;

namespace SYREDOR.MR550.Version2.Osc.Forms
{
    /// <summary>
    /// Журнал осциллограмм МР550: номер записи пишется в RefreshOscJournal, затем читается запись.
    /// </summary>
    public class Mr550OscilloscopeForm : OscilloscopeBaseForm<OscJournalStruct>
    {
        public Mr550OscilloscopeForm() { }

        public Mr550OscilloscopeForm(Mr550Device device) : base(device, device.OscJournal)
        {
            this.SetIndexEntity(device.RefreshOscJournal, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(Mr550Device);
    }
}
