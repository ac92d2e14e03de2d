/*
 * Shows the МР801 alarm journal through one AlarmJournalLoader, built at construction for the
 * device's version. Below 3.05 the loader gets the old journal and record entities, otherwise the
 * V305 ones; both share SetPageJa. For example, 3.04 takes the old pair and 3.05 the V305 pair.
 * ReadJournal clears the loader and starts it. Success shows the records, failure runs OnReadFail,
 * and both handlers are made through HandlerHelper for this form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using SYREDOR.Devices.MemoryEntityClasses;

namespace SYREDOR.MR7.AlarmJournal
{
    /// <summary>
    /// Журнал аварий, читаемый загрузчиком AlarmJournalLoader: до 3.05 записи AlarmJournalRecordStruct,
    /// от 3.05 - AlarmJournalRecordStructV305 (the device creates only the entities of its version).
    /// </summary>
    public class Mr7AlarmJournalForm : JournalBaseForm<StructBase>
    {
        private readonly AlarmJournalLoader _loader;

        public Mr7AlarmJournalForm() { }

        public Mr7AlarmJournalForm(Mr7 device) : base(device, null)
        {
            this._loader = device.Info.VersionDouble < 3.05
                ? new AlarmJournalLoader(device.AllAlarmJournal, device.AlarmJournal, device.SetPageJa)
                : new AlarmJournalLoader(device.AllAlarmJournalV305, device.AlarmJournalV305, device.SetPageJa);
            this._loader.AllJournalReadOk += HandlerHelper.CreateActionHandler(this, () =>
                this.ShowRecords((IEnumerable<StructBase>)this._loader.JournalRecords ?? this._loader.JournalRecordsV305));
            this._loader.ReadJournalFail += HandlerHelper.CreateActionHandler(this, this.OnReadFail);
            this.FormClosed += (s, e) => this._loader.ClearEvents();
        }

        protected override void ReadJournal()
        {
            this._loader.Clear();
            this._loader.StartRead();
        }

        public override Type FormDevice => typeof(Mr7);

        public override string NodeName => "Журнал аварий";

        public override Image NodeImage => Resources.ja;
    }
}
