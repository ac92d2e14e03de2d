/*
 * Encodes the T block as six words: opcode 0x0C with the timer type in the high byte, the output
 * and input addresses, the delay in hundredths, and two zero words. The listing line shows input,
 * output, type and time without inversion marks.
 */
namespace VELLATEC.MR771
{
    class TimerInstruction : VELLATEC.VELLATECMr731.BlockInstruction
    {
        public TimerInstruction(string sName, SchematicSystem schem)
            : base(sName, schem)
        {
            _blockSize = 6;
        }

        public override string GenerateAsm(VELLATEC.HelperClasses.MemManager mm)
        {
            string asmStr;

            //данные таймера
            asmStr = "CODE 0x" + _memObject.Addr.ToString("X4") + ": Timer(";
            asmStr += inputs[1]._name + ":0x" + GetAddress(mm, inputs[1]).ToString("X4");
            asmStr += "," + outputs[1]._name + ":0x" + GetAddress(mm, outputs[1]).ToString("X4");
            asmStr += ",Type:" + _userData["timerType"];
            asmStr += ",Time:" + _userData["time"];
            asmStr += ");\n";

            return asmStr;

        }

        public override ushort[] GenerateBin(VELLATEC.HelperClasses.MemManager mm)
        {
            // A timerType of 2 gives the header 0x020C.
            ushort[] bcode = new ushort[_blockSize];
            //имя строки таймера
            bcode[0] = (ushort)(0x0C + (System.Convert.ToUInt16(_userData["timerType"]) * 0x100));
            //откуда
            bcode[1] = GetAddress(mm, outputs[1]);
            if (outputs[1]._option != "direct")
            {
                bcode[1] |= 0x8000;
            }
            //что
            bcode[2] = GetAddress(mm, inputs[1]);
            if (inputs[1]._option != "direct")
            {
                bcode[2] |= 0x8000;
            }

            // The time is scaled by 100 and rounded away from zero: 1.5 gives 150, and 0.125 gives
            // 12.5, which rounds to 13. Results above 65535 or below 0 make ToUInt16 throw
            // OverflowException.
            bcode[3] = System.Convert.ToUInt16(System.Math.Round(Unicon.Common.Connection.Common.ToDouble(_userData["time"]) * 100.0, System.MidpointRounding.AwayFromZero));
            bcode[4] = 0x0000;
            //комментарий
            bcode[5] = 0;

            return bcode;
        }

    }
}
