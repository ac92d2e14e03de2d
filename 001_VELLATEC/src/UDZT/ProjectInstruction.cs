namespace VELLATEC.UDZT
{
    /// <summary>
    /// Класс инструкции в которой будут содержаться все инструкции файла структуры логической программы.(Обработка блоков происходит в ней.)
    /// </summary>
    internal class ProjectInstruction : InstructionsBase
    {
        private int _segment;

        public ProjectInstruction(string sName) : base(sName){}

        public override void Clear()
        {
            // The counter is reset so that source names start from suffix 0 again after a clear.
            base.Clear();
            _segment = 0;
        }
        /// <summary>
        /// Добавление блоков структуры логической программы в формате vcl(проект использует эти компоненты и в vml при загрузке выполняется восстановление используя vcl).
        /// </summary>
        /// <param name="sourceName">Имя инструкции.</param>
        /// <param name="schem">Схема в VCL формате.</param>
        public void AddInstruction(string sourceName, SchematicSystem schem)
        {
            
            // The running counter is appended so that several sources with the same name still get
            // distinct instruction names, for example "Logic0", "Logic1".
            var instr = new SourceInstruction(sourceName + _segment, schem);
            instr.InstructionInit(sourceName + _segment);
            SubInstructions.Add(instr);
            _segment++;
        }

        /// <summary>
        /// Добавление заголовочной и конечной инструкции структуры логической программы(для обработки формата .lgc)
        /// </summary>
        /// <param name="device">Имя устройства.</param>
        /// <param name="version">Версия устройства.</param>
        public void AddHeaderAndExitInstruction(string device, double version)
        {
            var instr = new HeaderInstruction(segmentName, device, version);
            // The header must come first and the exit last, because GenerateBin writes
            // sub-instructions in list order.
            SubInstructions.Insert(0, instr);
            var endInstr = new ExitInstruction(segmentName);
            SubInstructions.Add(endInstr);
        }

        public void AddInstruction(SchematicSystem scheme, ushort[] bin, string device, double vers, string deviceConfig = "")
        {
            string instrName = device + "LogicProg";

            // Programs read back from a device are named "<device>LogicProg" plus the counter.
            var instr = new SourceInstruction(instrName + _segment, scheme);
            instr.InstructionInitFromBin(device, vers, bin, scheme, deviceConfig);
            SubInstructions.Add(instr);
            _segment++;
        }
    }
}
