/*
 * Edits МР600 settings in a PropertyGrid bound directly to the device object, so the grid shows
 * and changes the device's own properties. Buttons read or write five setting groups, or save and
 * load them as XML through the device's Serialize and Deserialize. Each group raises its own
 * success or fail event. One shared handler per outcome sets the status line and refreshes the
 * grid. After a full read the status is therefore set five times, and the last event to arrive
 * decides the text. All twenty subscriptions are removed when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;
using Unicon.Common.Connection;

namespace SYREDOR.MR600.Old.Forms
{
    /// <summary>
    /// Уставки МР600 в сетке свойств устройства: входные и выходные сигналы, внешние защиты, защиты по
    /// напряжению и по частоте. Читает и пишет их слотами устройства, хранит в файле уставок
    /// (Serialize/Deserialize).
    /// </summary>
    public class ConfigurationForm : DevicePageForm
    {
        private readonly PropertyGrid _grid = new PropertyGrid();
        private readonly MR600 _mr600;

        public ConfigurationForm()
        {
        }

        public ConfigurationForm(MR600 device)
        {
            // _device is the base page's device field, and _mr600 keeps the typed reference that
            // the Load and Save calls need.
            this._device = this._mr600 = device;
            this._grid.SelectedObject = device;
            this.SetContent(this._grid);
            this.AddButton("Прочитать из устройства", (s, e) => this.ReadConfiguration());
            this.AddButton("Записать в устройство", (s, e) => this.WriteConfiguration());
            this.AddButton("Сохранить в файл", (s, e) => this.FileDialog(new SaveFileDialog(), device.Serialize));
            this.AddButton("Загрузить из файла", (s, e) => this.FileDialog(new OpenFileDialog(), device.Deserialize));
            this.SetTitle();
            // The four handlers are kept in locals so the FormClosed lambda removes exactly the
            // instances added here; a new lambda with the same body would not match, and the
            // subscriptions would stay.
            Handler read = s => this.Status("Уставки прочитаны");
            Handler readFail = s => this.Status("Невозможно прочитать уставки");
            Handler write = s => this.Status("Уставки записаны");
            Handler writeFail = s => this.Status("Невозможно записать уставки");
            device.InputSignalsLoadOK += read;
            device.OutputSignalsLoadOK += read;
            device.ExternalDefensesLoadOK += read;
            device.VoltageDefensesLoadOk += read;
            device.FrequenceDefensesLoadOk += read;
            device.InputSignalsLoadFail += readFail;
            device.OutputSignalsLoadFail += readFail;
            device.ExternalDefensesLoadFail += readFail;
            device.VoltageDefensesLoadFail += readFail;
            device.FrequenceDefensesLoadFail += readFail;
            device.InputSignalsSaveOK += write;
            device.OutputSignalsSaveOK += write;
            device.ExternalDefensesSaveOK += write;
            device.VoltageDefensesSaveOk += write;
            device.FrequenceDefensesSaveOk += write;
            device.InputSignalsSaveFail += writeFail;
            device.OutputSignalsSaveFail += writeFail;
            device.ExternalDefensesSaveFail += writeFail;
            device.VoltageDefensesSaveFail += writeFail;
            device.FrequenceDefensesSaveFail += writeFail;
            this.FormClosed += (s, e) =>
            {
                device.InputSignalsLoadOK -= read;
                device.OutputSignalsLoadOK -= read;
                device.ExternalDefensesLoadOK -= read;
                device.VoltageDefensesLoadOk -= read;
                device.FrequenceDefensesLoadOk -= read;
                device.InputSignalsLoadFail -= readFail;
                device.OutputSignalsLoadFail -= readFail;
                device.ExternalDefensesLoadFail -= readFail;
                device.VoltageDefensesLoadFail -= readFail;
                device.FrequenceDefensesLoadFail -= readFail;
                device.InputSignalsSaveOK -= write;
                device.OutputSignalsSaveOK -= write;
                device.ExternalDefensesSaveOK -= write;
                device.VoltageDefensesSaveOk -= write;
                device.FrequenceDefensesSaveOk -= write;
                device.InputSignalsSaveFail -= writeFail;
                device.OutputSignalsSaveFail -= writeFail;
                device.ExternalDefensesSaveFail -= writeFail;
                device.VoltageDefensesSaveFail -= writeFail;
                device.FrequenceDefensesSaveFail -= writeFail;
            };
            // On opening, settings are read only when the page can exchange data and the automatic
            // read option is on.
            this.Load += (s, e) => { if (this.CanExchange && Device.AutoloadConfig) this.ReadConfiguration(); };
        }

        public void ReadConfiguration()
        {
            this._statusLabel.Text = "Идёт чтение уставок";
            // Each group is requested in turn, and results come back only through the events
            // subscribed in the constructor. A group that fails shows the fail text, which a later
            // group's success can overwrite.
            this._mr600.LoadInputSignals();
            this._mr600.LoadOutputSignals();
            this._mr600.LoadExternalDefenses();
            this._mr600.LoadVoltageDefenses();
            this._mr600.LoadFrequenceDefenses();
        }

        /// <summary>
        /// Пишет все группы уставок и подтверждает их в устройстве
        /// </summary>
        public void WriteConfiguration()
        {
            // Only an explicit Yes continues; No or closing the box returns before anything is
            // sent.
            if (MessageBox.Show("Записать уставки в устройство?", "Запись уставок", MessageBoxButtons.YesNo) != DialogResult.Yes) return;
            this._statusLabel.Text = "Идёт запись уставок";
            this._mr600.SaveInputSignals();
            this._mr600.SaveOutputSignals();
            this._mr600.SaveExternalDefenses();
            this._mr600.SaveVoltageDefenses();
            this._mr600.SaveFrequenceDefenses();
            this._mr600.ConfirmConstraint();
        }

        private void FileDialog(FileDialog dialog, Action<string> action)
        {
            dialog.Filter = "Файл уставок МР600 (*.xml)|*.xml";
            // A cancelled dialog does nothing. After the action runs, the grid is refreshed so
            // values loaded into the device object appear on screen.
            if (dialog.ShowDialog() != DialogResult.OK) return;
            action(dialog.FileName);
            this._grid.Refresh();
        }

        /// <summary>
        /// Device events may arrive off the UI thread, so the update is posted with BeginInvoke,
        /// which does not wait; once the form is disposed, the update is dropped.
        /// </summary>
        private void Status(string text)
        {
            Action show = () =>
            {
                this._statusLabel.Text = text;
                this._grid.Refresh();
            };
            if (this.IsDisposed) return;
            if (this.InvokeRequired) this.BeginInvoke(show);
            else show();
        }

        public override Type FormDevice => typeof(MR600);

        public override string NodeName => "Конфигурация";

        public override Image NodeImage => Resources.config.ToBitmap();
    }
}
