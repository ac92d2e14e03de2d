/*
 * Shows the МР600 system journal through the base journal grid. ReadJournal sets a new
 * CSystemJournal on the device and starts its load. The device then reports each record by index,
 * the end of the journal and a failure through three events, which are passed on to the base
 * form's methods. The delegates are stored in fields so the closing handler can remove the same
 * instances.
 */
using System.Drawing;
using SYREDOR.Devices;
using SYREDOR.Forms.Properties;
using Unicon.Common.Connection;

namespace SYREDOR.MR600.Old.Forms
{
    /// <summary>
    /// Журнал системы МР600: записи читаются цепочкой устройства до пустой
    /// </summary>
    public class SystemJournalForm : Mr600JournalForm
    {
        private readonly Handler _done;
        private readonly IndexHandler _record;
        private readonly IndexHandler _fail;

        public SystemJournalForm()
        {
        }

        public SystemJournalForm(MR600 device) : base(device, typeof(MR600.SystemRecord))
        {
            this._done = s => this.OnJournalRead();
            // The record is fetched from device.SystemJournal by the event's index, so it must
            // already be stored there when the event fires.
            this._record = (s, i) => this.OnRecordRead(device.SystemJournal[i]);
            this._fail = (s, i) => this.OnReadFail();
            device.SystemJournalLoadOk += this._done;
            device.SystemJournalRecordLoadOk += this._record;
            device.SystemJournalRecordLoadFail += this._fail;
            // Closing removes the device's system journal, then detaches the handlers so the
            // device no longer calls into the closed form.
            this.FormClosed += (s, e) =>
            {
                device.RemoveSystemJournal();
                device.SystemJournalLoadOk -= this._done;
                device.SystemJournalRecordLoadOk -= this._record;
                device.SystemJournalRecordLoadFail -= this._fail;
            };
        }

        protected override void ReadJournal()
        {
            this._mr600.SystemJournal = new MR600.CSystemJournal();
            this._mr600.LoadSystemJournal();
        }

        public override string NodeName => "Журнал системы";

        public override Image NodeImage => Resources.js;
    }
}
