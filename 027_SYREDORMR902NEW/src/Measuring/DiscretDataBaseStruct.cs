/*
 * Holds one discrete-information snapshot as three ushort word arrays, numbered 0–2 by their
 * Layout attributes with 32, 16 and 16 words. Named properties turn bit ranges or single bits of
 * those words into bool arrays. The code here never assigns the arrays, so indexing them while
 * they are null throws.
 */
using System.Collections.Generic;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.MR902New.Measuring
{
    /// <summary>
    /// База дискретной информации
    /// </summary>
    public class DiscretDataBaseStruct : SYREDOR.Devices.Structures.StructBase
    {
        #region CONST
        #region BASE

        /// <summary>
        /// 32 words give 512 bits, numbered 0–511, so every bit index read below (the highest is
        /// 507) falls inside _base.
        /// </summary>
        const int BASE = 32;

        #endregion

        #region FAULTS

        const int ALARM = 16;

        #endregion

        #region PARAMS

        const int PARAMS = 16;

        #endregion
        #endregion

        #region DiscreteSignals
        #region _base

        [Layout(0, Count = BASE)]
        private ushort[] _base;

        #endregion _base

        #region _alarm

        [Layout(1, Count = ALARM)]
        private ushort[] _alarm;

        #endregion _alarm

        #region _params

        [Layout(2, Count = PARAMS)]
        private ushort[] _params;

        #endregion _params
        #endregion DiscreteSignals

        #region AdditionalProperty
        /// <summary>
        /// Bit indices count across the whole word array at 16 per word, so bit 71 is bit 7 of word
        /// 4.
        /// </summary>
        public bool[] Discrets => this._base.GetBitsArray(0, 71);



        public bool[] LogicSignals => this._base.GetBitsArray(112, 143);



        public bool[] ExtLogicSignals => this._base.GetBitsArray(144, 159);



        public bool[] DiffCurrents => this._base.GetBitsArray(160, 174);



        public bool[] Currents => this._base.GetBitsArray(175, 238);



        public bool[] ExternalDefenses => this._base.GetBitsArray(239, 262);



        public bool[] Ssl => this._base.GetBitsArray(263, 310);



        public bool[] Urov => this._base.GetBitsArray(311, 337);



        public bool[] State => this._base.GetBitsArray(365, 369);



        public bool[] GroupState => this._base.GetBitsArray(506, 507);



        public bool[] Relays => this._base.GetBitsArray(375, 470);



        public bool[] RSTriggers => this._base.GetBitsArray(96, 111);

        

        /// <summary>
        /// Takes bits 471–494 two at a time into two-element arrays; pairing i with i + 1 needs an
        /// even bit count, or the last step reads past the end.
        /// </summary>
        public List<bool[]> Indicators
        {
            get
            {
                bool[] indicator = this._base.GetBitsArray(471, 494);
                List<bool[]> ret = new List<bool[]>();
                for (int i = 0; i < indicator.Length; i+=2)
                {
                    ret.Add(new [] {indicator[i], indicator[i + 1]});
                }
                return ret;
            }
        }
        

        public bool[] Control=> this._base.GetBitsArray(497, 506);



        /// <summary>
        /// Lists all 16 bits of word 0, then bits 0–9 of word 1, giving 26 flags; position n is bit
        /// n mod 16 of word n / 16, so position 17 is word 1 bit 1.
        /// </summary>
        public bool[] Faults => new bool[]
        {
            _alarm[0].GetBit(0),  _alarm[0].GetBit(1), _alarm[0].GetBit(2), _alarm[0].GetBit(3),_alarm[0].GetBit(4),
            _alarm[0].GetBit(5),  _alarm[0].GetBit(6), _alarm[0].GetBit(7), _alarm[0].GetBit(8),_alarm[0].GetBit(9),
            _alarm[0].GetBit(10),  _alarm[0].GetBit(11), _alarm[0].GetBit(12), _alarm[0].GetBit(13),_alarm[0].GetBit(14),
            _alarm[0].GetBit(15),  _alarm[1].GetBit(0), _alarm[1].GetBit(1), _alarm[1].GetBit(2),_alarm[1].GetBit(3),
            _alarm[1].GetBit(4),  _alarm[1].GetBit(5), _alarm[1].GetBit(6), _alarm[1].GetBit(7),_alarm[1].GetBit(8),
            _alarm[1].GetBit(9)
        };



        /// <summary>
        /// True when any of bits 1–5 of word 1 is set, which are Faults positions 17–21; the
        /// non-short-circuit | evaluates all five.
        /// </summary>
        public bool FaultLogic
        {
            get { return _alarm[1].GetBit(1) | _alarm[1].GetBit(2) | _alarm[1].GetBit(3) | _alarm[1].GetBit(4) | _alarm[1].GetBit(5); }
        }



        /// <summary>
        /// Flat bits 30–35 cross a word boundary: bits 14–15 of word 1 and bits 0–3 of word 2,
        /// which lie past the 26 bits Faults reports.
        /// </summary>
        public bool[] NeisprTN
        {
            get
            {
                return _alarm.GetBitsArray(30, 35);
            }
        }
        #endregion  AdditionalProperty
    }
}
