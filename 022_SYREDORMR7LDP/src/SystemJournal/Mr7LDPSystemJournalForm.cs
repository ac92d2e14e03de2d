/*
 * Journal page of Mr7LDP that binds JournalBaseForm to the device's SystemJournal entity and uses
 * IndexSystemJournal to select records.
 */
using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR7LDP.SystemJournal.Structures;

namespace SYREDOR.MR7LDP.SystemJournal
{
    /// <summary>
    /// Журнал системы: номер записи пишется в 0x600, затем читается запись
    /// </summary>
    public class Mr7LDPSystemJournalForm : JournalBaseForm<SystemJournalStruct>
    {
        public Mr7LDPSystemJournalForm() { }

        public Mr7LDPSystemJournalForm(Mr7LDP device) : base(device, device.SystemJournal)
        {
            // The record index goes into the index structure's Word, so record 3 writes 3.
            this.SetIndexEntity(device.IndexSystemJournal, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(Mr7LDP);

        public override string NodeName => "Журнал системы";
    }
}
