namespace VELLATEC.VELLATECMr731
{
    /// <summary>
    /// Header block of an MR731 program: the ten fixed words the sibling encoders (MR771, UDZT)
    /// write, with the scheme identifier 1234 and no optional header text (no MR731 header text
    /// is known).
    /// </summary>
    class HeaderInstruction : InstructionsBase
    {
        private const int BlockSize = 10;

        public HeaderInstruction(string sName)
            : base(sName)
        {
        }

        public override void Locate(ref HelperClasses.MemManager mm)
        {
            _memObject = mm.Allocate(HelperClasses.MEMTYPE.CODE, BlockSize, _segmentName + "_HEADER");
        }

        public override int GetBinSize()
        {
            return _memObject.Size;
        }

        public override string GenerateAsm(HelperClasses.MemManager mm)
        {
            return "CODE 0x" + _memObject.Addr.ToString("X4") + ": CODEBEG();\n";
        }

        public override ushort[] GenerateBin(HelperClasses.MemManager mm)
        {
            ushort[] ret = new ushort[BlockSize];
            ret[0] = 1234; //идентификатор схемы
            return ret;
        }
    }

    /// <summary>
    /// Exit block: one word, the EXIT code 0x0001 that ends the program.
    /// </summary>
    class ExitInstruction : InstructionsBase
    {
        public ExitInstruction(string sName)
            : base(sName)
        {
        }

        public override void Locate(ref HelperClasses.MemManager mm)
        {
            _memObject = mm.Allocate(HelperClasses.MEMTYPE.CODE, 1, _segmentName + "_EXIT");
        }

        public override int GetBinSize()
        {
            return _memObject.Size;
        }

        public override string GenerateAsm(HelperClasses.MemManager mm)
        {
            return "CODE 0x" + _memObject.Addr.ToString("X4") + ": EXIT();\n";
        }

        public override ushort[] GenerateBin(HelperClasses.MemManager mm)
        {
            return new ushort[] { 0x0001 };
        }
    }
}
