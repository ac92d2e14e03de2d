/*
 * Shows the MR7 system journal in a journal page, passing the device's journal block to the base
 * form and telling it how to put a record number into the index block.
 */
using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR7.SystemJournal.Structures;

namespace SYREDOR.MR7.SystemJournal
{
    /// <summary>
    /// Журнал системы: номер записи пишется в 0x600, затем читается запись
    /// </summary>
    public class Mr7SystemJournalForm : JournalBaseForm<SystemJournalStruct>
    {
        public Mr7SystemJournalForm() { }

        public Mr7SystemJournalForm(Mr7 device) : base(device, device.SystemJournal)
        {
            // The lambda writes the record number i into the index block's Word.
            this.SetIndexEntity(device.IndexSystemJournal, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(Mr7);

        public override string NodeName => "Журнал системы";
    }
}
