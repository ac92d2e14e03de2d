/*
 * Shows a single label with the device's node name and full version string.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;

namespace SYREDOR.CS
{
    /// <summary>
    /// Сведения о ПО ТЦС100: версия, прочитанная при подключении (или выбранная вручную)
    /// </summary>
    public class PoInformationForm : DevicePageForm
    {
        public PoInformationForm()
        {
        }

        public PoInformationForm(CS device)
        {
            this._device = device;
            this.SetTitle();
            // "\r\n" puts the version on a second line of the label.
            this.SetContent(new Label { Text = "Устройство: " + device.NodeName + "\r\nВерсия ПО: " + device.Version.Value.VersionFull, Padding = new Padding(10) });
        }

        public override Type FormDevice => typeof(CS);

        public override string NodeName => "Информация о ПО";

        public override Image NodeImage => Resources.information_icon.ToBitmap();
    }
}
