/*
 * Lets the user edit emulation signals in a property grid and send them to the device, send a
 * second entity of the same type to reset them, and read back the emulation status. Init does all
 * the wiring, and each subclass constructor calls it with the device's matching write and reset
 * entities, either plain or with relay control. Results arrive through HandlerHelper handlers
 * bound to this form and are shown in the status label.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR7.Emulation.Structures;
using Unicon.Common.Connection;

namespace SYREDOR.MR7.Emulation
{
    /// <summary>
    /// Эмуляция: сигналы эмуляции редактируются и пишутся в устройство (0x5800), "Сбросить" пишет
    /// нулевые сигналы, время и статус эмуляции читаются из устройства.
    /// </summary>
    public class EmulationPage : DevicePageForm
    {
        private MemoryEntity<ReadStructEmul> _status;

        /// <summary>
        /// Both entities share T, so a variant's write and reset blocks have one structure. The
        /// parameterless constructors skip Init and leave the page without a device.
        /// </summary>
        protected void Init<T>(Mr7 device, MemoryEntity<T> write, MemoryEntity<T> writeNull) where T : StructBase, new()
        {
            this._device = device;
            this._status = device.ReadStructEmulation;
            // The grid edits write.Value in place, so "Записать" sends exactly what is shown.
            PropertyGrid grid = new PropertyGrid { SelectedObject = write.Value };
            this.SetContent(grid);
            write.AllWriteOk += HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Сигналы эмуляции записаны");
            write.AllWriteFail += HandlerHelper.CreateReadArrayHandler(this, () => this._statusLabel.Text = "Невозможно записать сигналы эмуляции");
            // Each row that StructView returns for the status becomes part of one label line,
            // separated by "; ".
            this._status.AllReadOk += HandlerHelper.CreateReadArrayHandler(this, () =>
                this._statusLabel.Text = string.Join("; ", StructView.GetRows(this._status.Value)));
            this.AddButton("Записать", (s, e) => write.SaveStruct());
            this.AddButton("Сбросить", (s, e) => writeNull.SaveStruct());
            this.AddButton("Прочитать статус", (s, e) => this._status.LoadStruct());
            this.SetTitle();
        }

        public override Type FormDevice => typeof(Mr7);

        public override string NodeName => "Эмуляция";
    }

    public class EmulationForm : EmulationPage
    {
        public EmulationForm() { }

        public EmulationForm(Mr7 device)
        {
            this.Init(device, device.WriteStructEmulation, device.WriteStructEmulationNull);
        }
    }

    public class EmulationFormIncludeRele : EmulationPage
    {
        public EmulationFormIncludeRele() { }

        public EmulationFormIncludeRele(Mr7 device)
        {
            this.Init(device, device.WriteStructEmulationIncludeRele, device.WriteStructEmulationNullIncludeRele);
        }
    }
}
