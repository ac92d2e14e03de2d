/*
 * Encodes the RST block as five words with opcode 0x0B, and renders an Rst line for the listing.
 * The binary takes output 1, then input 2, then input 1, then a zero word. Pins whose option is
 * not "direct" get 0x8000 in the binary and "!" in the listing. The listing shows inputs by
 * ascending key.
 */
namespace VELLATEC.MR771
{
    class RstInstruction : VELLATEC.VELLATECMr731.BlockInstruction
    {
        public RstInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 5;
        }

        public override string GenerateAsm(VELLATEC.HelperClasses.MemManager mm)
        {
            string asmStr;

            asmStr = "CODE 0x" + _memObject.Addr.ToString("X4") + ": Rst(";

            if (outputs[1]._option != "direct")
            {
                asmStr += "!";
            }
            asmStr += outputs[1]._name + ":0x" + GetAddress(mm, outputs[1]).ToString("X4");

            // Keys must run from 1 to inputs.Count without gaps, or the dictionary lookup throws.
            for (int ii = 1; ii <= inputs.Count; ++ii)
            {
                 asmStr += ",";
            
                 if (inputs[ii]._option != "direct")
                 {
                     asmStr += "!";
                 }
                 asmStr += inputs[ii]._name + ":0x" + GetAddress(mm, inputs[ii]).ToString("X4");
            }
            asmStr += ");\n";
            return asmStr;
        }

        public override ushort[] GenerateBin(VELLATEC.HelperClasses.MemManager mm)
        {
            ushort[] bcode = new ushort[_blockSize];
            // SrtInstruction produces this same layout with 0x010B; this word alone tells the two
            // apart.
            bcode[0] = 0x0B;

            //откуда
            bcode[1] = GetAddress(mm, outputs[1]);
            if (outputs[1]._option != "direct")
            {
                bcode[1] |= 0x8000;
            }

            //к чему
            bcode[2] = GetAddress(mm, inputs[2]);
            if (inputs[2]._option != "direct")
            {
                bcode[2] |= 0x8000;
            }

            //что
            bcode[3] = GetAddress(mm, inputs[1]);
            if (inputs[1]._option != "direct")
            {
                bcode[3] |= 0x8000;
            }
            
            //комментарий
            bcode[4] = 0;
            
            return bcode;
        }

    }
}
