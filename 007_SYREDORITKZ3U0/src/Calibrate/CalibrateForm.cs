using System;
using System.Drawing;
using SYREDOR.Forms.DevicePages;
using SYREDOR.Forms.Properties;

namespace SYREDOR.ITKZ_3U0.Calibrate
{
    /// <summary>
    /// Калибровка ИТКЗ. ItkzDeviceU0 не объявляет ни одного блока калибровки и не называет его адреса
    /// (калибровочные структуры ИТКЗ V6 в 008 не привязаны ни к одному адресу этого устройства),
    /// поэтому страница ничего не читает и не пишет.
    /// </summary>
    public class CalibrateForm : DevicePageForm
    {
        public CalibrateForm()
        {
        }

        public CalibrateForm(ItkzDeviceU0 device)
        {
            this._device = device;
            this.SetTitle();
            this._statusLabel.Text = "Блок калибровки устройства не задан";
        }

        public override Type FormDevice => typeof(ItkzDeviceU0);

        public override string NodeName => "Калибровка";

        public override Image NodeImage => Resources.calibrate;
    }
}
