using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MRUNIVERSAL.Measuring.Structures;

namespace SYREDOR.MRUNIVERSAL.Measuring
{
    /// <summary>
    /// Измерения: аналоговая (0xE00) и дискретная (0xD00) базы и часы устройства в цикле
    /// </summary>
    public class MrMeasuringForm : MeasuringBaseForm<AnalogDataBaseStruct, DiscretDataBaseStruct>
    {
        public MrMeasuringForm() { }

        public MrMeasuringForm(MRUniversal device) : base(device, device.AnalogDataBase, device.DiscretDataBase)
        {
            this.AddEntity(device.DateTime, "Дата и время");
        }

        public override Type FormDevice => typeof(MRUniversal);
    }
}
