namespace SYREDOR.Devices.Structures.FreeLogicStructures
{
    /// <summary>
    /// Переменные программы свободной логики: ramWords слов памяти программы
    /// </summary>
    public class LogicProgramSignals : SomeStruct
    {
        public LogicProgramSignals()
        {
        }

        public LogicProgramSignals(int ramWords)
        {
            this.Values = new ushort[ramWords];
        }
    }
}
