/*
 * Reads a discrete-information snapshot held in four ushort word arrays, numbered 0–3 by their
 * Layout attributes, with 34, 16, 16 and 18 words. Named properties turn ranges of the base words
 * into bool arrays, and Control and GroupState sit past bit 511 in the two extra base words.
 * Alarm, parameter and input words are read bit by bit. In those properties the position in the
 * returned array is the order written in the initializer, not the bit number. The code here never
 * assigns the arrays, so indexing them while they are still null throws.
 */
using System.Collections.Generic;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.MR902New.Measuring
{
    /// <summary>
    /// База дискретной информации версии 3.03
    /// </summary>
    public class DiscretDataBaseStructVers303 : SYREDOR.Devices.Structures.StructBase
    {
        #region CONST

        #region BASE

        /// <summary>
        /// 34 words give 544 bits (0–543); the highest bit read below is 527.
        /// </summary>
        const int BASE = 34;

        #endregion

        #region FAULTS

        const int ALARM = 16;

        #endregion

        #region PARAMS

        const int PARAMS = 16;

        #endregion

        #region GOOSE

        /// <summary>
        /// Of these 18 words, BD_Conrol reads only words 0 and 2 to 5.
        /// </summary>
        const int GOOSEIN = 18;

        #endregion

        #endregion

        #region DiscreteSignals

        #region _base

        [Layout(0, Count = BASE)] private ushort[] _base;

        #endregion _base

        #region _alarm

        [Layout(1, Count = ALARM)] private ushort[] _alarm;

        #endregion _alarm

        #region _params

        [Layout(2, Count = PARAMS)] private ushort[] _params;

        #endregion _params

        #region _goosein
        [Layout(3, Count = GOOSEIN)] private ushort[] _goosein;
        #endregion _goosein
        #endregion DiscreteSignals

        #region AdditionalProperty
        /// <summary>
        /// Bit indices count across the word array at 16 per word, so bit 72, where Commands
        /// starts, is bit 8 of word 4.
        /// </summary>
        public bool[] Discrets => this._base.GetBitsArray(0, 71);

        

        public bool[] Commands => this._base.GetBitsArray(72, 95);

        

        public bool[] LogicSignals => this._base.GetBitsArray(112, 143);

        

        public bool[] ExtLogicSignals => this._base.GetBitsArray(144, 159);

        

        public bool[] DiffCurrents => this._base.GetBitsArray(160, 174);

        

        public bool[] Currents => this._base.GetBitsArray(175, 238);

        

        public bool[] ExternalDefenses => this._base.GetBitsArray(239, 262);

        

        public bool[] Ssl => this._base.GetBitsArray(263, 310);

        

        public bool[] Urov => this._base.GetBitsArray(311, 337);



        /// <summary>
        /// With this range, the properties from Discrets through Indicators cover bits 0–510 end to
        /// end with no gaps.
        /// </summary>
        public bool[] TurnOffSections => this._base.GetBitsArray(338, 364);
        

        public bool[] State => this._base.GetBitsArray(365, 374);

        

        public bool[] GroupState => this._base.GetBitsArray(522, 527);

        

        public bool[] Relays => this._base.GetBitsArray(375, 470);

        

        public bool[] RSTriggers => this._base.GetBitsArray(96, 111);

        

        /// <summary>
        /// Bits 471–510 are taken two at a time into two-element arrays. If GetBitsArray includes
        /// both ends, that is 40 bits and 20 pairs. An odd count would make indicator[i + 1] read
        /// past the end.
        /// </summary>
        public List<bool[]> Indicators
        {
            get
            {
                bool[] indicator = this._base.GetBitsArray(471, 510);
                List<bool[]> ret = new List<bool[]>();
                for (int i = 0; i < indicator.Length; i+=2)
                {
                    ret.Add(new [] {indicator[i], indicator[i + 1]});
                }
                return ret;
            }
        }
        

        public bool[] Control=> this._base.GetBitsArray(513, 520);

        

        /// <summary>
        /// Returns 38 flags: all 16 bits of words 0 and 1, then bits 0–5 of word 2; position n is
        /// bit n mod 16 of word n / 16, so position 33 is word 2 bit 1.
        /// </summary>
        public bool[] Faults => new bool[]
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
            _alarm[0].GetBit(11),
            _alarm[0].GetBit(12),
            _alarm[0].GetBit(13),
            _alarm[0].GetBit(14),
            _alarm[0].GetBit(15),
            _alarm[1].GetBit(0),
            _alarm[1].GetBit(1),
            _alarm[1].GetBit(2),
            _alarm[1].GetBit(3),
            _alarm[1].GetBit(4),
            _alarm[1].GetBit(5),
            _alarm[1].GetBit(6),
            _alarm[1].GetBit(7),
            _alarm[1].GetBit(8),
            _alarm[1].GetBit(9),
            _alarm[1].GetBit(10),
            _alarm[1].GetBit(11),
            _alarm[1].GetBit(12),
            _alarm[1].GetBit(13),
            _alarm[1].GetBit(14),
            _alarm[1].GetBit(15),
            _alarm[2].GetBit(0),
            _alarm[2].GetBit(1),
            _alarm[2].GetBit(2),
            _alarm[2].GetBit(3),
            _alarm[2].GetBit(4),
            _alarm[2].GetBit(5)
        };

        

        /// <summary>
        /// Uses word 1 bits 1–5, which are Faults positions 17–21; the non-short-circuit |
        /// evaluates all five.
        /// </summary>
        public bool FaultLogic
        {
            get { return _alarm[1].GetBit(1) | _alarm[1].GetBit(2) | _alarm[1].GetBit(3) | _alarm[1].GetBit(4) | _alarm[1].GetBit(5); }
        }

        

        /// <summary>
        /// These six bits, word 1 bits 14–15 and word 2 bits 0–3, are also Faults positions 30–35,
        /// so a set bit shows in both arrays.
        /// </summary>
        public bool[] NeisprTN
        {
            get
            {
                return new[]
                {
                    _alarm[1].GetBit(14),  _alarm[1].GetBit(15),  _alarm[2].GetBit(0),
                     _alarm[2].GetBit(1),  _alarm[2].GetBit(2),  _alarm[2].GetBit(3)
                };
            }
        }

        /// <summary>
        /// Reads the first 18 bits of _params: all of word 0, then bits 0 and 1 of word 1, as
        /// positions 0–17.
        /// </summary>
        public bool[] Block
        {
            get
            {
                return new[]
                {
                     _params[0].GetBit(0),  _params[0].GetBit(1),  _params[0].GetBit(2),  _params[0].GetBit(3),
                     _params[0].GetBit(4),  _params[0].GetBit(5),  _params[0].GetBit(6),  _params[0].GetBit(7),
                     _params[0].GetBit(8),  _params[0].GetBit(9),  _params[0].GetBit(10),  _params[0].GetBit(11),
                     _params[0].GetBit(12),  _params[0].GetBit(13),  _params[0].GetBit(14),  _params[0].GetBit(15),
                     _params[1].GetBit(0),  _params[1].GetBit(1),
                };
            }
        }

        /// <summary>
        /// Builds 70 flags from _goosein in this order: word 0 bits 0–12, all of word 2, word 3
        /// bits 0–7, all of word 4, word 5 bits 0–11, then word 3 from bit 12 upward. Word 1 is not
        /// read, and word 3 is split, so positions do not follow word order. The position of each
        /// flag is fixed by this list, so inserting or moving an entry shifts every later position.
        /// </summary>
        public bool[] BD_Conrol
        {
            get
            {
                return new[]
                {
                    _goosein[0].GetBit(0),_goosein[0].GetBit(1),_goosein[0].GetBit(2),_goosein[0].GetBit(3),
                    _goosein[0].GetBit(4),_goosein[0].GetBit(5),_goosein[0].GetBit(6),_goosein[0].GetBit(7),
                    _goosein[0].GetBit(8),_goosein[0].GetBit(9),_goosein[0].GetBit(10),_goosein[0].GetBit(11),
                    _goosein[0].GetBit(12),_goosein[2].GetBit(0),_goosein[2].GetBit(1),_goosein[2].GetBit(2),
                    _goosein[2].GetBit(3),_goosein[2].GetBit(4),_goosein[2].GetBit(5),_goosein[2].GetBit(6),
                    _goosein[2].GetBit(7),_goosein[2].GetBit(8),_goosein[2].GetBit(9),_goosein[2].GetBit(10),
                    _goosein[2].GetBit(11),_goosein[2].GetBit(12),_goosein[2].GetBit(13),_goosein[2].GetBit(14),
                    _goosein[2].GetBit(15),_goosein[3].GetBit(0),_goosein[3].GetBit(1),_goosein[3].GetBit(2),
                    _goosein[3].GetBit(3),_goosein[3].GetBit(4),_goosein[3].GetBit(5),_goosein[3].GetBit(6),
                    _goosein[3].GetBit(7),
                    _goosein[4].GetBit(0),_goosein[4].GetBit(1),_goosein[4].GetBit(2),_goosein[4].GetBit(3),
                    _goosein[4].GetBit(4),_goosein[4].GetBit(5),_goosein[4].GetBit(6),_goosein[4].GetBit(7),
                    _goosein[4].GetBit(8),_goosein[4].GetBit(9),_goosein[4].GetBit(10),_goosein[4].GetBit(11),
                    _goosein[4].GetBit(12),_goosein[4].GetBit(13),_goosein[4].GetBit(14),_goosein[4].GetBit(15),
                    _goosein[5].GetBit(0),_goosein[5].GetBit(1),_goosein[5].GetBit(2),_goosein[5].GetBit(3),
                    _goosein[5].GetBit(4),_goosein[5].GetBit(5),_goosein[5].GetBit(6),_goosein[5].GetBit(7),
                    _goosein[5].GetBit(8),_goosein[5].GetBit(9),_goosein[5].GetBit(10),_goosein[5].GetBit(11),
                    _goosein[3].GetBit(12),_goosein[3].GetBit(13),_goosein[3].GetBit(14),_goosein[3].GetBit(15),
                    _goosein[3].GetBit(16)
                }; 
            }
        }

        #endregion  AdditionalProperty
    }
}
