/*
 * Encodes the "<" block as six words: opcode with shift, output address, input addresses, a return
 * constant and a zero word.
 */
namespace VELLATEC.MR771
{
    class LessInstruction : VELLATEC.VELLATECMr731.BlockInstruction
    {
		public LessInstruction(string sName, SchematicSystem schem)
			: base(sName, schem)
		{
            _blockSize = 6;
		}

        public override ushort[] GenerateBin(VELLATEC.HelperClasses.MemManager mm)
        {
           

            ushort[] bcode = new ushort[_blockSize];

            // shiftR goes into the high byte, so shiftR 2 gives 0x021E.
            bcode[0] = (ushort)(0x1E + (System.Convert.ToUInt16(_userData["shiftR"]) * 0x100));

            //откуда
            bcode[1] = GetAddress(mm, outputs[1]);
            if (outputs[1]._option != "direct")
            {
                bcode[1] |= 0x8000;
            }

            //из чего вычитаем
            for (int ii = 1; ii <= inputs.Count; ++ii)
            {
                // Input key ii goes to word 1+ii, and the keys must run from 1 to inputs.Count.
                // With two inputs they fill words 2 and 3, just before the constant at word 4.
                bcode[1+ii] = GetAddress(mm, inputs[ii]);
                if (inputs[ii]._option != "direct")
                {
                    bcode[1+ii] |= 0x8000;
                }
            }

            //константа возврата
            bcode[_blockSize - 2] = System.Convert.ToUInt16(_userData["ustavkaVozvr"]);
            //комментарий
            bcode[_blockSize - 1] = 0;

            return bcode;    
	}
}
}
