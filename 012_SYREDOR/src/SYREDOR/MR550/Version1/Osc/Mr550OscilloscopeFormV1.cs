using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR550.Version2.Osc.Structures;

namespace SYREDOR.MR550.Version1.Osc
{
    /// <summary>
    /// Журнал осциллограмм МР550 версии 1.0: номер записи пишется в RefreshOscJournal, затем читается запись.
    /// </summary>
    public class Mr550OscilloscopeFormV1 : OscilloscopeBaseForm<OscJournalStruct>
    {
        public Mr550OscilloscopeFormV1() { }

        public Mr550OscilloscopeFormV1(Mr550Device device) : base(device, device.OscJournal)
        {
            this.SetIndexEntity(device.RefreshOscJournal, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(Mr550Device);
    }
}
