/*
 * Shows a fixed dialog that lists, as label and value rows, what the device and its Info report:
 * name, version, number, port, optional hardware and counts of inputs and relays.
 */
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;

namespace SYREDOR.Forms
{
    /// <summary>
    /// Shows what the device reported about itself: type, version, plant, connection port and
    /// the inputs and outputs it has.
    /// </summary>
    public class AboutDevice : Form
    {
        public AboutDevice(Device device)
        {
            // Info is read once, so the rows show the values at the time the window is built.
            DeviceInfo info = device.Info;
            // No header, so the two columns read as a label/value table.
            ListView list = new ListView { View = View.Details, Dock = DockStyle.Fill, FullRowSelect = true, HeaderStyle = ColumnHeaderStyle.None };
            list.Columns.Add(string.Empty, 200);
            // 200 + 250 = 450 pixels, which fits inside the 460-pixel client width.
            list.Columns.Add(string.Empty, 250);
            // In each row the first string becomes the item text and the second its subitem.
            string[][] rows =
            {
                new[] { "Устройство", device.Caption },
                new[] { "Тип", info.Name },
                new[] { "Версия", info.Version },
                new[] { "Исполнение", info.Plant },
                new[] { "Номер устройства", device.DeviceNumber.ToString() },
                new[] { "Порт подключения", info.ConnectionPort.ToString() },
                new[] { "Датчик дуги", info.ArcSensor ? "есть" : "нет" },
                new[] { "Графический редактор", info.HaveGraphicEditor ? "есть" : "нет" },
                new[] { "Токовых входов", info.CurrentsCount.ToString() },
                new[] { "Входов напряжения", info.VoltagesCount.ToString() },
                new[] { "Дискретных входов", info.DiskretsCount.ToString() },
                new[] { "Реле", info.RelaysCount.ToString() }
            };
            foreach (string[] row in rows)
            {
                list.Items.Add(new ListViewItem(row));
            }
            Button okButton = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            // The button is added after the list, so it is docked first at the bottom and the
            // filled list takes only the rest of the space.
            this.Controls.Add(list);
            this.Controls.Add(okButton);
            // DialogResult and AcceptButton let a click or Enter close the window.
            this.AcceptButton = okButton;
            this.ClientSize = new Size(460, 300);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Информация об устройстве";
        }
    }
}
