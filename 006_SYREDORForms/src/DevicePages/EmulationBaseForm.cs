using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.Properties;

namespace SYREDOR.Forms.DevicePages
{
    /// <summary>
    /// Эмуляция: сигналы эмуляции редактируются и пишутся в устройство, "Сбросить" пишет нулевые сигналы,
    /// время и статус эмуляции читаются из устройства.
    /// </summary>
    public abstract class EmulationBaseForm<TWrite, TRead> : DevicePageForm where TWrite : StructBase where TRead : StructBase
    {
        protected EmulationBaseForm() { }

        protected EmulationBaseForm(Device device, MemoryEntity<TWrite> write, MemoryEntity<TWrite> writeNull, MemoryEntity<TRead> status)
        {
            this._device = device;
            // The grid edits write.Value directly, so "Записать" sends whatever is currently
            // shown.
            this.SetContent(new PropertyGrid { SelectedObject = write.Value });
            write.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Сигналы эмуляции записаны");
            write.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Невозможно записать сигналы эмуляции");
            // The rows of the read status are joined with "; " into the single status line.
            status.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = string.Join("; ", StructView.GetRows(status.Value)));
            this.AddButton("Записать", (s, e) => write.SaveStruct());
            // Reset writes the separate writeNull entity and leaves the edited values in the grid
            // untouched.
            this.AddButton("Сбросить", (s, e) => writeNull.SaveStruct());
            this.AddButton("Прочитать статус", (s, e) => status.LoadStruct());
            this.SetTitle();
        }

        public override string NodeName => "Эмуляция";
        public override Image NodeImage => Resources.emulation.ToBitmap();
    }
}
