/*
 * Encodes the MS16 block. The layout is a header with mask and address fields, then the input with
 * the last enumerated key, then the output, then the remaining inputs in order. The length is the
 * input count plus 2, and RevreshConst sets it once the pins are loaded.
 */
using System.Collections.Generic;

namespace VELLATEC.MR771
{
    class Mux16Instruction : VELLATEC.VELLATECMr731.BlockInstruction
    {
        public Mux16Instruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = inputs.Count + 2;
        }

        public void RevreshConst()
        {
            _blockSize = inputs.Count + 2;            
        }

        public override ushort[] GenerateBin(VELLATEC.HelperClasses.MemManager mm)
        {
            ushort[] bcode = new ushort[_blockSize];
            bcode[0] = (ushort)(0x1F + 
                0x100 * System.Convert.ToUInt16(_userData["mask"]) +
                0x1000 * System.Convert.ToUInt16(_userData["addr"]));

            // Keys are collected first so the last one can be picked out. Example with keys 1 to
            // 5: key 5 goes to word 1, the output to word 2, and keys 1 to 4 to words 3 to 6,
            // seven words in all.
            List<int> inputKeys = new List<int>();

            foreach (var item in inputs)
            {
                inputKeys.Add(item.Key);
            }

            foreach (var item in inputs)
            {
                if (item.Key == inputKeys[inputKeys.Count - 1])
                {
                    bcode[1] = GetAddress(mm, item.Value);                    
                }
            }

            // No word in this block carries the 0x8000 inversion flag.
            bcode[2] = GetAddress(mm, outputs[1]);

            int counter = 3;
            foreach (var item in inputs)
            {
                if (item.Key != inputKeys[inputKeys.Count - 1])
                {
                    bcode[counter] = GetAddress(mm, item.Value);
                    ++counter;
                }
            }
            return bcode;
        }
    }
}
