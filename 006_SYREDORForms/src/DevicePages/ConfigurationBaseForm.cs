using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.Properties;
using Unicon.Common.Connection;

namespace SYREDOR.Forms.DevicePages
{
    /// <summary>
    /// Конфигурация: читает и записывает структуру T устройства, сохраняет и загружает её файлом XML
    /// (XmlSerializer типа T) и показывает её свойства в PropertyGrid.
    /// При открытии читается из устройства, если включена автозагрузка (Device.AutoloadConfig).
    /// </summary>
    public class ConfigurationBaseForm<T> : DevicePageForm where T : StructBase, new()
    {
        protected MemoryEntity<T> _configuration;

        protected readonly PropertyGrid _propertyGrid;

        protected readonly Button _readBtn;

        protected readonly Button _writeBtn;

        protected readonly Button _saveBtn;

        protected readonly Button _loadBtn;

        protected readonly SaveFileDialog _saveDialog;

        protected readonly OpenFileDialog _openDialog;

        private Action _stop;

        public ConfigurationBaseForm()
        {
            this._propertyGrid = new PropertyGrid();
            this.SetContent(this._propertyGrid);
            this._readBtn = this.AddButton("Прочитать из устройства", (s, e) => this.ReadConfiguration());
            this._writeBtn = this.AddButton("Записать в устройство", (s, e) => this.WriteClick());
            this._saveBtn = this.AddButton("Сохранить в файл", (s, e) => this.SaveClick());
            this._loadBtn = this.AddButton("Загрузить из файла", (s, e) => this.LoadClick());
            this._saveDialog = new SaveFileDialog { Filter = "Файл конфигурации (*.xml)|*.xml", DefaultExt = "xml" };
            this._openDialog = new OpenFileDialog { Filter = "Файл конфигурации (*.xml)|*.xml" };
        }

        public ConfigurationBaseForm(Device device, MemoryEntity<T> configuration) : this()
        {
            this._device = device;
            this._configuration = configuration;
            this.SetTitle();
            this._propertyGrid.SelectedObject = configuration.Value;
            Handler readOk = HandlerHelper.CreateReadArrayHandler(this, this.OnReadOk);
            Handler readFail = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Невозможно прочитать конфигурацию");
            Handler writeOk = HandlerHelper.CreateReadArrayHandler(this, this.OnWriteOk);
            Handler writeFail = HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Невозможно записать конфигурацию");
            configuration.AllReadOk += readOk;
            configuration.AllReadFail += readFail;
            configuration.AllWriteOk += writeOk;
            configuration.AllWriteFail += writeFail;
            this._stop = () =>
            {
                configuration.RemoveStructQueries();
                configuration.AllReadOk -= readOk;
                configuration.AllReadFail -= readFail;
                configuration.AllWriteOk -= writeOk;
                configuration.AllWriteFail -= writeFail;
            };
            this.Load += (s, e) =>
            {
                if (Device.AutoloadConfig && this.CanExchange)
                {
                    this.ReadConfiguration();
                }
            };
            this.FormClosed += (s, e) => this._stop();
        }

        public override string NodeName => "Конфигурация";

        public override Image NodeImage => Resources.config.ToBitmap();

        public void ReadConfiguration()
        {
            this._statusLabel.Text = "Идёт чтение конфигурации";
            this._configuration.LoadStruct();
        }

        public void WriteConfiguration()
        {
            this._statusLabel.Text = "Идёт запись конфигурации";
            this._configuration.SaveStruct();
        }

        protected virtual void OnReadOk()
        {
            this._propertyGrid.SelectedObject = this._configuration.Value;
            this._statusLabel.Text = "Конфигурация прочитана";
        }

        /// <summary>
        /// После записи; страница может здесь подтвердить запись в устройстве
        /// </summary>
        protected virtual void OnWriteOk()
        {
            this._statusLabel.Text = "Конфигурация записана";
        }

        public virtual void SaveToFile(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                new XmlSerializer(typeof(T)).Serialize(stream, this._configuration.Value);
            }
        }

        public virtual void LoadFromFile(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                this._configuration.Value = (T)new XmlSerializer(typeof(T)).Deserialize(stream);
            }
            this._propertyGrid.SelectedObject = this._configuration.Value;
        }

        private void WriteClick()
        {
            if (MessageBox.Show("Записать конфигурацию в устройство?", "Запись конфигурации", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                this.WriteConfiguration();
            }
        }

        private void SaveClick()
        {
            if (this._saveDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                this.SaveToFile(this._saveDialog.FileName);
                this._statusLabel.Text = "Файл " + this._saveDialog.FileName + " сохранён";
            }
            catch (Exception)
            {
                this._statusLabel.Text = "Невозможно сохранить файл";
            }
        }

        private void LoadClick()
        {
            if (this._openDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                this.LoadFromFile(this._openDialog.FileName);
                this._statusLabel.Text = "Файл " + this._openDialog.FileName + " загружен";
            }
            catch (Exception)
            {
                this._statusLabel.Text = "Невозможно загрузить файл";
            }
        }
    }
}
