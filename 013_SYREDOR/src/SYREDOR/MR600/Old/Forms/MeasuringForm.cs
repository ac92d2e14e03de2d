using System;
using SYREDOR.Forms.DevicePages;
using SYREDOR.MR600.Old.Structures;

namespace SYREDOR.MR600.Old.Forms
{
    /// <summary>
    /// Измерения МР600: аналоговая и дискретная базы данных и дата-время, читаемые в цикле
    /// </summary>
    public class MeasuringForm : MeasuringBaseForm<AnalogDataBase, DiscretDataBase>
    {
        public MeasuringForm()
        {
        }

        public MeasuringForm(MR600 device) : base(device, device.AnalogDataBase, device.DiscretDataBase)
        {
            this.AddEntity(device.DateTime, "Дата и время");
        }

        public override Type FormDevice => typeof(MR600);
    }
}
