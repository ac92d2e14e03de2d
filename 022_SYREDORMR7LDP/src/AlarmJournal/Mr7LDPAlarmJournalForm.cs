/*
 * Shows the alarm journal of an Mr7LDP device. ReadJournal resets the loader and starts it. The
 * loader's two events then either pass its collected records to ShowRecords or call OnReadFail.
 * The form drops its subscriptions to the loader when it closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.MR7LDP.AlarmJournal.Structures;

namespace SYREDOR.MR7LDP.AlarmJournal
{
    /// <summary>
    /// Журнал аварий, читаемый загрузчиком AlarmJournalLoader: весь журнал одним блоком (от 921600 бод)
    /// или по записям (the device creates only the entities of its link speed).
    /// </summary>
    public class Mr7LDPAlarmJournalForm : JournalBaseForm<AlarmJournalRecordStruct>
    {
        private readonly AlarmJournalLoader _loader;

        public Mr7LDPAlarmJournalForm() { }

        public Mr7LDPAlarmJournalForm(Mr7LDP device) : base(device, null)
        {
            // The loader gets the whole-journal entity, the per-record entity and the device's
            // page setter.
            this._loader = new AlarmJournalLoader(device.AllAlarmJournal, device.AlarmJournal, device.SetPageJa);
            this._loader.AllJournalReadOk += HandlerHelper.CreateActionHandler(this, () => this.ShowRecords(this._loader.JournalRecordsV305));
            this._loader.ReadJournalFail += HandlerHelper.CreateActionHandler(this, this.OnReadFail);
            // Clearing the events on close stops the loader from calling back into a closed form.
            this.FormClosed += (s, e) => this._loader.ClearEvents();
        }

        protected override void ReadJournal()
        {
            // The loader is reset before every start, so each read begins from a cleared state.
            this._loader.Clear();
            this._loader.StartRead();
        }

        public override Type FormDevice => typeof(Mr7LDP);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}
