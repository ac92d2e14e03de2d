using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR7.Configuration.Structures;

namespace SYREDOR.MR7.Configuration
{
    /// <summary>
    /// Конфигурация МР801: образ ConfigurationStructV305 (0x1000) читается, пишется, сохраняется в XML
    /// (корень "МР801"). The older ConfigurationStruct shows no words in the first commit, so the page
    /// works on the V305 image for every version.
    /// </summary>
    public class Mr7ConfigurationForm : ConfigurationBaseForm<ConfigurationStructV305>
    {
        public Mr7ConfigurationForm() { }

        public Mr7ConfigurationForm(Mr7 device) : base(device, device.ConfigurationV305) { }

        public override Type FormDevice => typeof(Mr7);
    }
}
