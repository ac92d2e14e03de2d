using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MRUNIVERSAL.SystemJournal.Structures;

namespace SYREDOR.MRUNIVERSAL.SystemJournal
{
    /// <summary>
    /// Журнал системы: номер записи пишется в 0x600 (IndexJS), затем читается запись (блоки по 64 байта)
    /// </summary>
    public class SystemJournalForm : JournalBaseForm<AllSystemJournalStruct64>
    {
        public SystemJournalForm() { }

        public SystemJournalForm(MRUniversal device) : base(device, device.AllSystemJournal64)
        {
            this.SetIndexEntity(device.IndexJS, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MRUniversal);

        public override string NodeName => "Журнал системы";
    }
}
