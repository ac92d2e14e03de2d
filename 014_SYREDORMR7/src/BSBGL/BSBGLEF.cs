using System;
using VELLATEC.Forms;

namespace SYREDOR.MR7.BSBGL
{
    /// <summary>
    /// Логическая программа МР801: листы схемы (BSBGLTab) компилируются в программу устройства;
    /// программа запускается и останавливается командами 0x0D0D и 0x0D0C. The first commit creates
    /// no entity for the program pages of this device, so the page does not write the program itself.
    /// </summary>
    public class BSBGLEF : LogicProgramBaseForm
    {
        public BSBGLEF() { }

        public BSBGLEF(Mr7 device) : base(device, device.DeviceType, null, device.StartSpl, device.StopSpl) { }

        public override Type FormDevice => typeof(Mr7);
    }
}
