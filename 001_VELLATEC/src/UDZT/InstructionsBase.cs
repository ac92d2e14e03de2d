using System.Collections.Generic;
using VELLATEC.HelperClasses;

namespace VELLATEC.UDZT
{
    /// <summary>
    /// Класс представляет собой любую инструкцию из структуры логической программы.
    /// </summary>
    class InstructionsBase
    {
        /// <summary>
        /// Sub-instructions are located, sized and emitted in list order, so the order of this list
        /// is the order of the code in the binary image.
        /// </summary>
        protected List<InstructionsBase> SubInstructions; //подинструкции. т.е инструкции не входящие в регистр инструкционной памяти.
                                                          //название инструкции. название подинструкций формируется на основе названия инструкции.
        protected string instructionName;
        protected string segmentName;           //сегмент, в котором располагается инструкция. сегменты задаются в компоновщике. 
                                                //каждый сегмент имеет заранее определенное размер, заданные адреса начала, а так же позволяют перекрывать приложения
        protected MemObject _memObject;              // выделенный для инструкции кусок памяти. Для контроллера alloc, контролер оперирует только ячейками памяти.

        protected string deviceName;            //имя устройства.
        protected double deviceVersion;         //Версия устройства. Могут быть изменения в памяти контроллера.
                                                //                   Устройства с разным железом но с одним именем (MR901, MR902)

        public InstructionsBase()
        {
            SubInstructions = new List<InstructionsBase>();
        }

        public InstructionsBase(string sName)
        {
            segmentName = sName;
            SubInstructions = new List<InstructionsBase>();
        }

        public virtual void Clear()
        {
            SubInstructions.Clear();
        }
        /// <summary>
        /// Выделение памяти под для инструкции. В инструкциях которые не входят в регистры инструкии идет выделение под подпрограммы (SubInstructions).
        /// </summary>
        /// <param name="mm"></param>
        public virtual void Locate(ref MemManager mm)
        {
            // The base instruction itself takes zero cells; it only fixes a position before its
            // sub-instructions are allocated.
            _memObject = mm.Allocate(MEMTYPE.CODE, 0, instructionName);

            foreach (var subins in SubInstructions)
            {
                subins.Locate(ref mm);
            }

        }
        /// <summary>
        /// Обновление значений хранимых в памяти.
        /// </summary>
        public virtual void UpdateValue()
        {
            foreach (var subins in SubInstructions)
            {
                subins.UpdateValue();
            }
        }

        public virtual void InstructionInit(string name)
        {
            instructionName = name;
        }

        /// <summary>
        /// This overload also sets deviceName, and the instruction name is the device name joined
        /// directly to proj, with no separator.
        /// </summary>
        public void InstructionInit(string device, string proj)
        {
            deviceName = device;
            instructionName = device + proj;
        }

        /// <summary>
        /// Вернуть размер инструкции в регистрах памяти(Для контроллера АЛЛОК)
        /// </summary>
        /// <returns>Размер инструкции</returns>
        public virtual int GetBinSize()
        {
            // The size is the sum over the sub-instructions only; the base instruction adds no
            // cells of its own.
            int size = 0;
            foreach (var subInstr in SubInstructions) size += subInstr.GetBinSize();
            return size;
        }

        /// <summary>
        /// Вернуть размер инструкции в мнемониках ассемблера
        /// (Для отладки генератора КК)
        /// </summary>
        /// <returns>Размер инструкции</returns>
        public virtual int GetAsmSize()
        {
            int size = 0;

            foreach (var subInstr in SubInstructions) size += subInstr.GetAsmSize();

            return size;
        }
        /// <summary>
        /// Генерация асемблерной структуры логической программы.(Для отладки генератора КК)).
        /// </summary>
        /// <param name="mm">Выделенная для каждого сегмента память.</param>
        /// <returns>Строка содержащая структуру логической программы.</returns>
        public virtual string GenerateAsm(MemManager mm)
        {
            string strAsm = ";----- " + instructionName + " -----;\n";
            strAsm += "; SEGMENT :" + segmentName + "\n";
            strAsm += "; Memory Usage    : 0x" + GetBinSize().ToString("X4") + "\n";

            foreach (var subIns in SubInstructions)
            {
                strAsm += subIns.GenerateAsm(mm);
            }

            strAsm += ";----- END OF " + instructionName + " -----;\n";

            return strAsm;

        }
        /// <summary>
        /// Генерация машинного кода логической программы.
        /// </summary>
        /// <param name="mm">Выделенная для каждого сегмента память.</param>
        /// <returns>Массив ячеек памяти(2 байта на ячейку) с кодом логической программы.</returns>  
        public virtual ushort[] GenerateBin(MemManager mm)
        {
            int subBinSize = 0;

            int sizeOfInstruction = 0;

            // The buffer is sized before generation. This relies on each sub-instruction returning
            // exactly GetBinSize() cells; otherwise CopyTo overflows or leaves zero cells.
            foreach (var subIns in SubInstructions) sizeOfInstruction += subIns.GetBinSize();

            var buff = new ushort[sizeOfInstruction];

            foreach (var subIns in SubInstructions)
            {
                ushort[] bin = subIns.GenerateBin(mm);
                // Each child's code is placed straight after the previous child's, with no gaps.
                bin.CopyTo(buff, subBinSize);
                subBinSize += bin.Length;
            }
            return buff;
        }
    }
}
