/*
 * Binds the shared configuration page to the Configuration entity of Mr550Device. Reading, editing
 * and writing come from ConfigurationBaseForm; this class adds only the step after a successful
 * write.
 */
using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR550.Version2.Configuration.Structures;

namespace SYREDOR.MR550.Version2.Configuration
{
    /// <summary>
    /// Конфигурация МР550 версий после 1.0; после записи устройство просят подтвердить уставки.
    /// </summary>
    public class Mr550ConfigurationFormV2 : ConfigurationBaseForm<ConfigurationStructV2>
    {
        public Mr550ConfigurationFormV2() { }

        public Mr550ConfigurationFormV2(Mr550Device device) : base(device, device.Configuration) { }

        /// <summary>
        /// The confirm request goes out after base.OnWriteOk, so it follows a completed block
        /// write. The cast relies on _device holding the Mr550Device.
        /// </summary>
        protected override void OnWriteOk()
        {
            base.OnWriteOk();
            ((Mr550Device)this._device).WriteConfiguration();
        }

        public override Type FormDevice => typeof(Mr550Device);
    }
}
