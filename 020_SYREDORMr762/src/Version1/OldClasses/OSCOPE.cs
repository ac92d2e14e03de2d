/*
 * Describes a fixed 32-word register record: three header words, then 24 kanal words and 5 rez
 * words, packed with no padding. GetStructInfo and GetSlots size this record in words and cut a
 * start address into register ranges for reading. InitStruct decodes raw bytes into the fields,
 * and GetValues emits them again as a word array in field order. The rez block is never taken from
 * the input; it is zeroed on decode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using SYREDOR.Devices.StructHelperClasses;
using SYREDOR.Devices.StructHelperClasses.Interfaces;
using SYREDOR.Devices;
using Unicon.Common.Connection;

namespace SYREDOR.Mr762.Version1.OldClasses
{
    /// <summary>
    /// Pack = 1 together with the fixed SizeConst arrays makes Marshal.SizeOf return 64 bytes, and
    /// the word counts below depend on that size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Ansi)]
    public struct OSCOPE : IStruct, IStructInit
    {
        [MarshalAs(UnmanagedType.U2)]
        public UInt16 config;
        [MarshalAs(UnmanagedType.U2)]
        public UInt16 size;
        [MarshalAs(UnmanagedType.U2)]
        public UInt16 percent;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
        public UInt16[] kanal;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public UInt16[] rez;

        /// <summary>
        /// Allocates both arrays at their marshalled lengths, so GetValues and marshalling work on
        /// a constructed value; default(OSCOPE) leaves them null.
        /// </summary>
        public OSCOPE(bool a)
        {
            this.config = 0;
            this.size = 0;
            this.percent = 0;
            this.kanal = new UInt16[24];
            this.rez = new UInt16[5];
        }

        #region IStruct Members

        public StructInfo GetStructInfo(int len)
        {
            StructInfo ret = new StructInfo();
            ret.FullSize = (ushort)(Marshal.SizeOf(typeof(OSCOPE)) / 2);
            ret.SlotsArray = ret.FullSize > len;
            return ret;
        }

        public object GetSlots(ushort start, bool slotArray, int slotLength)
        {
            object ret = null;
            int oscSize = Marshal.SizeOf(typeof(OSCOPE)) / 2;
            if (!slotArray)
            {
                ret = new Device.slot(start, (ushort)(start + oscSize));
            }
            else
            {
                //массив слотов
                int fulldatalength = 0;
                // Example with the 32-word size and slotLength 10: lenf is 3, and the remainder of
                // 2 raises it to 4. The slots are then start..start+10, +10..+20, +20..+30 and
                // +30..+32. The ushort casts wrap if an address goes past 65535.
                int lenf = oscSize / slotLength;

                // проверяем остаток
                fulldatalength = oscSize % slotLength;
                if (fulldatalength > 0) lenf++;

                Device.slot[] a = new Device.slot[lenf];
                ushort h = start;
                if (fulldatalength == 0)
                {
                    for (int i = 0; i < lenf; i++)
                    {
                        a[i] = new Device.slot(h, (ushort)(h + slotLength));
                        h += (ushort)slotLength;
                    }
                }
                else
                {
                    for (int i = 0; i < (lenf - 1); i++)
                    {
                        a[i] = new Device.slot(h, (ushort)(h + slotLength));
                        h += (ushort)slotLength;
                    }
                    a[lenf - 1] = new Device.slot(h, (ushort)(h + fulldatalength));
                }

                ret = a;
            }

            return ret;
        }
        #endregion
        #region IStructInit Members

        public void InitStruct(byte[] array)
        {
            this.kanal = new UInt16[24];
            this.rez = new UInt16[5];
            int offset = 0;

            // Each word is built from two consecutive bytes, with the byte at offset+1 passed
            // first to TOWORD. Decoding reads 27 words, so array needs at least 54 bytes or an
            // IndexOutOfRangeException is thrown.
            this.config = Common.TOWORD(array[offset + 1], array[offset + 0]);
            offset += 2;
            this.size = Common.TOWORD(array[offset + 1], array[offset + 0]);
            offset += 2;
            this.percent = Common.TOWORD(array[offset + 1], array[offset + 0]);
            offset += 2;

            var kanal_count = this.kanal.Length;
            for (int i = 0; i < kanal_count; i++)
            {
                this.kanal[i] = Common.TOWORD(array[offset + 1], array[offset + 0]);
                offset += 2;
            }
            int rez_count = this.rez.Length;
            for (int i = 0; i < rez_count; i++)
            {
                // The rez words are reset to zero rather than read, so any bytes after offset 54
                // are ignored.
                this.rez[i] = 0;
            }
        }
        public ushort[] GetValues()
        {
            List<UInt16> array = new List<UInt16>();
            array.Add(this.config);
            array.Add(this.size);
            array.Add(this.percent);

            var kanal_count = this.kanal.Length;
            for (int i = 0; i < kanal_count; i++)
            {
                array.Add(this.kanal[i]);
            }
            int rez_count = this.rez.Length;
            for (int i = 0; i < rez_count; i++)
            {
                array.Add(this.rez[i]);
            }
            return array.ToArray();
        }
        #endregion
    }
}
