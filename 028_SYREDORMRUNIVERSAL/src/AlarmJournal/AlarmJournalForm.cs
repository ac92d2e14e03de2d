/*
 * Alarm journal page of MRUniversal: JournalBaseForm works over the device's AlarmJournal entity,
 * and the lambda given to SetIndexEntity copies the number it is passed into the Word of
 * SetPageAlarmJournal.
 */
using System;
using System.Drawing;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.MRUNIVERSAL.AlarmJournal.Structures;

namespace SYREDOR.MRUNIVERSAL.AlarmJournal
{
    /// <summary>
    /// Журнал аварий: номер записи пишется в страницу 0x700 (SetPageAlarmJournal), затем читается запись
    /// </summary>
    public class AlarmJournalForm : JournalBaseForm<AlarmJournalStruct>
    {
        public AlarmJournalForm() { }

        public AlarmJournalForm(MRUniversal device) : base(device, device.AlarmJournal)
        {
            this.SetIndexEntity(device.SetPageAlarmJournal, (s, i) => s.Word = i);
        }

        public override Type FormDevice => typeof(MRUniversal);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}
