using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR7LDP.Configuration.Structures;

namespace SYREDOR.MR7LDP.Configuration
{
    /// <summary>
    /// Конфигурация МР801LDP: образ ConfigurationStructZ6 (0x1000) читается, пишется, сохраняется в XML
    /// (корень "МР801LDP"). ConfigurationStructZ10 shows no words in the first commit, so the page
    /// works on the Z6 image for every variant.
    /// </summary>
    public class Mr7LDPConfigurationForm : ConfigurationBaseForm<ConfigurationStructZ6>
    {
        public Mr7LDPConfigurationForm() { }

        public Mr7LDPConfigurationForm(Mr7LDP device) : base(device, device.ConfigurationZ6) { }

        public override Type FormDevice => typeof(Mr7LDP);
    }
}
