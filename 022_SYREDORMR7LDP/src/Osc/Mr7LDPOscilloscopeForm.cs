/*
 * Oscillogram page of Mr7LDP. The base form lists the OscJournal records, writing each record
 * index into RefreshOscJournal's word. LoadOscillogram remembers the chosen record and starts
 * reading OscPage. When that read succeeds, OnPageRead cuts the words to the record length, builds
 * a CountingList with the measuring-transformer settings and reports the oscillogram as loaded. A
 * failed read or build reports failure. Saving goes through that CountingList.
 */
using System;
using System.Linq;
using SYREDOR.Devices;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7LDP.Osc.HelpClasses;
using SYREDOR.MR7LDP.Osc.Structures;
using SYREDOR.Devices.MemoryEntityClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MR7LDP.Osc
{
    /// <summary>
    /// Осциллограммы: журнал читается по индексу (0x800), осциллограмма - со страницы 0x900 и
    /// сохраняется в COMTRADE через CountingList. The first commit shows no start-page field of the
    /// journal record, so the page is read as the device has it set.
    /// </summary>
    public class Mr7LDPOscilloscopeForm : OscilloscopeBaseForm<OscJournalStruct>
    {
        private readonly Mr7LDP _mr7;
        /// <summary>
        /// Set by LoadOscillogram before the page read starts; OnPageRead depends on it.
        /// </summary>
        private OscJournalStruct _record;
        private CountingList _countingList;

        public Mr7LDPOscilloscopeForm() { }

        public Mr7LDPOscilloscopeForm(Mr7LDP device) : base(device, device.OscJournal)
        {
            this._mr7 = device;
            this.SetIndexEntity(device.RefreshOscJournal, (s, i) => s.Word = i);
            // The handlers are kept in locals so the very same instances can be removed on close.
            // Otherwise OscPage would keep calling a closed form.
            Handler ok = HandlerHelper.CreateReadArrayHandler(this, this.OnPageRead);
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, this.OnOscillogramFail);
            device.OscPage.AllReadOk += ok;
            device.OscPage.AllReadFail += fail;
            this.FormClosed += (s, e) =>
            {
                device.OscPage.AllReadOk -= ok;
                device.OscPage.AllReadFail -= fail;
            };
        }

        protected override void LoadOscillogram(int index, OscJournalStruct record)
        {
            this._record = record;
            this._mr7.OscPage.LoadStruct();
        }

        private void OnPageRead()
        {
            try
            {
                MeasureTransStruct measure = this._mr7.MeasureTrans.Value;
                // Words needed are Len × SizeCounting. For example, Len 100 and SizeCounting 20
                // give 2000; if the page holds only 1500 words, 1500 are used.
                int words = Math.Min(this._mr7.OscPage.Value.Words.Length, this._record.Len * this._mr7.OscOptions.Value.SizeCounting);
                this._countingList = new CountingList(this._mr7, this._mr7.OscPage.Value.Words.Take(words).ToArray(), this._record, measure);
                this.OnOscillogramLoaded();
            }
            catch (Exception)
            {
                this.OnOscillogramFail();
            }
        }

        /// <summary>
        /// Valid only after OnPageRead has built a CountingList.
        /// </summary>
        protected override void SaveOscillogram(string fileName) => this._countingList.Save(fileName);

        public override Type FormDevice => typeof(Mr7LDP);
    }
}
