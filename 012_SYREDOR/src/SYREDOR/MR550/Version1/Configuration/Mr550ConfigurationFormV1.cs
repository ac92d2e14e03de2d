/*
 * Binds the shared configuration page to the ConfigurationV1 entity of Mr550Device. Reading,
 * editing and writing come from ConfigurationBaseForm; this class adds only the step after a
 * successful write.
 */
using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR550.Version1.Configuration.Structures;

namespace SYREDOR.MR550.Version1.Configuration
{
    /// <summary>
    /// Конфигурация МР550 версии 1.0; после записи устройство просят подтвердить уставки.
    /// </summary>
    public class Mr550ConfigurationFormV1 : ConfigurationBaseForm<ConfigurationStructV1>
    {
        public Mr550ConfigurationFormV1() { }

        public Mr550ConfigurationFormV1(Mr550Device device) : base(device, device.ConfigurationV1) { }

        /// <summary>
        /// The confirm request goes out after base.OnWriteOk, so it follows a completed block
        /// write. The cast relies on _device holding the Mr550Device given to the constructor.
        /// </summary>
        protected override void OnWriteOk()
        {
            base.OnWriteOk();
            ((Mr550Device)this._device).WriteConfiguration();
        }

        public override Type FormDevice => typeof(Mr550Device);
    }
}
