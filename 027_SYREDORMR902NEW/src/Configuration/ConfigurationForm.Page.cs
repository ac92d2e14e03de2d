/*
 * Builds the configuration window in code and moves one ConfigurationStruct between the device, a
 * property grid and XML files. The grid is bound to _configuration.Value and is bound again each
 * time that object is replaced: at start, after a read and after a file load. Reading and writing
 * both go through StartExchange, which resets the progress bar and then calls LoadStruct or
 * SaveStruct on the entity. The Ok and Fail methods only rebind the grid or set the status text.
 * On Load, a read starts by itself when autoload is on and the device is connected or in
 * connection mode.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Interfaces;
using SYREDOR.MR902NEW.Configuration.Structures;
using SYREDOR.Forms.Properties;

namespace SYREDOR.MR902NEW.Configuration
{
    /// <summary>
    /// The rest of the configuration window, which the first commit lacks (its designer part): the
    /// structure in a property grid, read/write with a progress bar, save/load as XML.
    /// </summary>
    public partial class ConfigurationForm
    {
        private Mr902New _device;
        /// <summary>
        /// Source and target of every exchange; its Slots count sizes the progress bar in
        /// StartExchange.
        /// </summary>
        private MemoryEntity<ConfigurationStruct> _configuration;
        private ProgressBar _progressBar;
        private PropertyGrid _propertyGrid;
        private Label _statusLabel;

        /// <summary>
        /// Docked controls are laid out from the last one added back to the first. So the status
        /// label takes the bottom edge, the progress bar sits above it, the button row above that,
        /// and the Fill grid gets what is left; reordering the Add calls moves them. Reading starts
        /// at once, while writing first needs a Yes in the prompt.
        /// </summary>
        private void InitializeComponent()
        {
            this._propertyGrid = new PropertyGrid { Dock = DockStyle.Fill };
            this._progressBar = new ProgressBar { Dock = DockStyle.Bottom, Height = 16, Step = 1 };
            this._statusLabel = new Label { Dock = DockStyle.Bottom, Height = 20 };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            buttons.Controls.Add(this.NewButton("Прочитать из устройства", (s, e) => this.StartExchange(false)));
            buttons.Controls.Add(this.NewButton("Записать в устройство", (s, e) =>
            {
                if (MessageBox.Show("Записать конфигурацию в устройство?", "Запись", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    this.StartExchange(true);
            }));
            buttons.Controls.Add(this.NewButton("Сохранить в файл", (s, e) => this.SaveToFile()));
            buttons.Controls.Add(this.NewButton("Загрузить из файла", (s, e) => this.LoadFromFile()));
            this.Controls.Add(this._propertyGrid);
            this.Controls.Add(buttons);
            this.Controls.Add(this._progressBar);
            this.Controls.Add(this._statusLabel);
            this.Text = "Конфигурация";
            this.Size = new Size(640, 560);
        }

        private Button NewButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        private void Initialization()
        {
            this._propertyGrid.SelectedObject = this._configuration.Value;
            this.Load += (s, e) =>
            {
                if (Device.AutoloadConfig && (this._device.IsConnect || this._device.DeviceDlgInfo.IsConnectionMode))
                    this.StartExchange(false);
            };
        }

        private void StartExchange(bool write)
        {
            this._progressBar.Value = 0;
            // Math.Max keeps Maximum at least 1. For example, an entity with no slots gives
            // Maximum 1 rather than 0, and one with 12 slots gives 12.
            this._progressBar.Maximum = Math.Max(1, this._configuration.Slots.Count);
            if (write) this._configuration.SaveStruct(); else this._configuration.LoadStruct();
        }

        private void ConfigurationReadOk()
        {
            this._propertyGrid.SelectedObject = this._configuration.Value;
            this._statusLabel.Text = "Конфигурация прочитана";
        }

        private void ConfigurationReadFail() => this._statusLabel.Text = "Невозможно прочитать конфигурацию";

        private void ConfigurationWriteOk() => this._statusLabel.Text = "Конфигурация записана в устройство";

        private void ConfigurationWriteFail() => this._statusLabel.Text = "Ошибка сохранения конфигурации";

        private void SaveToFile()
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "XML (*.xml)|*.xml" })
            {
                // Cancelling returns before any file is created or overwritten.
                if (dialog.ShowDialog() != DialogResult.OK) return;
                using (Stream stream = File.Create(dialog.FileName))
                    new XmlSerializer(typeof(ConfigurationStruct)).Serialize(stream, this._configuration.Value);
            }
        }

        private void LoadFromFile()
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "XML (*.xml)|*.xml" })
            {
                if (dialog.ShowDialog() != DialogResult.OK) return;
                // Value is replaced only after Deserialize returns. A file that cannot be read
                // throws out of this method and leaves the current configuration and grid as they
                // were. The grid is then rebound because the deserialized object is a new
                // instance.
                using (Stream stream = File.OpenRead(dialog.FileName))
                    this._configuration.Value = (ConfigurationStruct)new XmlSerializer(typeof(ConfigurationStruct)).Deserialize(stream);
                this._propertyGrid.SelectedObject = this._configuration.Value;
            }
        }

        /// <summary>
        /// These are the node members for the device tree. NodeImage calls ToBitmap on every read,
        /// so each caller gets its own Bitmap, and ChildNodes returns a new empty array each time.
        /// </summary>
        public Type FormDevice => typeof(Mr902New);
        public bool Multishow => false;
        public Type ClassType => typeof(ConfigurationForm);
        public bool ForceShow => false;
        public Image NodeImage => Resources.config.ToBitmap();
        public string NodeName => "Конфигурация";
        public INodeView[] ChildNodes => new INodeView[] { };
        public bool Deletable => false;
    }
}
