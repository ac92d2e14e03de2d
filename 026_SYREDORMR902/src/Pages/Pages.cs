using System;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR902.Big.Configuration.Structures;
using SYREDOR.MR902.Old.Configuration.Structures.Primary;
using SYREDOR.MR902.Old.HelpClasses.Oscilloscope;
using SYREDOR.MR902.Old.Structures.JournalStructures;
using Unicon.Common.Connection;

// Pages of the МР902 до в.3 that its device class lists by version, each a few lines on the shared
// page bases of SYREDOR.Forms.DevicePages.

namespace SYREDOR.MR902.Big.Configuration
{
    /// <summary>
    /// Конфигурация версий 2.10-2.12
    /// </summary>
    public class Mr902ConfigurationFormV210 : ConfigurationBaseForm<ConfigurationStructBigV210>
    {
        public Mr902ConfigurationFormV210() { }

        /// <summary>
        /// The configuration (and its file) tells the version and the plant of the device
        /// </summary>
        public Mr902ConfigurationFormV210(Mr902 device) : base(device, device.ConfigurationBigV210)
        {
            this._configuration.Value.DeviceVersion = Common.VersionConverter(device.DeviceVersion);
            this._configuration.Value.DevicePlant = device.DevicePlant;
        }

        public override Type FormDevice => typeof(Mr902);
    }

    /// <summary>
    /// Конфигурация от версии 2.13
    /// </summary>
    public class Mr902ConfigurationFormV213 : ConfigurationBaseForm<ConfigurationStructBigV213>
    {
        public Mr902ConfigurationFormV213() { }

        /// <summary>
        /// The configuration (and its file) tells the version and the plant of the device
        /// </summary>
        public Mr902ConfigurationFormV213(Mr902 device) : base(device, device.ConfigurationBigV213)
        {
            this._configuration.Value.DeviceVersion = Common.VersionConverter(device.DeviceVersion);
            this._configuration.Value.DevicePlant = device.DevicePlant;
        }

        public override Type FormDevice => typeof(Mr902);
    }
}

namespace SYREDOR.MR902.Old.Osc
{
    /// <summary>
    /// Осциллограммы: журнал читает OscJournalLoader (настройки осциллографа, обновление журнала, записи),
    /// выбранную запись - OscPageLoader по страницам, сохраняет CountingList (COMTRADE).
    /// </summary>
    public class Mr902OscilloscopeForm : OscilloscopeBaseForm<OscJournalStruct>
    {
        private readonly OscJournalLoader _journalLoader;
        private readonly OscPageLoader _pageLoader;
        private CountingList _countingList;

        public Mr902OscilloscopeForm() { }

        public Mr902OscilloscopeForm(Mr902 device) : base(device, null)
        {
            this._journalLoader = new OscJournalLoader(device.Keeper.OscJournal, device.Keeper.RefreshOscJournal, device.OscOptions);
            this._journalLoader.AllJournalReadOk += HandlerHelper.CreateActionHandler(this, () => this.ShowRecords(this._journalLoader.OscRecords));
            this._journalLoader.ReadJournalFail += HandlerHelper.CreateActionHandler(this, this.OnReadFail);
            this._pageLoader = new OscPageLoader(device.SetOscStartPage, device.OscPage);
            this._pageLoader.OscReadSuccessful += HandlerHelper.CreateActionHandler(this, () =>
            {
                this._countingList = this._pageLoader.CountingList;
                this.OnOscillogramLoaded();
            });
            Handler fail = HandlerHelper.CreateReadArrayHandler(this, this.OnOscillogramFail);
            device.SetOscStartPage.AllWriteFail += fail;
            device.OscPage.AllReadFail += fail;
            this.FormClosed += (s, e) =>
            {
                device.SetOscStartPage.AllWriteFail -= fail;
                device.OscPage.AllReadFail -= fail;
                device.Keeper.OscJournal.RemoveStructQueries();
                this._journalLoader.ClearEvents();
                this._pageLoader.ClearEvents();
            };
        }

        protected override void ReadJournal()
        {
            this._journalLoader.Reset();
            this._journalLoader.StartReadJournal();
        }

        protected override void LoadOscillogram(int index, OscJournalStruct record)
        {
            this._pageLoader.StartRead(record, this._journalLoader.OscSizeOptions);
        }

        /// <summary>
        /// The channel settings (OscilloscopeSettingsStruct) hold no words in this part, so the
        /// channels are saved with their codes as the structure starts
        /// </summary>
        protected override void SaveOscillogram(string fileName)
        {
            this._countingList.Save(fileName, new OscilloscopeSettingsStruct());
        }

        public override Type FormDevice => typeof(Mr902);
    }
}
