/*
 * Reads 24 user commands, each a group of 4 flags, out of 6 device words. The bit ranges run
 * across the array as one sequence: 24 × 4 = 96 bits = 6 × 16, so each word holds four commands.
 * All properties are read-only, and each call builds a new array from _commands.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms;
using Unicon.Common.Connection;

namespace SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures
{
    public class UserCommandsGE : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// Six words filled by the device layout; every Command property reads this array.
        /// </summary>
        [Layout(0, Count = 6)]
        private ushort[] _commands;
        #endregion [Private fields]

        /// <summary>
        /// Command 1 uses bits 0–3 of the first word; the starting bit goes up by 4 for each
        /// command.
        /// </summary>
        public bool[] Command1 => this._commands.GetBitsArray(0, 3);
        public bool[] Command2 => this._commands.GetBitsArray(4, 7);
        public bool[] Command3 => this._commands.GetBitsArray(8, 11);
        public bool[] Command4 => this._commands.GetBitsArray(12, 15);
        public bool[] Command5 => this._commands.GetBitsArray(16, 19);
        public bool[] Command6 => this._commands.GetBitsArray(20, 23);
        public bool[] Command7 => this._commands.GetBitsArray(24, 27);
        public bool[] Command8 => this._commands.GetBitsArray(28, 31);
        /// <summary>
        /// Command 9 starts at bit 32, the first bit of the third word.
        /// </summary>
        public bool[] Command9 => this._commands.GetBitsArray(32, 35);
        public bool[] Command10 => this._commands.GetBitsArray(36, 39);
        public bool[] Command11 => this._commands.GetBitsArray(40, 43);
        public bool[] Command12 => this._commands.GetBitsArray(44, 47);
        public bool[] Command13 => this._commands.GetBitsArray(48, 51);
        public bool[] Command14 => this._commands.GetBitsArray(52, 55);
        public bool[] Command15 => this._commands.GetBitsArray(56, 59);
        public bool[] Command16 => this._commands.GetBitsArray(60, 63);
        public bool[] Command17 => this._commands.GetBitsArray(64, 67);
        public bool[] Command18 => this._commands.GetBitsArray(68, 71);
        public bool[] Command19 => this._commands.GetBitsArray(72, 75);
        public bool[] Command20 => this._commands.GetBitsArray(76, 79);
        public bool[] Command21 => this._commands.GetBitsArray(80, 83);
        public bool[] Command22 => this._commands.GetBitsArray(84, 87);
        public bool[] Command23 => this._commands.GetBitsArray(88, 91);
        /// <summary>
        /// Command 24 ends at bit 95, the last bit of the sixth word.
        /// </summary>
        public bool[] Command24 => this._commands.GetBitsArray(92, 95);
    }
}
