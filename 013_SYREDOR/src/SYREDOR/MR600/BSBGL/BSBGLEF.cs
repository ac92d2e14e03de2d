using System;
using VELLATEC.Forms;

namespace SYREDOR.MR600.BSBGL
{
    /// <summary>
    /// Редактор свободно программируемой логики МР600 (версии от 3.0): листы схемы (BSBGLTab) и
    /// библиотека блоков; листы проверяются и компилируются в программу устройства (Compiler). The
    /// first commit shows no address of the MR600 logic program, so the page does not write it.
    /// </summary>
    public class BSBGLEF : LogicProgramBaseForm
    {
        public BSBGLEF()
        {
        }

        public BSBGLEF(MR600 device) : base(device, device.DeviceType, AssemblyResources.Resources.BlockLib) { }

        public override Type FormDevice => typeof(MR600);
    }
}
