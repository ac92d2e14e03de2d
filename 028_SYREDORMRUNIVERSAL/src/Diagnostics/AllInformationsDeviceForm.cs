/*
 * Shows what was read from an MRUniversal device's identification by giving device.Info to a
 * PropertyGrid, with its help pane and toolbar hidden, as the page content, then sets the title.
 */
using System;
using System.Windows.Forms;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MRUNIVERSAL.Diagnostics
{
    /// <summary>
    /// Информация об устройстве: всё, что прочитано из его идентификации (тип, версия, исполнение, ...)
    /// </summary>
    public class AllInformationsDeviceForm : DevicePageForm
    {
        public AllInformationsDeviceForm() { }

        public AllInformationsDeviceForm(MRUniversal device)
        {
            this._device = device;
            // The grid lists whatever public properties Info exposes, so adding one there shows it
            // here.
            this.SetContent(new PropertyGrid { SelectedObject = device.Info, HelpVisible = false, ToolbarVisible = false });
            this.SetTitle();
        }

        public override Type FormDevice => typeof(MRUniversal);

        public override string NodeName => "Информация об устройстве";
    }
}
