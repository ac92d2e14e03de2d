using System;
using System.Drawing;
using VELLATEC.Forms;

namespace SYREDOR.MR550.BSBGL
{
    /// <summary>
    /// Программирование логики МР550 в редакторе схем: листы схемы, проект в файле (*.prj), запись
    /// программы (1024 слова, компилятор дискретной логики) и её запуск в устройстве, затем эмуляция -
    /// циклическое чтение переменных программы на схему.
    /// </summary>
    public class BSBGLEF : LogicProgramBaseForm
    {
        public BSBGLEF() { }

        public BSBGLEF(Mr550Device device)
            : base(device, "MR550", AssemblyResources.Resources.BlockLib, device.SourceProgramStruct, device.ProgramStartStruct, device.ProgramSignalsStruct) { }

        public override Type FormDevice => typeof(Mr550Device);
        public override Image NodeImage => AssemblyResources.Resources.programming.ToBitmap();
        public override string NodeName => "Программирование";
    }
}
