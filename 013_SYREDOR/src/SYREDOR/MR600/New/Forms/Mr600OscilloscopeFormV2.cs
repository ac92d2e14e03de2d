using System;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR600.New.HelpClasses.Osc;
using SYREDOR.MR600.New.Structs.JournalStructs;

namespace SYREDOR.MR600.New.Forms
{
    /// <summary>
    /// Осциллограммы МР600 от версии 3.0: журнал читает OscJournalLoader, выбранную запись -
    /// OscPageLoader, сохраняет CountingList (COMTRADE)
    /// </summary>
    public class Mr600OscilloscopeFormV2 : OscilloscopeBaseForm<OscJournalStruct>
    {
        private readonly Mr600DeviceV2 _v2;
        private readonly OscJournalLoader _journalLoader;
        private readonly OscPageLoader _pageLoader;
        private CountingList _countingList;

        public Mr600OscilloscopeFormV2()
        {
        }

        public Mr600OscilloscopeFormV2(MR600 device) : base(device, null)
        {
            this._v2 = device.Mr600DeviceV2;
            this._journalLoader = new OscJournalLoader(this._v2.OscJournal, this._v2.RefreshOscJournal);
            this._journalLoader.AllJournalReadOk += HandlerHelper.CreateActionHandler(this, () => this.ShowRecords(this._journalLoader.OscRecords));
            this._journalLoader.ReadJournalFail += HandlerHelper.CreateActionHandler(this, this.OnReadFail);
            this._pageLoader = new OscPageLoader(this._v2.SetOscStartPage, this._v2.OscPage);
            this._pageLoader.OscReadSuccessful += HandlerHelper.CreateActionHandler(this, () =>
            {
                this._countingList = this._pageLoader.CountingList;
                this.OnOscillogramLoaded();
            });
            this._pageLoader.OscReadStopped += HandlerHelper.CreateActionHandler(this, this.OnOscillogramFail);
            this.FormClosed += (s, e) => this._pageLoader.StopRead();
        }

        protected override void ReadJournal()
        {
            // The first commit shows neither the words nor the address of the journal record
            // (OscJournalStruct, Mr600DeviceV2): with no words there is nothing to read, and the
            // record index is not written to the placeholder address.
            if (this._v2.OscJournal.Slots.Count == 0)
            {
                this.OnReadFail();
                return;
            }
            this._journalLoader.StartReadJournal();
        }

        protected override void LoadOscillogram(int index, OscJournalStruct record)
        {
            this._pageLoader.StartRead(record, this._v2.RomMeasuring.Value);
        }

        protected override void SaveOscillogram(string fileName)
        {
            this._countingList.Save(fileName);
        }

        public override Type FormDevice => typeof(MR600);
    }
}
