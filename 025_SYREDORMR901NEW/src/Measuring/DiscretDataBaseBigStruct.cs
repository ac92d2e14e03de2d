/*
 * Decodes a 64-word block of discrete device state into named groups of flags. The three arrays
 * are filled in Layout order (32 base words, then 16 alarm words, then 16 parameter words). Every
 * property recomputes its result from those raw words on each read, using GetBitsArray or GetBit
 * on a bit range. Most groups slice the base block, while the fault properties read the alarm
 * block.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using System.Collections.Generic;

namespace SYREDOR.MR901NEW.Measuring
{
    using MBServer = Unicon.Common.Connection;

    public class DiscretDataBaseBigStruct : StructBase
    {
        private const int BASE = 32;
        private const int ALARM = 16;
        private const int PARAMS = 16;


/// <summary>
/// Layout indexes fix the block order, so changing any Count shifts every later block.
/// </summary>
[Layout(0, Count =32)] private ushort[] _base;
[Layout(1, Count =16)] private ushort[] _alarm;
[Layout(2, Count =16)] private ushort[] _params;

/// <summary>
/// Bit positions here are counted across the whole base array, not per word. The properties are not
/// in address order: RSTriggers (96–111) lies before LogicSignals.
/// </summary>
public bool[] Discrets { get { return MBServer.Common.GetBitsArray(this._base, 0, 71); } }
public bool[] LogicSignals { get { return MBServer.Common.GetBitsArray(this._base, 112, 143); } }
public bool[] ExtLogicSignals { get { return MBServer.Common.GetBitsArray(this._base, 144,159); } }
public bool[] DiffCurrents { get { return MBServer.Common.GetBitsArray(this._base, 160, 174); } }
public bool[] Currents { get { return MBServer.Common.GetBitsArray(this._base, 175, 238); } }
public bool[] ExternalDefenses { get { return MBServer.Common.GetBitsArray(this._base, 239, 262); } }
public bool[] Ssl { get { return MBServer.Common.GetBitsArray(this._base, 263, 310); } }
public bool[] Urov { get { return MBServer.Common.GetBitsArray(this._base, 311, 337); } }
public bool[] State { get { return MBServer.Common.GetBitsArray(this._base, 365, 369); } }
public bool[] GroupState { get { return MBServer.Common.GetBitsArray(this._base, 506, 507); } }
public bool[] Relays { get { return MBServer.Common.GetBitsArray(this._base, 375, 470); } }
public bool[] RSTriggers { get { return MBServer.Common.GetBitsArray(this._base, 96, 111); } }

public List<bool[]> Indicators
{
    get
    {
        // The LED bits are read as one array and split into consecutive pairs. Elements 0 and 1
        // form the first two-element indicator, 2 and 3 the second, and so on.
        bool[] leds = MBServer.Common.GetBitsArray(this._base, 471, 494);
        List<bool[]> indicators = new List<bool[]>();
        for (int i = 0; i < leds.Length; i += 2)
        {
            indicators.Add(new bool[] { leds[i], leds[i + 1] });
        }
        return indicators;
    }
}
public bool[] Control { get { return MBServer.Common.GetBitsArray(this._base, 497, 506); } }
        //Индикаторы неисправностей      
        public bool[] Faults
        {
            get
            {
                // The order is all 16 bits of the first alarm word, then bit 0 of the second word,
                // then one combined logic fault standing for bits 1–5, then bits 7, 8 and 9. That
                // gives 21 entries, and bit 6 of the second word is not reported here.
                return new bool[]
                {
                    MBServer.Common.GetBit(_alarm[0], 0),
                    MBServer.Common.GetBit(_alarm[0], 1),
                    MBServer.Common.GetBit(_alarm[0], 2),
                    MBServer.Common.GetBit(_alarm[0], 3),
                    MBServer.Common.GetBit(_alarm[0], 4),
                    MBServer.Common.GetBit(_alarm[0], 5),
                    MBServer.Common.GetBit(_alarm[0], 6),
                    MBServer.Common.GetBit(_alarm[0], 7),
                    MBServer.Common.GetBit(_alarm[0], 8),
                    MBServer.Common.GetBit(_alarm[0], 9),
                    MBServer.Common.GetBit(_alarm[0], 10),
                    MBServer.Common.GetBit(_alarm[0], 11),
                    MBServer.Common.GetBit(_alarm[0], 12),
                    MBServer.Common.GetBit(_alarm[0], 13),
                    MBServer.Common.GetBit(_alarm[0], 14),
                    MBServer.Common.GetBit(_alarm[0], 15),
                    MBServer.Common.GetBit(_alarm[1], 0),
                    //Неисправность логики
                    FaultLogic,
                    MBServer.Common.GetBit(_alarm[1], 7),
                    MBServer.Common.GetBit(_alarm[1], 8),
                    MBServer.Common.GetBit(_alarm[1], 9)
                };
            }
        }

        //Неисправность логики
        public bool FaultLogic
        {
            get
            {
                // Any set bit from 1 to 5 marks a logic fault. For example, _alarm[1] = 0x0004
                // (bit 2) gives true, which makes entry 17 of Faults true.
                return MBServer.Common.GetBit(_alarm[1], 1) |
                       MBServer.Common.GetBit(_alarm[1], 2) |
                       MBServer.Common.GetBit(_alarm[1], 3) |
                       MBServer.Common.GetBit(_alarm[1], 4) |
                       MBServer.Common.GetBit(_alarm[1], 5);
            }
        }

        //Aварии по неиправности цепей напряжения
        public bool[] NeisprTN
        {
            // This range counts across the alarm array as a whole, so it starts past the first
            // word.
            get { return MBServer.Common.GetBitsArray(this._alarm, 30, 35); }
        }
    }
}
