/*
 * Binds the generic configuration page to the ITKZ device's Config block. All reading, writing and
 * display come from ConfigurationBaseForm.
 */
using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.ITKZ_3U0.Structures;

namespace SYREDOR.ITKZ_3U0
{
    /// <summary>
    /// Конфигурация ИТКЗ: блок конфигурации устройства (Config)
    /// </summary>
    public class ItkzConfigurationForm : ConfigurationBaseForm<ConfigStruct>
    {
        public ItkzConfigurationForm()
        {
        }

        /// <summary>
        /// device must not be null, because device.Config is read before the base constructor runs.
        /// </summary>
        public ItkzConfigurationForm(ItkzDeviceU0 device) : base(device, device.Config)
        {
        }

        public override Type FormDevice => typeof(ItkzDeviceU0);
    }
}
