using System.Runtime.InteropServices;

namespace VELLATEC.MR771
{
    /// <summary>
    /// Opcodes of the MR7xx/MR801/MR90x logic program (low byte of a block's first word).
    /// No file of the first commit lists this enum; its values are taken from the encoders beside
    /// it: EXIT 1 (UDZT ExitInstruction), LDIN 2 and XLDIN 3 (VELLATECMr731.InInstruction and the
    /// discrete set; 4 is the third input base, written as a literal), the literal opcodes of this
    /// namespace (RST 0x0B, SRT 0x010B, Timer 0x0C, Mux 0x0D, Less 0x1E, Mux16 0x1F, Decoder 0x20)
    /// and the order of the UDZT block types (BlockTypeDef), which lists the same blocks one
    /// opcode after another: SVOUT..NOT follow the inputs (the discrete set's Out 4, And 5, Or 6,
    /// Xor 7, Not 8 shifted by one, as RST/Timer/Mux are), and SYSJOURNAL..MORE count back from
    /// Less 0x1E. LDINP/XLDINP (inputs of bases 3 and 4) appear in no sibling; they take the two
    /// free codes after Mux.
    /// </summary>
    enum AoutPseLobj
    {
        EXIT = 0x01,
        LDIN = 0x02,
        XLDIN = 0x03,
        SVOUT = 0x05,
        AND = 0x06,
        OR = 0x07,
        XOR = 0x08,
        NOT = 0x09,
        LDINP = 0x0E,
        XLDINP = 0x0F,
        SYSJOURNAL = 0x11,
        ALM_JOURNAL = 0x12,
        LDIN16 = 0x13,
        XLDIN16 = 0x14,
        LDINK = 0x15,
        SVOUT16 = 0x16,
        ADD = 0x17,
        SUB = 0x18,
        MUL = 0x19,
        DIV = 0x1A,
        MAX = 0x1B,
        MIN = 0x1C,
        MORE = 0x1D
    }

    /// <summary>
    /// The optional header of the program: the 44-character header text, two characters per word
    /// (44 bytes give 22 words after the 10 fixed ones).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    struct AouthdrStruct
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 44)]
        public byte[] Text;
    }

    /// <summary>
    /// Base of the MR771 instructions. It derives from the VELLATECMr731 base, so that blocks of
    /// both namespaces live in one tree; _subInstructions is that base's list under the name the
    /// MR771 files use.
    /// </summary>
    class InstructionsBase : VELLATEC.VELLATECMr731.InstructionsBase
    {
        public InstructionsBase(string sName)
            : base(sName)
        {
        }

        protected System.Collections.Generic.List<VELLATEC.VELLATECMr731.InstructionsBase> _subInstructions
        {
            get { return subInstructions; }
        }
    }
}
