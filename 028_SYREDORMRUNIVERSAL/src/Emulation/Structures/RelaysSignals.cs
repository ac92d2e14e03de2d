/*
 * Packs the on/off state of 67 relays into an array of 16-bit words, so the relay block can be
 * laid out as raw words and also bound or serialized one relay at a time. Each property Rn reads
 * or writes a single bit. Binding index n − 1 selects word (n − 1) / 16 and bit (n − 1) % 16, so
 * relays 1–16 fill word 0, 17–32 word 1, 33–48 word 2, 49–64 word 3, and 65–67 the low three bits
 * of word 4. Every accessor goes through Common.GetBit or Common.SetBit on the shared _releSignals
 * array, and the properties share no other state.
 */
namespace SYREDOR.MRUNIVERSAL.Emulation.Structures
{
    using System.Xml.Serialization;
    using Unicon.Common.Connection;
    using SYREDOR.Devices.Structures;
    using SYREDOR.Devices.Structures.Attributes;

    public class RelaysSignals : StructBase
    {
        /// <summary>
        /// Six words give 96 bit slots, and the 67 relay properties index words 0 through 4, so the
        /// array must hold at least five elements or the higher-numbered properties throw
        /// IndexOutOfRangeException.
        /// </summary>
        public const int LOGIC_COUNT = 6;

        /// <summary>
        /// Layout slot 0 with Count = LOGIC_COUNT places these six words first in the structure's
        /// layout. The field is readonly and is never assigned in this class, so every accessor
        /// relies on the array already existing when it runs.
        /// </summary>
        [Layout(0, Count = LOGIC_COUNT)]
        private readonly ushort[] _releSignals;

        #region [BindingProperty]

        /// <summary>
        /// Relay 1 takes binding index 0, which gives word 0 and bit 0, the lowest bit of the
        /// array.
        /// </summary>
        [BindingProperty(0), XmlElement(ElementName = "Реле 1")]
        public bool R1
        {
            get
            {
                // Reads bit 0 of word 0 only, so a true here says nothing about R2 through R67.
                return Common.GetBit(this._releSignals[0], 0x0);
            }
            set
            {
                // The setter reads the current word, lets Common.SetBit change one bit, and stores
                // the whole returned word back. The assignment is required because the ushort is
                // passed by value, and without it the array element would stay unchanged.
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x0, value);
            }
        }

