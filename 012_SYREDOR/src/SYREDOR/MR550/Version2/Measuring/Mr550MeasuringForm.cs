using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR550.Version2.Measuring.Structures;

namespace SYREDOR.MR550.Version2.Measuring
{
    /// <summary>
    /// Измерения МР550: аналоговая и дискретная базы и часы устройства, читаемые в цикле.
    /// </summary>
    public class Mr550MeasuringForm : MeasuringBaseForm<AnalogDataBaseStruct, DiscretDataBaseStruct>
    {
        public Mr550MeasuringForm() { }

        public Mr550MeasuringForm(Mr550Device device) : base(device, device.AnalogDataBase, device.DiscretDataBase)
        {
            this.AddEntity(device.DateAndTime, "Дата и время");
        }

        public override Type FormDevice => typeof(Mr550Device);
    }
}
