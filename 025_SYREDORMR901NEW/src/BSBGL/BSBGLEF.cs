using System;
using VELLATEC.Forms;

namespace SYREDOR.MR901NEW.BSBGL
{
    /// <summary>
    /// Логическая программа МР901: листы схемы (BSBGLTab) компилируются в программу устройства;
    /// программа запускается и останавливается командами 0x0D09 и 0x0D08. The first commit holds no page of this
    /// device that writes the program, so this page does not write it either.
    /// </summary>
    public class BSBGLEF : LogicProgramBaseForm
    {
        public BSBGLEF() { }

        public BSBGLEF(MR901New device) : base(device, device.DeviceType, null, device.StartSpl, device.StopSpl) { }

        public override Type FormDevice => typeof(MR901New);
    }
}
