using System;
using SYREDOR.Forms.DevicePages;

namespace SYREDOR.ITKZ_3U0
{
    /// <summary>
    /// Измерения ИТКЗ: измерения, дополнительные измерения, состояние U0, блинкер аварий и реле аварий,
    /// каждое на своей вкладке
    /// </summary>
    public class ItkzMeasuringForm : MeasuringBaseForm
    {
        public ItkzMeasuringForm()
        {
        }

        public ItkzMeasuringForm(ItkzDeviceU0 device) : base(device)
        {
            this.AddEntity(device.Measuring, "Измерения");
            this.AddEntity(device.MeasuringU0, "Измерения дополнительные");
            this.AddEntity(device.StatusU0, "Состояние напряжения U0");
            this.AddEntity(device.Blinker, "Блинкер аварий");
            this.AddEntity(device.ReleConfigMeasuring, "Конфигурация реле аварий");
        }

        public override Type FormDevice => typeof(ItkzDeviceU0);
    }
}
