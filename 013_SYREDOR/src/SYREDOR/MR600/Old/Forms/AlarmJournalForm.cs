/*
 * Shows the МР600 alarm journal in the shared journal grid. ReadJournal gives the device a new
 * alarm journal and starts its load. The device then raises one event per record, one when the
 * journal is done and one on failure. These handlers pass each to the base form's row, finish and
 * fail methods. The delegates are kept in fields so the same instances can be removed on close.
 */
using System.Drawing;
using SYREDOR.Devices;
using SYREDOR.Forms.Properties;
using Unicon.Common.Connection;

namespace SYREDOR.MR600.Old.Forms
{
    /// <summary>
    /// Журнал аварий МР600: записи читаются цепочкой устройства до пустой
    /// </summary>
    public class AlarmJournalForm : Mr600JournalForm
    {
        private readonly Handler _done;
        private readonly IndexHandler _record;
        private readonly IndexHandler _fail;

        public AlarmJournalForm()
        {
        }

        public AlarmJournalForm(MR600 device) : base(device, typeof(MR600.AlarmRecord))
        {
            this._done = s => this.OnJournalRead();
            // The index i is used to fetch the record from device.AlarmJournal, so the record must
            // already be stored there when this event fires.
            this._record = (s, i) => this.OnRecordRead(device.AlarmJournal[i]);
            this._fail = (s, i) => this.OnReadFail();
            device.AlarmJournalLoadOk += this._done;
            device.AlarmJournalRecordLoadOk += this._record;
            device.AlarmJournalRecordLoadFail += this._fail;
            // The device's events hold these delegates until they are removed, so without this a
            // closed form would keep receiving load events.
            this.FormClosed += (s, e) =>
            {
                device.RemoveAlarmJournal();
                device.AlarmJournalLoadOk -= this._done;
                device.AlarmJournalRecordLoadOk -= this._record;
                device.AlarmJournalRecordLoadFail -= this._fail;
            };
        }

        protected override void ReadJournal()
        {
            this._mr600.AlarmJournal = new MR600.CAlarmJournal(this._mr600);
            this._mr600.LoadAlarmJournal();
        }

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}
