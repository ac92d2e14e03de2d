/*
 * Loads and saves oscillograms for the device. The base form refreshes the journal by index.
 * LoadOscillogram then keeps the chosen record and starts a read of the oscillogram page. When the
 * whole page has been read, OnPageRead builds a CountingList from the page words, that record, the
 * measuring transformers and the channel table for the firmware version. SaveOscillogram writes
 * through that list. The page-read handlers are attached in the constructor and detached when the
 * form closes.
 */
using System;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MRUNIVERSAL.Osc.HelpClasses;
using SYREDOR.MRUNIVERSAL.Osc.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MRUNIVERSAL.Osc
{
    /// <summary>
    /// Осциллограммы: журнал читается по индексу (0x800), осциллограмма - со страницы 0x900 и
    /// сохраняется в COMTRADE через CountingList с каналами осциллографа (0x24D4, с 3.16 - 0x24EC).
    /// </summary>
    public class OscilloscopeForm : OscilloscopeBaseForm<OscJournalStruct>
    {
        /// <summary>
        /// Typed reference used for the MRUniversal members: OscPage, the channel tables,
        /// MeasureTrans and Info.
        /// </summary>
        private readonly MRUniversal _device2;
        /// <summary>
        /// Must be set by LoadOscillogram before the page read completes, because OnPageRead passes
        /// it to CountingList.
        /// </summary>
        private OscJournalStruct _record;
        /// <summary>
        /// Assigned only in OnPageRead, so a save needs one successful page read first.
        /// </summary>
        private CountingList _countingList;

        public OscilloscopeForm() { }

        public OscilloscopeForm(MRUniversal device) : base(device, device.OscJournal)
        {
            this._device2 = device;
            // Before each journal refresh, the record index is written into the Word of the index
            // entity.
            this.SetIndexEntity(device.RefreshOscJournal, (s, i) => s.Word = i);
            Handler ok = HandlerHelper.CreateReadArrayHandler(this, this.OnPageRead);
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, this.OnOscillogramFail);
            // The handlers are kept in locals so that FormClosed can remove exactly these
            // delegates, and the device page stops calling a closed form.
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
            this._device2.OscPage.LoadStruct();
        }

        private void OnPageRead()
        {
            try
            {
                // Worked example: version 3.15 uses AllChannels, while 3.16 or 3.2 uses
                // AllChannelsVers316.
                var channels = (this._device2.Info.VersionDouble >= 3.16 ? this._device2.AllChannelsVers316 : this._device2.AllChannels).Value.Rows;
                this._countingList = new CountingList(this._device2, this._device2.OscPage.Value.Words, this._record, this._device2.MeasureTrans.Value, channels);
                this.OnOscillogramLoaded();
            }
            catch (Exception)
            {
                // Any exception while building the list takes the same path as a failed page read.
                this.OnOscillogramFail();
            }
        }

        protected override void SaveOscillogram(string fileName) => this._countingList.Save(fileName);

        public override Type FormDevice => typeof(MRUniversal);
    }
}
