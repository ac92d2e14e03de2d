/*
 * Binds a configuration form to a device's configuration memory entity and reacts to its read and
 * write results. The device constructor records the device version and model type in static
 * fields. It then subscribes handlers to the configuration's success, failure and per-step events,
 * and calls Initialization last. Every handler is wrapped through HandlerHelper with the form as
 * its first argument.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Forms;
using SYREDOR.Interfaces;
using SYREDOR.MBServer;
using SYREDOR.MR902NEW.AlarmJournal.Structures;
using SYREDOR.MR902NEW.Configuration.Structures;
using SYREDOR.MR902NEW.Configuration.Structures.Oscope;
using SYREDOR.MR902NEW.Configuration.Structures.Connections;
using SYREDOR.MR902NEW.SystemJournal.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MR902NEW.Configuration
{
    public partial class ConfigurationForm : Form, IFormView,INodeView
    {
        private List<CheckedListBox> allVlsCheckedListBoxs = new List<CheckedListBox>();
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Конструктор формы
        /// </summary>
        public ConfigurationForm()
        {
            // Builds only the controls: no device is stored and no configuration events are
            // subscribed.
            this.InitializeComponent();
        }

        public ConfigurationForm(Mr902New device)
        {
            this.InitializeComponent();
            this._device = device;
            // Stored in a static field, so the converted version is shared by everything reading
            // Strings.CurrentVersion and is set before Initialization runs.
            Strings.CurrentVersion = Common.VersionConverter(this._device.DeviceVersion);

            // Static as well, so the last form constructed sets the model type seen by every
            // ConfigurationStruct user.
            ConfigurationStruct.DeviceModelType = _device.DevicePlant;

            //создаем область памяти
            this._configuration = device.Configuration;

            //обработчики событий
            _configuration.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, ConfigurationReadOk);
            // On failure, the pending structure queries are dropped before the failure handler
            // runs.
            _configuration.ReadFail += HandlerHelper.CreateHandler(this, () =>
                                                                             {
                                                                                 _configuration.RemoveStructQueries();
                                                                                 ConfigurationReadFail();
                                                                             });
            _configuration.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, ConfigurationWriteOk);
            _configuration.WriteFail += HandlerHelper.CreateHandler(this, () =>
                                                                                {
                                                                                    _configuration.RemoveStructQueries();
                                                                                    ConfigurationWriteFail();
                                                                                });
            // Each partial read or write success advances the progress bar by one step.
            _configuration.ReadOk += HandlerHelper.CreateHandler(this, _progressBar.PerformStep);
            _configuration.WriteOk += HandlerHelper.CreateHandler(this, _progressBar.PerformStep);
            // Runs after all subscriptions and static settings are in place.
            this.Initialization();
        }
    }
}
