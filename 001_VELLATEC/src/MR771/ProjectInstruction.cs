using VELLATEC.HelperClasses;

namespace VELLATEC.MR771
{
    /// <summary>
    /// Класс служит для хранения праметров проекта, 
    /// содержит список схем, которые хранятся в виде объектов SourceInstruction
    /// </summary>
    class ProjectInstruction : InstructionsBase
    {
        private int _segment = 0; // номер схемы
        public ProjectInstruction(string sName)
            : base(sName)
        {
        } // Конструктор

        public override void Clear() // Очистка проекта
        {
            _segment = 0;
            base.Clear();
        }
        /// <summary>
        /// Добавление очередной схемы
        /// </summary>
        /// <param name="sourceName">имя источника</param>
        public void AddInstruction(string sourceName, SchematicSystem schem)
        {
            // The schematic number is appended to the name so that each schematic gets its own
            // segment name, and memory objects named segment_variable stay distinct between
            // schematics.
            SourceInstruction si = new SourceInstruction(sourceName + _segment.ToString(), schem);
            si.InstructionInit(sourceName + _segment.ToString());
            _subInstructions.Add(si);
            // The counter only grows until Clear, so names are not reused even if an instruction
            // is removed from the list.
            _segment++;
        }
    /// <summary>
    /// Добавление обязательных инструкций: CODEBEG, CODEEND
    /// </summary>
    /// <param name="devName"></param>
    /// <param name="version"></param>
        public void AddHeaderAndExitInstruction(string devName, double version)
        {
            // Вставляем инструкцию CODEBEG
            HeaderInstruction hi = new HeaderInstruction(_segmentName, devName, version);
            // The header must come first in the list, so it is inserted at index 0 after all
            // schematics have been added. Calling this twice would produce two headers and two
            // exits.
            _subInstructions.Insert(0, hi);
            // Вставляем инструкцию Exit
            ExitInstruction exi = new ExitInstruction(_segmentName);
            // EXIT is appended after every schematic and must be the last instruction in the
            // program.
            _subInstructions.Add(exi);
        }


    }
}
