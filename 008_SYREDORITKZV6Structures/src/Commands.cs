/*
 * Supplies fixed lists of 16-bit command codes, grouped by purpose.
 */
using System.Collections.Generic;

namespace SYREDOR.ITKZ_V6.Structures
{
    /// <summary>
    /// The class has no access modifier, so it is internal and visible only within its own
    /// assembly.
    /// </summary>
    class Commands
    {
        /// <summary>
        /// Every getter builds a new list on each access, so a caller that changes one list does
        /// not affect later callers.
        /// </summary>
        public static List<ushort> AutoKvitTime
        {
            get
            {
                // The list keeps the order written, read row by row. Index 1 is therefore 0xAA04,
                // not 0xAA01.
                return new List<ushort>()
                {
                    0xAA00, 0xAA04,
                    0xAA01, 0xAA05,
                    0xAA02, 0xAA06,
                    0xAA03,
                };
            }
        }
        public static List<ushort> AngleStatus
        {
            get
            {
                // The codes are interleaved the same way as in AutoKvitTime, so index 1 is 0x34AA.
                return new List<ushort>()
                {
                    0x30AA,0x34AA,
                    0x31AA,0x35AA,
                    0x32AA,0x36AA,
                    0x33AA
                };
            }
        }
        public static List<ushort> DeviceSpeed
        {
            get
            {
                return new List<ushort>()
                {
                    0x0601,
                    0x0602,
                    0x0603,
                    0x0604,
                    0x0605
                };
            }
        }
        public static List<ushort> UpdateParam
        {
            get
            {
                return new List<ushort>()
                {
                    0xAA10,0xAA11
                };
            }
        }
        public static List<ushort> Time
        {
            get
            {
                return new List<ushort>()
                {
                    0x901,
                    0x902
                };
            }
        }
    }
}
