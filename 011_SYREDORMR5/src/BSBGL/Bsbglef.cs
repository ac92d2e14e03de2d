using System;
using VELLATEC.Forms;

namespace SYREDOR.MR5.BSBGL
{
    /// <summary>
    /// Логическая программа МР5 в редакторе схем: проект в файле (*.prj), запись программы (компилятор "MR5")
    /// в исходную программу (0xB000) и слова запуска, затем эмуляция - циклическое чтение переменных (0xA000).
    /// Своей библиотеки блоков у МР5 нет.
    /// </summary>
    public class Bsbglef : LogicProgramBaseForm
    {
        public Bsbglef()
        {
        }

        public Bsbglef(MR5Device device)
            : base(device, "MR5", null, device.SourceProgramStruct, device.ProgramStartStruct, device.ProgramSignalsStruct)
        {
        }

        public override Type FormDevice => typeof(MR5Device);
    }
}
