/*
 * Encodes the MS block as five words with opcode 0x0D, and renders it as a Mux line in the
 * listing. Each address word carries 0x8000 when its pin option is not "direct", and the listing
 * marks the same pins with "!".
 */
namespace VELLATEC.MR771
{
    class MuxInstruction : VELLATEC.VELLATECMr731.BlockInstruction
    {
        public MuxInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 5;
        }

        public override string GenerateAsm(VELLATEC.HelperClasses.MemManager mm)
        {
            string asmStr;

            // The listing line starts at the block's CODE address, so Locate must have run first.
            asmStr = "CODE 0x" + _memObject.Addr.ToString("X4") + ": Mux(";

            if (outputs[1]._option != "direct")
            {
                asmStr += "!";
            }
            asmStr += outputs[1]._name + ":0x" + GetAddress(mm, outputs[1]).ToString("X4");

            // The listing walks inputs in dictionary order, while the binary takes keys 3, 1, 2,
            // so the two orders differ.
            foreach (var item in inputs)
            {
                asmStr += ",";
                if (item.Value._option != "direct")
                {
                    asmStr += "!";
                }
                asmStr += item.Value._name + ":0x" + GetAddress(mm, item.Value).ToString("X4");
            }
            asmStr += ");\n";
            return asmStr;
        }

        public override ushort[] GenerateBin(VELLATEC.HelperClasses.MemManager mm)
        {
            ushort[] bcode = new ushort[_blockSize];
            // The word order is output, input 3, input 1, input 2, so all three input keys must
            // exist.
            bcode[0] = 0x0D;

            bcode[1] = GetAddress(mm, outputs[1]);
            if (outputs[1]._option != "direct")
            {
                bcode[1] |= 0x8000;
            }

            //сброс
            bcode[2] = GetAddress(mm, inputs[3]);
            if (inputs[3]._option != "direct")
            {
                bcode[2] |= 0x8000;
            }

            //выбираем 1 или 2

            bcode[3] = GetAddress(mm, inputs[1]);
            if (inputs[1]._option != "direct")
            {
                bcode[3] |= 0x8000;
            }

            bcode[4] = GetAddress(mm, inputs[2]);
            if (inputs[2]._option != "direct")
            {
                bcode[4] |= 0x8000;
            }

            return bcode;
        }

    }
}
