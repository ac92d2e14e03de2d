using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.Properties;

namespace SYREDOR.Forms.DevicePages
{
    /// <summary>
    /// Осциллограф: журнал осциллограмм (как JournalBaseForm), загрузка выбранной осциллограммы из устройства
    /// и её сохранение в файл. Загрузку и сохранение делает страница устройства своими загрузчиками и CountingList:
    /// LoadOscillogram начинает чтение и по его окончании вызывает OnOscillogramLoaded (или OnOscillogramFail),
    /// SaveOscillogram пишет файл.
    /// </summary>
    public class OscilloscopeBaseForm<T> : JournalBaseForm<T> where T : StructBase, new()
    {
        protected Button _loadOscBtn;

        protected Button _saveOscBtn;

        protected SaveFileDialog _saveOscDialog;

        public OscilloscopeBaseForm()
        {
            this.AddOscButtons();
        }

        public OscilloscopeBaseForm(Device device, MemoryEntity<T> journal) : base(device, journal)
        {
            this.AddOscButtons();
        }

        private void AddOscButtons()
        {
            this._loadOscBtn = this.AddButton("Загрузить осциллограмму", (s, e) => this.LoadSelected());
            this._saveOscBtn = this.AddButton("Сохранить осциллограмму", (s, e) => this.SaveClick());
            this._saveOscBtn.Enabled = false;
            this._saveOscDialog = new SaveFileDialog { Filter = "Осциллограмма COMTRADE (*.cfg)|*.cfg", DefaultExt = "cfg" };
        }

        public override string NodeName => "Осциллограммы";

        public override Image NodeImage => Resources.oscilloscope.ToBitmap();

        /// <summary>
        /// Начинает чтение осциллограммы record (номер index в журнале)
        /// </summary>
        protected virtual void LoadOscillogram(int index, T record)
        {
        }

        /// <summary>
        /// Пишет загруженную осциллограмму в файл fileName
        /// </summary>
        protected virtual void SaveOscillogram(string fileName)
        {
        }

        /// <summary>
        /// Загружает осциллограмму выбранной строки журнала
        /// </summary>
        public void LoadSelected()
        {
            if (this._journalGrid.CurrentRow == null || this._journalGrid.CurrentRow.Index >= this._records.Count)
            {
                return;
            }

            int index = this._journalGrid.CurrentRow.Index;
            this._loadOscBtn.Enabled = false;
            this._saveOscBtn.Enabled = false;
            this._statusLabel.Text = "Идёт чтение осциллограммы";
            this.LoadOscillogram(index, this._records[index]);
        }

        protected void OnOscillogramLoaded()
        {
            this._loadOscBtn.Enabled = true;
            this._saveOscBtn.Enabled = true;
            this._statusLabel.Text = "Осциллограмма загружена";
        }

        protected void OnOscillogramFail()
        {
            this._loadOscBtn.Enabled = true;
            this._statusLabel.Text = "Невозможно прочитать осциллограмму";
        }

        private void SaveClick()
        {
            if (this._saveOscDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                this.SaveOscillogram(this._saveOscDialog.FileName);
                this._statusLabel.Text = "Осциллограмма сохранена в " + this._saveOscDialog.FileName;
            }
            catch (Exception)
            {
                this._statusLabel.Text = "Невозможно сохранить осциллограмму";
            }
        }
    }
}
