using System;
using System.Windows.Forms;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MR7LDP.Diagnostics
{
    /// <summary>
    /// Информация об устройстве: всё, что прочитано из его идентификации (тип, версия, исполнение, ...)
    /// </summary>
    public class AllInformationsDeviceForm : DevicePageForm
    {
        public AllInformationsDeviceForm() { }

        public AllInformationsDeviceForm(Mr7LDP device)
        {
            this._device = device;
            this.SetContent(new PropertyGrid { SelectedObject = device.Info, HelpVisible = false, ToolbarVisible = false });
            this.SetTitle();
        }

        public override Type FormDevice => typeof(Mr7LDP);

        public override string NodeName => "Информация об устройстве";
    }
}
