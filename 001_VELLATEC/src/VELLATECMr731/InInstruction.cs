/*
 * Encodes the "in" block as three words: an opcode chosen by baseNum, the inOutType value, and the
 * address of output 1.
 */
namespace VELLATEC.VELLATECMr731 
{
	class InInstruction : BlockInstruction
	{
		public InInstruction(string sName, SchematicSystem schem) 
			: base(sName, schem)
		{
			_blockSize = 3;
		}

		public override string GenerateAsm(HelperClasses.MemManager mm)
		{
            string asmStr = "CODE 0x" + _memObject.Addr.ToString("X4") + ": LDIN(";
            // Lists every output with inOutType after it; the keys must run from 1 to
            // outputs.Count.
            for (int i = 1; i <= outputs.Count; ++i)
			{
                asmStr += outputs[i]._name + ":0x" + GetAddress(mm, outputs[i]).ToString("X4");
                asmStr += "," + _userData["inOutType"];
			}
			return asmStr + ");\n";
		}

		public override ushort[] GenerateBin(HelperClasses.MemManager mm)
		{
            ushort[] bcode = new ushort[_blockSize];
            // baseNum values 0, 1 and 2 select opcodes 0x02 to 0x04; any other value leaves word 0
            // at zero.
            switch (System.Convert.ToInt32(_userData["baseNum"]))
            {
                case 0: bcode[0] = 0x02; break;
                case 1: bcode[0] = 0x03; break;
                case 2: bcode[0] = 0x04; break;
            }

            bcode[1] = System.Convert.ToUInt16(_userData["inOutType"]);
			bcode[2] = GetAddress(mm, outputs[1]);
			
			return bcode;
		}
	}
}
