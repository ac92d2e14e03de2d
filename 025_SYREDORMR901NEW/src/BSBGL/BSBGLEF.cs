using System;
using VELLATEC.Forms;

namespace SYREDOR.MR901NEW.BSBGL
{
    /// <summary>
    /// Логическая программа МР901: листы схемы (BSBGLTab) компилируются в программу устройства и
    /// пишутся страницами (номер страницы 0x4000, страница 0x4300, запуск 0x0E00, переменные 0x4100);
    /// программа запускается и останавливается командами 0x0D09 и 0x0D08.
    /// </summary>
    public class BSBGLEF : LogicProgramBaseForm
    {
        public BSBGLEF() { }

        public BSBGLEF(MR901New device) : base(device, device.DeviceType, null, device.StartSpl, device.StopSpl) { }

        public override Type FormDevice => typeof(MR901New);

        protected override void JoinProgramAreas()
        {
            MR901New device = (MR901New)this._device;
            this.WriteByPages(device.ProgramPageStruct, device.SourceProgramStruct, device.ProgramStartStruct, device.ProgramSignalsStruct);
        }
    }
}
