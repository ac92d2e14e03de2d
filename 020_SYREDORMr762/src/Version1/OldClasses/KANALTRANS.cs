using System;
using System.Runtime.InteropServices;
using Unicon.Common.Connection;

namespace SYREDOR.Mr762.Version1.OldClasses
{
    /// <summary>
    /// One transformer channel of MEASURETRANS (L1, U1) as an old marshalled struct: the eight words
    /// of the version-1 channel block (Measuring.Structures.KanalTransStruct), in its order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct KANALTRANS
    {
        public UInt16 ittl;
        public UInt16 ittx;
        public UInt16 ittx1;
        public UInt16 polarityL;
        public UInt16 polarityX;
        public UInt16 binding;
        public UInt16 imax;
        public UInt16 rez;

        /// <summary>
        /// Each word is read low byte first, as OSCOPE reads its image.
        /// </summary>
        public void InitStruct(byte[] array)
        {
            ushort[] words = Common.TOWORDS(array, false);
            this.ittl = words[0];
            this.ittx = words[1];
            this.ittx1 = words[2];
            this.polarityL = words[3];
            this.polarityX = words[4];
            this.binding = words[5];
            this.imax = words[6];
            this.rez = words[7];
        }

        public ushort[] GetValues()
        {
            return new[] { this.ittl, this.ittx, this.ittx1, this.polarityL, this.polarityX, this.binding, this.imax, this.rez };
        }
    }
}
