/*
 * Reads the whole system journal in one struct load. ReadJournal starts LoadStruct; the AllReadOk
 * handler shows the records, and AllReadFail reports the failure. Closing the form drops pending
 * queries and detaches both handlers.
 */
using System;
using System.Linq;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR550.Version2.SystemJournal.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MR550.Version2.SystemJournal
{
    /// <summary>
    /// Журнал системы МР550: весь журнал (128 записей) читается одной структурой, показываются записи
    /// до первой пустой.
    /// </summary>
    public class Mr550SystemJournalForm : JournalBaseForm<SystemJournalRecordStruct>
    {
        public Mr550SystemJournalForm() { }

        /// <summary>
        /// Null is passed as the journal entity because every read here goes through
        /// device.SystemJournal.
        /// </summary>
        public Mr550SystemJournalForm(Mr550Device device) : base(device, null)
        {
            // TakeWhile stops at the first empty record. For records full, full, empty, full it
            // shows 2 rows, and the last full record never appears.
            Handler ok = HandlerHelper.CreateReadArrayHandler(this, () => this.ShowRecords(device.SystemJournal.Value.Records.TakeWhile(r => !r.IsEmpty)));
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, this.OnReadFail);
            device.SystemJournal.AllReadOk += ok;
            device.SystemJournal.AllReadFail += fail;
            // Both handlers sit on the device's entity, so without this cleanup a closed form
            // would still get read events.
            this.FormClosed += (s, e) =>
            {
                device.SystemJournal.RemoveStructQueries();
                device.SystemJournal.AllReadOk -= ok;
                device.SystemJournal.AllReadFail -= fail;
            };
        }

        protected override void ReadJournal() => ((Mr550Device)this._device).SystemJournal.LoadStruct();

        protected override string[] GetColumns() => new[] { "№", "Дата/Время", "Сообщение" };

        protected override object[] GetRow(int number, SystemJournalRecordStruct record) => new object[] { number, record.GetRecordTime, record.GetRecordMessage };

        public override Type FormDevice => typeof(Mr550Device);

        public override string NodeName => "Журнал системы";
    }
}
