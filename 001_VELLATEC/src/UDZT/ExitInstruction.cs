/*
 * Emits the one-word terminator that closes a logic program. Locate reserves a single code cell,
 * and GenerateBin writes 0x0001 into it, which is the value at which the binary reader in
 * SourceInstruction stops.
 */
using System;
using VELLATEC.HelperClasses;

namespace VELLATEC.UDZT
{
    /// <summary>
    /// Класс обработки конечной инструкции
    /// </summary>
    class ExitInstruction : InstructionsBase
    {
        const UInt16 BinCode = 0x0001;
        int _blockSize;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="sName">Имя сегмента.</param>
        public ExitInstruction(string sName)
            : base(sName)
        {
            _blockSize = 1;
        }
        public override string GenerateAsm(MemManager mm)
        {
            string strAsm = "CODE 0x" + _memObject.Addr.ToString("X4") + ": EXIT();\n";
            return strAsm;
        }
        public override ushort[] GenerateBin(MemManager mm)
        {
            ushort[] buff = new ushort[_blockSize];
            buff[0] = BinCode;
            return buff;
        }
        /// <summary>
        /// Reports the size recorded by Locate, so Locate must run first.
        /// </summary>
        public override Int32 GetBinSize()
        {
            return _memObject.Size;
        }
        public override void Locate(ref MemManager mm)
        {
            _memObject = mm.Allocate(MEMTYPE.CODE, _blockSize, segmentName + "_" + instructionName);

        }
    }
}
