/*
 * Maps a device block of 18 base, 16 alarm and 16 parameter words onto boolean and string views.
 * Each property slices bits out of one array through Common.GetBitsArray or Common.GetBit, so the
 * bit indices must match the block layout. Several ranges overlap: FreeLogic and Urov share bits
 * 186 to 190, and Automatics lies inside Urov. Properties recompute on every read and keep no
 * state beyond the three arrays.
 */
using System.Collections.Generic;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.Mr762.Version2.Measuring.Structures
{
    public class DiscretDataBaseStruct : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// The base block holds 18 words, which is 288 bits, so base bit indices run from 0 to 287.
        /// </summary>
        private const int BASE_SIZE = 18;
        private const int ALARM_SIZE = 16;
        private const int PARAM_SIZE = 16;


        [Layout(0, Count = BASE_SIZE)] private ushort[] _base; //общая дискреты

        [Layout(1, Count = ALARM_SIZE)] private ushort[] _alarm; //сигналы неисправности

        [Layout(2, Count = PARAM_SIZE)] private ushort[] _param;

        #endregion [Private fields]

        #region Base

        public bool[] DiscretInputs => Common.GetBitsArray(_base, 0, 39);

        public bool[] InputsLogicSignals => Common.GetBitsArray(_base, 40, 55);

        public bool[] OutputLogicSignals => Common.GetBitsArray(_base, 56, 71);

        public bool[] MaximumCurrent => Common.GetBitsArray(_base, 72, 103);

        public bool[] Voltage => Common.GetBitsArray(_base, 104, 137);

        public bool[] ExternalDefenses => Common.GetBitsArray(_base, 143, 158);

        public bool[] FreeLogic => Common.GetBitsArray(_base, 159, 190);

        public bool[] Urov => Common.GetBitsArray(_base, 186, 204);

        /// <summary>
        /// Concatenates bits 191–195 with bits 259–261, in that order, so callers find the second
        /// group right after the first.
        /// </summary>
        public bool[] State
        {
            get
            {
                List<bool> result = new List<bool>();
                result.AddRange(Common.GetBitsArray(_base, 191, 195));
                result.AddRange(Common.GetBitsArray(_base, 259, 261));
                return result.ToArray();
            }
        }

        public bool[] Relays => Common.GetBitsArray(_base, 206, 239);

        public bool[] Indicators => Common.GetBitsArray(_base, 240, 251);
        public bool[] ControlSignals => Common.GetBitsArray(_base, 254, 257);

        public bool[] Automatics => Common.GetBitsArray(_base, 200, 204);



        #endregion


        /// <summary>
        /// Builds 16 flags in a fixed order: alarm[0] bits 0–3 and 6–15, skipping bits 4 and 5,
        /// then alarm[1] bits 0 and 1.
        /// </summary>
        public bool[] Faults => new[]
        {
            Common.GetBit(_alarm[0], 0),//Неисправность
            Common.GetBit(_alarm[0], 1),//Ошибка ЦПУ
            Common.GetBit(_alarm[0], 2),//ТНА
            Common.GetBit(_alarm[0], 3),//Вн. Неисправность
            Common.GetBit(_alarm[0], 6),//Неисп.Iд1
            Common.GetBit(_alarm[0], 7),//Неисп.Iд2
            Common.GetBit(_alarm[0], 8),//Неисп.Iд3
            Common.GetBit(_alarm[0], 9),//Неисп.Iд4
            Common.GetBit(_alarm[0], 10),//Неисп.In
            Common.GetBit(_alarm[0], 11),//Неисп.In1
            Common.GetBit(_alarm[0], 12),//Неисп.Iв
            Common.GetBit(_alarm[0], 13),//Неисп.Iг
            Common.GetBit(_alarm[0], 14),//Неисп.U
            Common.GetBit(_alarm[0], 15),//Неисп.Асинх.Режим
            Common.GetBit(_alarm[1], 0),//КЗ в обмотке статора
            Common.GetBit(_alarm[1], 1),//Замыкание на землю статора
        };


        /// <summary>
        /// Reads bits 0–13 of _param as seven pairs, each a sign bit followed by an error bit. The
        /// loop reads index 13, so the bit array must hold at least 14 entries.
        /// </summary>
        public string[] CurrentsSymbols
        {
            get
            {
                var currents = Common.GetBitsArray(_param, 0, 13);
                var symbols = new string[7];
                for (int i = 0; i < 14; i+=2)
                {
                    symbols[i / 2] = GetCurrentSymbol(currents[i], currents[i + 1]);
                }
                return symbols;
            }
        }
        /// <summary>
        /// A set error bit yields an empty string whatever the sign bit; otherwise a set sign bit
        /// gives "-" and a clear one gives "+". For example, the pair (true, false) yields "-".
        /// </summary>
        private string GetCurrentSymbol(bool symbol, bool error)
        {
            return error ? string.Empty : symbol ? "-" : "+";
        }

        /// <summary>
        /// True when any of bits 5 to 9 of alarm[2] is set; | evaluates every GetBit but gives the
        /// same result as ||.
        /// </summary>
        public bool FaultLogic => Common.GetBit(_alarm[2], 5) | Common.GetBit(_alarm[2], 6) | Common.GetBit(_alarm[2], 7) | Common.GetBit(_alarm[2], 8) | Common.GetBit(_alarm[2], 9);
    }
}
