/*
 * Holds one snapshot of discrete device state as three ushort arrays of 18, 16 and 16 words and
 * exposes named groups of bits from them as bool arrays. Most groups are bit ranges cut from _base
 * by GetBitsArray. The fault list and its combined logic flag are built bit by bit from the first
 * two words of _alarm.
 */
#region using

using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

#endregion

namespace SYREDOR.MR901.Old.Measuring.Structures
{
    public class DiscretDataBaseStruct : StructBase
    {
        /// <summary>
        /// Array lengths are in words: 18 words of _base give 288 bits, enough for the highest bit
        /// index requested below, 268.
        /// </summary>
        private const int BASE_SIZE = 18;
        private const int ALARM_SIZE = 16;
        private const int PARAM_SIZE = 16;

        #region [Private fields]
        [Layout(0, Count = BASE_SIZE)] private ushort[] _base;
        [Layout(1, Count = ALARM_SIZE)] private ushort[] _alarm;
        [Layout(2, Count = PARAM_SIZE)] private ushort[] _param;
        #endregion [Private fields]


        public bool[] DiscretInputs => _base.GetBitsArray(0,23);

        public bool[] InputsLogicSignals => _base.GetBitsArray(24,39);

        public bool[] OutputLogicSignals => _base.GetBitsArray(40, 55);

        public bool[] OperatingCurrent => _base.GetBitsArray(56,70);

        public bool[] MaximumCurrent => _base.GetBitsArray( 71,134);

        public bool[] ExternalDefenses => _base.GetBitsArray(135, 150);

        public bool[] FreeLogic => _base.GetBitsArray( 151, 182);

        public bool[] Urov => _base.GetBitsArray(186, 204);

   

        public bool[] State => _base.GetBitsArray(221, 223);

        public bool[] Relays => _base.GetBitsArray( 227, 244);

        public bool[] Indicators => _base.GetBitsArray( 245, 256);

        public bool[] ControlSignals => _base.GetBitsArray( 259, 266);

        /// <summary>
        /// The V203 ranges are the Relays, Indicators and ControlSignals ranges shifted up by two
        /// bits, so the same names map to different bits of _base.
        /// </summary>
        public bool[] Relaysv203 => _base.GetBitsArray(229, 246);

        public bool[] IndicatorsV203 => _base.GetBitsArray(247, 258);

        public bool[] ControlSignalsV203 => _base.GetBitsArray(261, 268);



        /// <summary>
        /// Returns 18 flags: bits 0 to 10 and 12 to 14 of _alarm[0], then FaultLogic, then bits 4
        /// to 6 of _alarm[1]. Bit 11 is skipped, and the five bits merged into FaultLogic appear
        /// only as that single entry.
        /// </summary>
        public bool[] Faults
        {
            get { return new[]
                {
                    _alarm[0].GetBit(0),
                    _alarm[0].GetBit(1),
                    _alarm[0].GetBit(2),
                    _alarm[0].GetBit(3),
                    _alarm[0].GetBit(4),
                    _alarm[0].GetBit(5),
                    _alarm[0].GetBit(6),
                    _alarm[0].GetBit(7),
                    _alarm[0].GetBit(8),
                    _alarm[0].GetBit(9),
                    _alarm[0].GetBit(10),
                    _alarm[0].GetBit(12),
                    _alarm[0].GetBit(13),
                    _alarm[0].GetBit(14),
                    FaultLogic,
                    _alarm[1].GetBit(4),
                    _alarm[1].GetBit(5),
                    _alarm[1].GetBit(6)
                }; }
        }

        public bool FaultLogic => _alarm[0].GetBit(15) || _alarm[1].GetBit(0) || _alarm[1].GetBit(1) || _alarm[1].GetBit(2) || _alarm[1].GetBit(3);
    }
}
