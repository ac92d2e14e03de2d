/*
 * Chooses the configuration entity that fits the device type and firmware version, then hosts a
 * ConfigurationBaseForm over it as the borderless child of this page.
 */
using System;
using System.Windows.Forms;
using SYREDOR.Devices.MemoryEntityClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.MRUNIVERSAL.Configuration
{
    /// <summary>
    /// Конфигурация (0x1000): страница ConfigurationBaseForm над той раскладкой конфигурации, что
    /// соответствует типу и версии устройства (the device class holds one entity per layout).
    /// </summary>
    public class ConfigurationForm : DevicePageForm
    {
        public ConfigurationForm() { }

        public ConfigurationForm(MRUniversal device)
        {
            this._device = device;
            double v = device.Info.VersionDouble;
            // The type is tested first, then the version, from the highest threshold down. For
            // example, MR771 at 1.20 gets Configuration771Vers120 and at 1.19 gets
            // Configuration771. MR761OBR at 3.16 still gets ConfigurationOBRVers315. Any other
            // type at 3.15 gets ConfigurationVers315.
            Form page = device.DeviceType == "MR771"
                ? (v >= 1.21 ? Page(device.Configuration771Vers121) : v >= 1.20 ? Page(device.Configuration771Vers120) : Page(device.Configuration771))
                : device.DeviceType == "MR761OBR"
                    ? (v >= 3.15 ? Page(device.ConfigurationOBRVers315) : Page(device.ConfigurationOBR))
                    : v >= 3.16 ? Page(device.ConfigurationVers316) : v >= 3.15 ? Page(device.ConfigurationVers315) : Page(device.Configuration);
            page.TopLevel = false;
            page.FormBorderStyle = FormBorderStyle.None;
            page.Visible = true;
            this.SetContent(page);
            this.SetTitle();
        }

        /// <summary>
        /// This generic helper lets every branch above yield a Form although each entity has a
        /// different struct type; the constraints allow ConfigurationBaseForm&lt;T&gt; to be built
        /// for any of them.
        /// </summary>
        private Form Page<T>(MemoryEntity<T> configuration) where T : StructBase, new()
        {
            return new ConfigurationBaseForm<T>(this._device, configuration);
        }

        public override Type FormDevice => typeof(MRUniversal);

        public override string NodeName => "Конфигурация";
    }
}
