/*
 * Builds an opcode-0x20 block whose length grows with its outputs: a header word, one input
 * address, then one address per output.
 */
namespace VELLATEC.MR771
{
    class DeshInstruction : VELLATEC.VELLATECMr731.BlockInstruction
    {
        /// <summary>
        /// Pins are only read later by InstructionInit, so outputs is empty here and the size stays
        /// 2 until RevreshConst runs.
        /// </summary>
        public DeshInstruction(string sName, SchematicSystem schem)
			: base(sName, schem)
		{
            _blockSize = outputs.Count + 2;
		}

        public void RevreshConst()
        {
            _blockSize = outputs.Count + 2;      
        }

        public override ushort[] GenerateBin(VELLATEC.HelperClasses.MemManager mm)
        {
            ushort[] bcode = new ushort[_blockSize];
            // The header packs mask at 0x100 and addr at 0x1000 on top of the opcode; mask 3 with
            // addr 1 gives 0x1320.
            bcode[0] = (ushort)(0x20 + 
                0x100 * System.Convert.ToUInt16(_userData["mask"]) +
                0x1000 * System.Convert.ToUInt16(_userData["addr"]));

            //константа регистра
            bcode[1] = GetAddress(mm, inputs[1]);

            int oCounter = 2;
            foreach (var item in outputs)
            {
                // Output words get the 0x8000 flag when the pin option is not "direct"; the input
                // word never does.
                bcode[oCounter] = GetAddress(mm, item.Value);
                if (item.Value._option != "direct")
                {
                    bcode[oCounter] |= 0x8000;
                }
                ++oCounter;
            }
            return bcode;
        }

    }
}
