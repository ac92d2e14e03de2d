/*
 * Shows the device display block as an address/value table. On load it starts the device's
 * LoadDisplayInfo reading and a 500 ms timer that copies FaceSizeDictionary into the grid. The
 * timer only redraws; the reading belongs to the device query, which is removed by name on close
 * along with the timer. Two more namespaces give the same page under other form types.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MR7.FaceSide
{
    /// <summary>
    /// Лицевая панель: блок информации дисплея (0x100..0x165) читается в цикле (LoadDisplayInfo) и
    /// показывается по словам из FaceSizeDictionary.
    /// </summary>
    public class FaceSidePage : DevicePageForm
    {
        public FaceSidePage() { }

        public FaceSidePage(Mr7 device)
        {
            this._device = device;
            DataGridView grid = new DataGridView { ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false, ColumnCount = 2 };
            grid.Columns[0].HeaderText = "Адрес";
            grid.Columns[1].HeaderText = "Значение";
            this.SetContent(grid);
            Timer timer = new Timer { Interval = 500 };
            timer.Tick += (s, e) =>
            {
                // A snapshot fixes the count that is used both for RowCount and for the loop.
                var words = device.FaceSizeDictionary.ToArray();
                grid.RowCount = words.Length;
                foreach (var w in words)
                {
                    // The key is both the row index and the word offset, so keys must run from 0
                    // to count minus one. With Start 0x100 and key 5, the address cell reads
                    // 0x0105.
                    grid[0, w.Key].Value = "0x" + (device.DisplayInfoSlot.Start + w.Key).ToString("X4");
                    grid[1, w.Key].Value = "0x" + w.Value.ToString("X4");
                }
            };
            this.Load += (s, e) =>
            {
                if (!this.CanExchange) return;
                device.LoadDisplayInfo();
                timer.Start();
            };
            this.FormClosed += (s, e) =>
            {
                timer.Dispose();
                device.MB?.RemoveQuery("LoadDisplayInfo" + device.DeviceNumber);
            };
            this.SetTitle();
        }

        public override Type FormDevice => typeof(Mr7);

        public override string NodeName => "Лицевая панель";
    }
}

namespace SYREDOR.MR7.FaceSideDevice
{
    public class FaceSideDeviceForm : FaceSide.FaceSidePage
    {
        public FaceSideDeviceForm() { }

        public FaceSideDeviceForm(Mr7 device) : base(device) { }
    }
}

namespace SYREDOR.MR7.FaceSideDeviceNew
{
    public class FaceSideDeviceNewForm : FaceSide.FaceSidePage
    {
        public FaceSideDeviceNewForm() { }

        public FaceSideDeviceNewForm(Mr7 device) : base(device) { }
    }
}
