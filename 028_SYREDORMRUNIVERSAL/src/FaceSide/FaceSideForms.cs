/*
 * Shows the device's display-information words in a two-column grid of address and value, redrawn
 * every 500 ms from device.FaceSizeDictionary. On Load the form starts the device's cyclic read
 * and then the timer. On Disposed it disposes the timer and removes the read query from the
 * device's exchange. FaceSideDeviceNewForm reuses this form unchanged.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MRUNIVERSAL.FaceSideDevice
{
    /// <summary>
    /// Лицевая панель: блок информации дисплея (0x100..0x165) читается в цикле (LoadDisplayInfo) и
    /// показывается по словам из FaceSizeDictionary.
    /// </summary>
    public class FaceSideDeviceForm : DevicePageForm
    {
        /// <summary>
        /// Builds no grid or timer; only the device constructor wires anything.
        /// </summary>
        public FaceSideDeviceForm() { }

        public FaceSideDeviceForm(MRUniversal device)
        {
            this._device = device;
            DataGridView grid = new DataGridView { ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, ColumnCount = 2 };
            grid.Columns[0].HeaderText = "Адрес";
            grid.Columns[1].HeaderText = "Значение";
            this.SetContent(grid);
            // A Windows Forms timer raises Tick on the UI thread, so the handler can write to the
            // grid directly.
            Timer timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) =>
            {
                // The dictionary is copied to an array first, so the row count and the row
                // contents come from the same set of words.
                var words = device.FaceSizeDictionary.ToArray();
                grid.RowCount = words.Length;
                for (int i = 0; i < words.Length; i++)
                {
                    // Keys are offsets from 0x100: key 0x15 is shown as "0x0115", and a value of
                    // 255 as "0x00FF".
                    grid[0, i].Value = "0x" + (0x100 + words[i].Key).ToString("X4");
                    grid[1, i].Value = "0x" + words[i].Value.ToString("X4");
                }
            };
            this.Load += (s, e) =>
            {
                // When exchange is not allowed, neither the read nor the timer starts, and the
                // grid keeps no rows.
                if (!this.CanExchange) return;
                device.LoadDisplayInfo();
                timer.Start();
            };
            this.Disposed += (s, e) =>
            {
                timer.Dispose();
                // MB may be null; the null-conditional call then skips the removal. The query is
                // identified by its name plus the device number.
                device.MB?.RemoveQuery("LoadDisplayInfo" + device.DeviceNumber);
            };
            this.SetTitle();
        }

        public override Type FormDevice => typeof(MRUniversal);

        public override string NodeName => "Лицевая панель";
    }
}

namespace SYREDOR.MRUNIVERSAL.FaceSideDeviceNew
{
    /// <summary>
    /// Adds nothing of its own: both constructors pass straight to FaceSideDeviceForm.
    /// </summary>
    public class FaceSideDeviceNewForm : FaceSideDevice.FaceSideDeviceForm
    {
        public FaceSideDeviceNewForm() { }

        public FaceSideDeviceNewForm(MRUniversal device) : base(device) { }
    }
}
