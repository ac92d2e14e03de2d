using System;
using VELLATEC.Forms;

namespace SYREDOR.MR7LDP.BSBGL
{
    /// <summary>
    /// Логическая программа МР801LDP: листы схемы (BSBGLTab) компилируются в программу устройства и
    /// пишутся страницами (номер страницы 0x4000, страница 0x4300, запуск 0x0E00, переменные 0x4100);
    /// программа запускается и останавливается командами 0x0D0D и 0x0D0C.
    /// </summary>
    public class BSBGLEF : LogicProgramBaseForm
    {
        public BSBGLEF() { }

        public BSBGLEF(Mr7LDP device) : base(device, device.DeviceType, null, device.StartSpl, device.StopSpl) { }

        public override Type FormDevice => typeof(Mr7LDP);

        protected override void JoinProgramAreas()
        {
            Mr7LDP device = (Mr7LDP)this._device;
            this.WriteByPages(device.ProgramPageStruct, device.SourceProgramStruct, device.ProgramStartStruct, device.ProgramSignalsStruct);
        }
    }
}
