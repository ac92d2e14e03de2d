/*
 * Shows the MR5 display words in a two-column list that a 200 ms timer refreshes. On load, if
 * exchange is allowed, the page calls LoadDisplayInfo and starts the timer. Each tick rebuilds the
 * rows from FaceSizeDictionary. Closing the page stops the timer and removes the query named
 * "LoadDisplayInfo" plus the device number.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MR5.FacePanel
{
    /// <summary>
    /// Лицевая панель МР5: пока окно открыто, устройство циклически читает блок индикации
    /// (0x100-0x110, LoadDisplayInfo) в FaceSizeDictionary, и окно показывает его слова
    /// </summary>
    public class FacePanelDevice : DevicePageForm
    {
        private readonly ListView _words = new ListView { View = View.Details, FullRowSelect = true };

        private readonly Timer _timer = new Timer { Interval = 200 };

        public FacePanelDevice()
        {
        }

        public FacePanelDevice(MR5Device device)
        {
            this._device = device;
            this.SetTitle();
            this._words.Columns.Add("Слово", 80);
            this._words.Columns.Add("Значение", 120);
            this.SetContent(this._words);
            this._timer.Tick += (s, e) => this.ShowWords(device);
            this.Load += (s, e) =>
            {
                if (this.CanExchange)
                {
                    device.LoadDisplayInfo();
                    this._timer.Start();
                }
            };
            this.FormClosed += (s, e) =>
            {
                this._timer.Stop();
                // The ?. skips the removal when the device has no MB.
                device.MB?.RemoveQuery("LoadDisplayInfo" + device.DeviceNumber);
            };
        }

        private void ShowWords(MR5Device device)
        {
            // Ticks before the dictionary exists leave the list as it is.
            if (device.FaceSizeDictionary == null)
            {
                return;
            }

            // Rows are built before the list is cleared. Each key is an offset from 0x100, so key
            // 5 shows as 0x0105, and value 26 shows as 0x001A.
            ListViewItem[] items = device.FaceSizeDictionary.ToArray()
                .Select(p => new ListViewItem(new[] { "0x" + (0x100 + p.Key).ToString("X4"), "0x" + p.Value.ToString("X4") })).ToArray();
            // BeginUpdate and EndUpdate make the list repaint once per tick instead of once per
            // row.
            this._words.BeginUpdate();
            this._words.Items.Clear();
            this._words.Items.AddRange(items);
            this._words.EndUpdate();
            this._statusLabel.Text = device.FaceSizeDictionary.IsAz ? "Азотный терминал" : string.Empty;
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Лицевая панель";
    }
}
