/*
 * Hosts one configuration page chosen by the device's major version: 9 and up uses
 * ConfigurationBaseForm over Configuration915, lower versions use it over Configuration. The page
 * is embedded as a borderless child form, shown when this form loads and closed together with it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SYREDOR.CS.Structures;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;

namespace SYREDOR.CS
{
    /// <summary>
    /// Конфигурация ТЦС100. Структура выбирается по версии, как в CS.Deserialize: с версии 9 -
    /// Configuration915 (0x100), до неё - Configuration (0x300); страницей служит общая ConfigurationBaseForm.
    /// </summary>
    public class CsConfigurationForm : DevicePageForm
    {
        public CsConfigurationForm()
        {
        }

        public CsConfigurationForm(CS device)
        {
            this._device = device;
            this.SetTitle();
            // For example, Version1 = 9 picks the 915 structure and Version1 = 8 picks the older
            // one.
            this.Page = device.Version.Value.Version1 >= 9
                ? (Form)new ConfigurationBaseForm<ConfigurationStruct915>(device, device.Configuration915)
                : new ConfigurationBaseForm<ConfigurationStruct>(device, device.Configuration);
            // A form must stop being top-level before it can be placed inside another control.
            this.Page.TopLevel = false;
            this.Page.FormBorderStyle = FormBorderStyle.None;
            this.SetContent(this.Page);
            this.Load += (s, e) => this.Page.Show();
            this.FormClosed += (s, e) => this.Page.Close();
        }

        public Form Page { get; }

        public override Type FormDevice => typeof(CS);

        public override string NodeName => "Конфигурация";

        public override Image NodeImage => Resources.config.ToBitmap();
    }
}
