using System;
using VELLATEC.Forms;

namespace SYREDOR.MR901.Old.BSBGL
{
    /// <summary>
    /// Логическая программа МР901: листы схемы (BSBGLTab) проверяются и компилируются в программу
    /// устройства; размер программы - в строке состояния.
    /// </summary>
    public class BSBGLEF : LogicProgramBaseForm
    {
        public BSBGLEF() { }

        public BSBGLEF(Mr901Device device) : base(device, device.DeviceType, null) { }

        public override Type FormDevice => typeof(Mr901Device);
    }
}
