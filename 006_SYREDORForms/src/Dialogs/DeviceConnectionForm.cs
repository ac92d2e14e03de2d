using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.MBServer;

namespace SYREDOR.Forms.DeviceConnectionForm
{
    /// <summary>
    /// Connection settings of a device: work with or without a connection, the device number,
    /// and the link: a serial port (Modbus RTU), Modbus TCP, or Modbus RTU over TCP.
    /// </summary>
    public class DeviceConnectionForm : Form
    {
        private readonly RadioButton _connectionRadio;
        private readonly RadioButton _offlineRadio;
        private readonly NumericUpDown _deviceNumber;
        private readonly ComboBox _linkCombo;
        private readonly ComboBox _portCombo;
        private readonly TextBox _ipBox;
        private readonly NumericUpDown _tcpPort;
        private readonly NumericUpDown _timeout;
        private readonly byte _defaultDeviceNumber;

        /// <summary>
        /// Link kinds in the order of the link list.
        /// </summary>
        private static readonly ModbusType[] LinkTypes = { ModbusType.ModbusRtu, ModbusType.ModbusTcp, ModbusType.ModbusOnTcp };

        /// <param name="nodeName">device name, shown in the caption</param>
        /// <param name="portNumbers">serial port numbers to offer</param>
        /// <param name="baudRates">not used by the form: the port's speed is set with the port</param>
        /// <param name="showMode">offer the choice "with/without connection"</param>
        /// <param name="defaultDeviceNumber">the number offered when the settings have none</param>
        public DeviceConnectionForm(string nodeName, List<int> portNumbers, List<int> baudRates, bool showMode, byte defaultDeviceNumber)
        {
            this._defaultDeviceNumber = defaultDeviceNumber;
            this._connectionRadio = new RadioButton { Text = "Подключение", Location = new Point(12, 10), AutoSize = true, Checked = true, Visible = showMode };
            this._offlineRadio = new RadioButton { Text = "Без подключения", Location = new Point(150, 10), AutoSize = true, Visible = showMode };
            this._deviceNumber = new NumericUpDown { Location = new Point(150, 38), Size = new Size(140, 20), Minimum = 0, Maximum = 247 };
            this._linkCombo = new ComboBox { Location = new Point(150, 66), Size = new Size(140, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            this._linkCombo.Items.AddRange(new object[] { "COM-порт", "Modbus TCP", "Modbus RTU по TCP" });
            this._portCombo = new ComboBox { Location = new Point(150, 94), Size = new Size(140, 21), DropDownStyle = ComboBoxStyle.DropDownList };
            foreach (int port in portNumbers)
            {
                this._portCombo.Items.Add(port);
            }
            this._ipBox = new TextBox { Location = new Point(150, 122), Size = new Size(140, 20) };
            this._tcpPort = new NumericUpDown { Location = new Point(150, 150), Size = new Size(140, 20), Minimum = 1, Maximum = 65535 };
            this._timeout = new NumericUpDown { Location = new Point(150, 178), Size = new Size(140, 20), Minimum = 100, Maximum = 60000, Increment = 100 };
            string[] labels = { "Номер устройства", "Тип связи", "COM-порт", "IP-адрес", "TCP-порт", "Ожидание ответа, мс" };
            for (int i = 0; i < labels.Length; i++)
            {
                this.Controls.Add(new Label { Text = labels[i], Location = new Point(12, 40 + 28 * i), AutoSize = true });
            }
            Button okButton = new Button { Text = "OK", Location = new Point(134, 212), Size = new Size(75, 23), DialogResult = DialogResult.OK };
            Button cancelButton = new Button { Text = "Отмена", Location = new Point(215, 212), Size = new Size(75, 23), DialogResult = DialogResult.Cancel };
            this.Controls.AddRange(new Control[] { this._connectionRadio, this._offlineRadio, this._deviceNumber, this._linkCombo, this._portCombo,
                this._ipBox, this._tcpPort, this._timeout, okButton, cancelButton });
            this._linkCombo.SelectedIndexChanged += (sender, e) => this.UpdateEnabled();
            this._connectionRadio.CheckedChanged += (sender, e) => this.UpdateEnabled();
            this.AcceptButton = okButton;
            this.CancelButton = cancelButton;
            this.ClientSize = new Size(304, 247);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = string.IsNullOrEmpty(nodeName) ? "Подключение" : "Подключение: " + nodeName;
        }

        /// <summary>
        /// Only the fields of the chosen link are editable.
        /// </summary>
        private void UpdateEnabled()
        {
            bool connection = this._connectionRadio.Checked;
            bool serial = this._linkCombo.SelectedIndex == 0;
            this._linkCombo.Enabled = connection;
            this._portCombo.Enabled = connection && serial;
            this._ipBox.Enabled = this._tcpPort.Enabled = this._timeout.Enabled = connection && !serial;
        }

        /// <summary>
        /// Shows the settings of info and returns them as edited; IsOkPressed tells whether OK
        /// closed the dialog. info itself is not changed.
        /// </summary>
        public DeviceDlgInfo ShowDialog(DeviceDlgInfo info)
        {
            this._connectionRadio.Checked = info.IsConnectionMode;
            this._offlineRadio.Checked = !info.IsConnectionMode;
            this._deviceNumber.Value = info.DeviceNumber == 0 ? this._defaultDeviceNumber : info.DeviceNumber;
            this._linkCombo.SelectedIndex = Math.Max(0, Array.IndexOf(LinkTypes, info.ModbusType));
            this._portCombo.SelectedItem = info.PortNumber;
            if (this._portCombo.SelectedIndex < 0 && this._portCombo.Items.Count > 0)
            {
                this._portCombo.SelectedIndex = 0;
            }
            this._ipBox.Text = info.Ip;
            this._tcpPort.Value = Math.Max(this._tcpPort.Minimum, Math.Min(this._tcpPort.Maximum, info.TcpPort));
            this._timeout.Value = Math.Max(this._timeout.Minimum, Math.Min(this._timeout.Maximum, info.ReceiveTimeout));
            this.UpdateEnabled();

            DeviceDlgInfo result = new DeviceDlgInfo
            {
                IsOkPressed = this.ShowDialog() == DialogResult.OK,
                IsConnectionMode = this._connectionRadio.Checked,
                // The number shown: Mono's box does not always take a number typed over a selection into Value.
                DeviceNumber = byte.TryParse(this._deviceNumber.Text, out byte shown) && shown <= this._deviceNumber.Maximum ? shown : (byte)this._deviceNumber.Value,
                ModbusType = LinkTypes[Math.Max(0, this._linkCombo.SelectedIndex)],
                PortNumber = this._portCombo.SelectedItem is int port ? port : info.PortNumber,
                Ip = this._ipBox.Text.Trim(),
                TcpPort = (int)this._tcpPort.Value,
                ReceiveTimeout = (int)this._timeout.Value
            };
            return result;
        }
    }
}