        /// <summary>
        /// Relay 2 uses index 1, which stays in word 0 because 1 / 16 = 0, and selects bit 1.
        /// </summary>
        [BindingProperty(1), XmlElement(ElementName = "Реле 2")]
        public bool R2
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0x1);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x1, value);
            }
        }

        /// <summary>
        /// Relay 3 uses bit 2 of word 0, since index 2 divided by 16 is still 0.
        /// </summary>
        [BindingProperty(2), XmlElement(ElementName = "Реле 3")]
        public bool R3
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0x2);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x2, value);
            }
        }

        /// <summary>
        /// Relay 4 is bit 3 of word 0, the top bit of that word's lowest nibble.
        /// </summary>
        [BindingProperty(3), XmlElement(ElementName = "Реле 4")]
        public bool R4
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0x3);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x3, value);
            }
        }

        /// <summary>
        /// Relay 5 starts the second nibble of word 0 at bit 4, from index 4.
        /// </summary>
        [BindingProperty(4), XmlElement(ElementName = "Реле 5")]
        public bool R5
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0x4);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x4, value);
            }
        }

        /// <summary>
        /// Relay 6 reads and writes bit 5 of word 0, because index 5 gives 5 % 16 = 5.
        /// </summary>
        [BindingProperty(5), XmlElement(ElementName = "Реле 6")]
        public bool R6
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0x5);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x5, value);
            }
        }

        /// <summary>
        /// Relay 7 maps index 6 to bit 6 of word 0.
        /// </summary>
        [BindingProperty(6), XmlElement(ElementName = "Реле 7")]
        public bool R7
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0x6);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x6, value);
            }
        }

        /// <summary>
        /// Relay 8 is bit 7, the highest bit of the low byte of word 0.
        /// </summary>
        [BindingProperty(7), XmlElement(ElementName = "Реле 8")]
        public bool R8
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0x7);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x7, value);
            }
        }

        /// <summary>
        /// Relay 9 moves into the high byte of word 0 at bit 8, from index 8.
        /// </summary>
        [BindingProperty(8), XmlElement(ElementName = "Реле 9")]
        public bool R9
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0x8);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x8, value);
            }
        }

        /// <summary>
        /// Relay 10 is bit 9 of word 0, and the hex 0x9 is the same number as its index.
        /// </summary>
        [BindingProperty(9), XmlElement(ElementName = "Реле 10")]
        public bool R10
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0x9);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0x9, value);
            }
        }

        /// <summary>
        /// Relay 11 uses bit 0xA, which is bit 10 of word 0 and matches index 10.
        /// </summary>
        [BindingProperty(10), XmlElement(ElementName = "Реле 11")]
        public bool R11
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0xA);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0xA, value);
            }
        }

        /// <summary>
        /// Relay 12 uses bit 0xB (11) of word 0.
        /// </summary>
        [BindingProperty(11), XmlElement(ElementName = "Реле 12")]
        public bool R12
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0xB);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0xB, value);
            }
        }

        /// <summary>
        /// Relay 13 uses bit 0xC (12) of word 0, from index 12.
        /// </summary>
        [BindingProperty(12), XmlElement(ElementName = "Реле 13")]
        public bool R13
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0xC);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0xC, value);
            }
        }

        /// <summary>
        /// Relay 14 is bit 0xD (13) of word 0.
        /// </summary>
        [BindingProperty(13), XmlElement(ElementName = "Реле 14")]
        public bool R14
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0xD);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0xD, value);
            }
        }

        /// <summary>
        /// Relay 15 is bit 0xE (14), the second-highest bit of word 0.
        /// </summary>
        [BindingProperty(14), XmlElement(ElementName = "Реле 15")]
        public bool R15
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0xE);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0xE, value);
            }
        }

        /// <summary>
        /// Relay 16 is bit 0xF (15), the last bit of word 0, and index 15 is the largest index that
        /// still divides to word 0.
        /// </summary>
        [BindingProperty(15), XmlElement(ElementName = "Реле 16")]
        public bool R16
        {
            get
            {
                return Common.GetBit(this._releSignals[0], 0xF);
            }
            set
            {
                this._releSignals[0] = Common.SetBit(this._releSignals[0], 0xF, value);
            }
        }

        /// <summary>
        /// Relay 17 opens word 1, because index 16 gives 16 / 16 = 1 and 16 % 16 = 0, so the bit
        /// number restarts at 0.
        /// </summary>
        [BindingProperty(16), XmlElement(ElementName = "Реле 17")]
        public bool R17
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x0);
            }
            set
            {
                // Writes go to element 1 only, so changing R17 replaces that element while
                // elements 0 and 2 stay as they were.
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x0, value);
            }
        }

        /// <summary>
        /// Relay 18 is bit 1 of word 1, from index 17: 17 / 16 = 1 and 17 % 16 = 1.
        /// </summary>
        [BindingProperty(17), XmlElement(ElementName = "Реле 18")]
        public bool R18
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x1);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x1, value);
            }
        }

        /// <summary>
        /// Relay 19 is bit 2 of word 1, since index 18 leaves remainder 2.
        /// </summary>
        [BindingProperty(18), XmlElement(ElementName = "Реле 19")]
        public bool R19
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x2);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x2, value);
            }
        }

        /// <summary>
        /// Relay 20 is bit 3 of word 1, from index 19.
        /// </summary>
        [BindingProperty(19), XmlElement(ElementName = "Реле 20")]
        public bool R20
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x3);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x3, value);
            }
        }

        /// <summary>
        /// Relay 21 is bit 4 of word 1, because index 20 minus 16 gives 4.
        /// </summary>
        [BindingProperty(20), XmlElement(ElementName = "Реле 21")]
        public bool R21
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x4);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x4, value);
            }
        }

        /// <summary>
        /// Relay 22 is bit 5 of word 1, from index 21.
        /// </summary>
        [BindingProperty(21), XmlElement(ElementName = "Реле 22")]
        public bool R22
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x5);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x5, value);
            }
        }

        /// <summary>
        /// Relay 23 uses bit 6 of word 1, from index 22.
        /// </summary>
        [BindingProperty(22), XmlElement(ElementName = "Реле 23")]
        public bool R23
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x6);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x6, value);
            }
        }

        /// <summary>
        /// Relay 24 uses bit 7 of word 1, which ends that word's low byte.
        /// </summary>
        [BindingProperty(23), XmlElement(ElementName = "Реле 24")]
        public bool R24
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x7);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x7, value);
            }
        }

        /// <summary>
        /// Relay 25 uses bit 8 of word 1, the first bit of its high byte.
        /// </summary>
        [BindingProperty(24), XmlElement(ElementName = "Реле 25")]
        public bool R25
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x8);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x8, value);
            }
        }

        /// <summary>
        /// Relay 26 is bit 9 of word 1, from index 25: 25 − 16 = 9.
        /// </summary>
        [BindingProperty(25), XmlElement(ElementName = "Реле 26")]
        public bool R26
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0x9);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0x9, value);
            }
        }

        /// <summary>
        /// Relay 27 is bit 0xA (10) of word 1.
        /// </summary>
        [BindingProperty(26), XmlElement(ElementName = "Реле 27")]
        public bool R27
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0xA);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0xA, value);
            }
        }

        /// <summary>
        /// Relay 28 is bit 0xB (11) of word 1, from index 27.
        /// </summary>
        [BindingProperty(27), XmlElement(ElementName = "Реле 28")]
        public bool R28
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0xB);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0xB, value);
            }
        }

        /// <summary>
        /// Relay 29 is bit 0xC (12) of word 1.
        /// </summary>
        [BindingProperty(28), XmlElement(ElementName = "Реле 29")]
        public bool R29
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0xC);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0xC, value);
            }
        }

        /// <summary>
        /// Relay 30 is bit 0xD (13) of word 1, from index 29.
        /// </summary>
        [BindingProperty(29), XmlElement(ElementName = "Реле 30")]
        public bool R30
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0xD);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0xD, value);
            }
        }

        /// <summary>
        /// Relay 31 is bit 0xE (14) of word 1.
        /// </summary>
        [BindingProperty(30), XmlElement(ElementName = "Реле 31")]
        public bool R31
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0xE);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0xE, value);
            }
        }

        /// <summary>
        /// Relay 32 is bit 0xF (15), the last bit of word 1, and index 31 is the last index that
        /// divides to 1.
        /// </summary>
        [BindingProperty(31), XmlElement(ElementName = "Реле 32")]
        public bool R32
        {
            get
            {
                return Common.GetBit(this._releSignals[1], 0xF);
            }
            set
            {
                this._releSignals[1] = Common.SetBit(this._releSignals[1], 0xF, value);
            }
        }

        /// <summary>
        /// Relay 33 opens word 2, because index 32 gives 32 / 16 = 2 with remainder 0.
        /// </summary>
        [BindingProperty(32), XmlElement(ElementName = "Реле 33")]
        public bool R33
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x0);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x0, value);
            }
        }

        /// <summary>
        /// Relay 34 is bit 1 of word 2, from index 33.
        /// </summary>
        [BindingProperty(33), XmlElement(ElementName = "Реле 34")]
        public bool R34
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x1);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x1, value);
            }
        }

        /// <summary>
        /// Relay 35 is bit 2 of word 2, since 34 − 32 = 2.
        /// </summary>
        [BindingProperty(34), XmlElement(ElementName = "Реле 35")]
        public bool R35
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x2);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x2, value);
            }
        }

        /// <summary>
        /// Relay 36 is bit 3 of word 2, from index 35.
        /// </summary>
        [BindingProperty(35), XmlElement(ElementName = "Реле 36")]
        public bool R36
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x3);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x3, value);
            }
        }

        /// <summary>
        /// Relay 37 is bit 4 of word 2, from index 36.
        /// </summary>
        [BindingProperty(36), XmlElement(ElementName = "Реле 37")]
        public bool R37
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x4);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x4, value);
            }
        }

        /// <summary>
        /// Relay 38 is bit 5 of word 2, since index 37 leaves remainder 5.
        /// </summary>
        [BindingProperty(37), XmlElement(ElementName = "Реле 38")]
        public bool R38
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x5);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x5, value);
            }
        }

        /// <summary>
        /// Relay 39 is bit 6 of word 2, from index 38.
        /// </summary>
        [BindingProperty(38), XmlElement(ElementName = "Реле 39")]
        public bool R39
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x6);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x6, value);
            }
        }

        /// <summary>
        /// Relay 40 is bit 7 of word 2, the top of its low byte.
        /// </summary>
        [BindingProperty(39), XmlElement(ElementName = "Реле 40")]
        public bool R40
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x7);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x7, value);
            }
        }

        /// <summary>
        /// Relay 41 is bit 8 of word 2, from index 40: 40 − 32 = 8.
        /// </summary>
        [BindingProperty(40), XmlElement(ElementName = "Реле 41")]
        public bool R41
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x8);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x8, value);
            }
        }

        /// <summary>
        /// Relay 42 is bit 9 of word 2, from index 41.
        /// </summary>
        [BindingProperty(41), XmlElement(ElementName = "Реле 42")]
        public bool R42
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0x9);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0x9, value);
            }
        }

        /// <summary>
        /// Relay 43 is bit 0xA (10) of word 2.
        /// </summary>
        [BindingProperty(42), XmlElement(ElementName = "Реле 43")]
        public bool R43
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0xA);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0xA, value);
            }
        }

        /// <summary>
        /// Relay 44 is bit 0xB (11) of word 2, from index 43.
        /// </summary>
        [BindingProperty(43), XmlElement(ElementName = "Реле 44")]
        public bool R44
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0xB);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0xB, value);
            }
        }

        /// <summary>
        /// Relay 45 is bit 0xC (12) of word 2.
        /// </summary>
        [BindingProperty(44), XmlElement(ElementName = "Реле 45")]
        public bool R45
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0xC);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0xC, value);
            }
        }

        /// <summary>
        /// Relay 46 is bit 0xD (13) of word 2, from index 45.
        /// </summary>
        [BindingProperty(45), XmlElement(ElementName = "Реле 46")]
        public bool R46
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0xD);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0xD, value);
            }
        }

        /// <summary>
        /// Relay 47 is bit 0xE (14) of word 2.
        /// </summary>
        [BindingProperty(46), XmlElement(ElementName = "Реле 47")]
        public bool R47
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0xE);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0xE, value);
            }
        }

        /// <summary>
        /// Relay 48 is bit 0xF (15), which closes word 2 at index 47.
        /// </summary>
        [BindingProperty(47), XmlElement(ElementName = "Реле 48")]
        public bool R48
        {
            get
            {
                return Common.GetBit(this._releSignals[2], 0xF);
            }
            set
            {
                this._releSignals[2] = Common.SetBit(this._releSignals[2], 0xF, value);
            }
        }

        /// <summary>
        /// Relay 49 opens word 3, because index 48 gives 48 / 16 = 3 with remainder 0.
        /// </summary>
        [BindingProperty(48), XmlElement(ElementName = "Реле 49")]
        public bool R49
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x0);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x0, value);
            }
        }

        /// <summary>
        /// Relay 50 is bit 1 of word 3, from index 49.
        /// </summary>
        [BindingProperty(49), XmlElement(ElementName = "Реле 50")]
        public bool R50
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x1);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x1, value);
            }
        }

        /// <summary>
        /// Relay 51 is bit 2 of word 3, since 50 − 48 = 2.
        /// </summary>
        [BindingProperty(50), XmlElement(ElementName = "Реле 51")]
        public bool R51
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x2);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x2, value);
            }
        }

        /// <summary>
        /// Relay 52 is bit 3 of word 3, from index 51.
        /// </summary>
        [BindingProperty(51), XmlElement(ElementName = "Реле 52")]
        public bool R52
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x3);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x3, value);
            }
        }

        /// <summary>
        /// Relay 53 is bit 4 of word 3, from index 52.
        /// </summary>
        [BindingProperty(52), XmlElement(ElementName = "Реле 53")]
        public bool R53
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x4);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x4, value);
            }
        }

        /// <summary>
        /// Relay 54 is bit 5 of word 3, from index 53.
        /// </summary>
        [BindingProperty(53), XmlElement(ElementName = "Реле 54")]
        public bool R54
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x5);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x5, value);
            }
        }

        /// <summary>
        /// Relay 55 is bit 6 of word 3, since index 54 leaves remainder 6.
        /// </summary>
        [BindingProperty(54), XmlElement(ElementName = "Реле 55")]
        public bool R55
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x6);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x6, value);
            }
        }

        /// <summary>
        /// Relay 56 is bit 7 of word 3, from index 55.
        /// </summary>
        [BindingProperty(55), XmlElement(ElementName = "Реле 56")]
        public bool R56
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x7);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x7, value);
            }
        }

        /// <summary>
        /// Relay 57 is bit 8 of word 3, since 56 − 48 = 8.
        /// </summary>
        [BindingProperty(56), XmlElement(ElementName = "Реле 57")]
        public bool R57
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x8);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x8, value);
            }
        }

        /// <summary>
        /// Relay 58 is bit 9 of word 3, from index 57.
        /// </summary>
        [BindingProperty(57), XmlElement(ElementName = "Реле 58")]
        public bool R58
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0x9);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0x9, value);
            }
        }

        /// <summary>
        /// Relay 59 is bit 0xA (10) of word 3.
        /// </summary>
        [BindingProperty(58), XmlElement(ElementName = "Реле 59")]
        public bool R59
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0xA);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0xA, value);
            }
        }

        /// <summary>
        /// Relay 60 is bit 0xB (11) of word 3, from index 59.
        /// </summary>
        [BindingProperty(59), XmlElement(ElementName = "Реле 60")]
        public bool R60
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0xB);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0xB, value);
            }
        }

        /// <summary>
        /// Relay 61 is bit 0xC (12) of word 3.
        /// </summary>
        [BindingProperty(60), XmlElement(ElementName = "Реле 61")]
        public bool R61
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0xC);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0xC, value);
            }
        }

        /// <summary>
        /// Relay 62 is bit 0xD (13) of word 3, from index 61.
        /// </summary>
        [BindingProperty(61), XmlElement(ElementName = "Реле 62")]
        public bool R62
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0xD);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0xD, value);
            }
        }

        /// <summary>
        /// Relay 63 is bit 0xE (14) of word 3.
        /// </summary>
        [BindingProperty(62), XmlElement(ElementName = "Реле 63")]
        public bool R63
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0xE);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0xE, value);
            }
        }

        /// <summary>
        /// Relay 64 is bit 0xF (15), which closes word 3 at index 63.
        /// </summary>
        [BindingProperty(63), XmlElement(ElementName = "Реле 64")]
        public bool R64
        {
            get
            {
                return Common.GetBit(this._releSignals[3], 0xF);
            }
            set
            {
                this._releSignals[3] = Common.SetBit(this._releSignals[3], 0xF, value);
            }
        }

        /// <summary>
        /// Relay 65 opens word 4, because index 64 gives 64 / 16 = 4 with remainder 0, so this is
        /// the first accessor that needs a fifth array element.
        /// </summary>
        [BindingProperty(64), XmlElement(ElementName = "Реле 65")]
        public bool R65
        {
            get
            {
                // Reads element 4, so it throws if the array holds fewer than five words.
                return Common.GetBit(this._releSignals[4], 0x0);
            }
            set
            {
                this._releSignals[4] = Common.SetBit(this._releSignals[4], 0x0, value);
            }
        }

        /// <summary>
        /// Relay 66 is bit 1 of word 4, from index 65.
        /// </summary>
        [BindingProperty(65), XmlElement(ElementName = "Реле 66")]
        public bool R66
        {
            get
            {
                return Common.GetBit(this._releSignals[4], 0x1);
            }
            set
            {
                this._releSignals[4] = Common.SetBit(this._releSignals[4], 0x1, value);
            }
        }

        /// <summary>
        /// Relay 67 is bit 2 of word 4 and carries the highest binding index, 66.
        /// </summary>
        [BindingProperty(66), XmlElement(ElementName = "Реле 67")]
        public bool R67
        {
            get
            {
                return Common.GetBit(this._releSignals[4], 0x2);
            }
            set
            {
                this._releSignals[4] = Common.SetBit(this._releSignals[4], 0x2, value);
            }
        }
        #endregion [BindingProperty]
    }
}
