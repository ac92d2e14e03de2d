/*
 * Lists every public property of the device's DeviceInfo as a name/value row in a details
 * ListView. The constructor builds the rows once by reflection, so they show device.Info as it was
 * when the page opened; nothing on this page refreshes them.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using SYREDOR.Devices;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MR5.v75.Diagnostics
{
    /// <summary>
    /// Информация об устройстве МР5 v75: всё, что устройство сообщило о себе (DeviceInfo)
    /// </summary>
    public class AllInformationsDeviceForm : DevicePageForm
    {
        public AllInformationsDeviceForm()
        {
        }

        public AllInformationsDeviceForm(MR5Device device)
        {
            this._device = device;
            this.SetTitle();
            ListView list = new ListView { View = View.Details, FullRowSelect = true };
            list.Columns.Add("Параметр", 200);
            list.Columns.Add("Значение", 300);
            // GetProperties promises no particular order, so the rows may not follow the
            // declaration order of DeviceInfo.
            foreach (PropertyInfo property in typeof(DeviceInfo).GetProperties())
            {
                list.Items.Add(new ListViewItem(new[] { property.Name, Convert.ToString(property.GetValue(device.Info)) }));
            }
            this.SetContent(list);
        }

        public override Type FormDevice => typeof(MR5Device);

        public override string NodeName => "Информация об устройстве";
    }
}
