using System;
using VELLATEC.Forms;

namespace SYREDOR.MR7LDP.BSBGL
{
    /// <summary>
    /// Логическая программа МР801LDP: листы схемы (BSBGLTab) компилируются в программу устройства;
    /// программа запускается и останавливается командами 0x0D0D и 0x0D0C. The device names its program
    /// entities (page word 0x4000, source 0x4300, start 0x0E00), but no line of the first commit shows
    /// how the program is paged into them, so the page does not write the program itself.
    /// </summary>
    public class BSBGLEF : LogicProgramBaseForm
    {
        public BSBGLEF() { }

        public BSBGLEF(Mr7LDP device) : base(device, device.DeviceType, null, device.StartSpl, device.StopSpl) { }

        public override Type FormDevice => typeof(Mr7LDP);
    }
}
