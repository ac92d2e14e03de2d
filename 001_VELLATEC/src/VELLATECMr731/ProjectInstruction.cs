/*
 * Root node that numbers each added source and brackets the list with header and exit blocks
 * before compilation.
 */
namespace VELLATEC.VELLATECMr731
{
    class ProjectInstruction : InstructionsBase
	{
        private int _segmentConuter;

        /// <summary>
        /// Конструктор
        /// </summary>
        public ProjectInstruction(string sName) : base(sName)
        {
            _segmentConuter = 0;
        }
        #region Очистка
        /// <summary>
        /// Очистить список
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            // Resets the counter so numbering restarts at 0 after a clear.
            _segmentConuter = 0;
        }
        #endregion 

        public void AddInstruction(string sourceName, SchematicSystem schem)
		{
        	// A running counter makes segment names unique. Two sources named "LOGIC" become
        	// "LOGIC0" and "LOGIC1", which keeps their variable names apart in DATA lookups.
        	SourceInstruction src = new SourceInstruction(sourceName + _segmentConuter.ToString(), schem);            
            src.InstructionInit(sourceName + _segmentConuter.ToString());
            subInstructions.Add(src);
            ++_segmentConuter;
		}

        public void AddHeaderAndExitInstruction(string devName, double version)
        {
            HeaderInstruction header = new HeaderInstruction(_segmentName);
            // The header is inserted at index 0 so it comes before every source.
            subInstructions.Insert(0, header);

            ExitInstruction exit = new ExitInstruction(_segmentName);
            subInstructions.Add(exit);
        }
	}
}
