/*
 * Maps a record made of two KANALTRANS parts, L1 followed by U1, onto a block of 16-bit device
 * registers. GetStructInfo measures the record in words and reports whether it is longer than a
 * given read length. GetSlots then turns a start address into one range or a run of ranges.
 * InitStruct fills both parts from raw bytes, and GetValues flattens them back into words in the
 * same L1-then-U1 order.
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
    public struct MEASURETRANS : IStruct, IStructInit
    {
        public KANALTRANS L1;
        public KANALTRANS U1;


        #region IStruct Members

        public StructInfo GetStructInfo(int len)
        {
            StructInfo ret = new StructInfo();
            // Marshal.SizeOf gives bytes, so halving it gives the size in 16-bit words; SlotsArray
            // is true when that word count exceeds len, which tells the caller to ask GetSlots for
            // a slot array.
            ret.FullSize = (ushort)(Marshal.SizeOf(typeof(MEASURETRANS)) / 2);
            ret.SlotsArray = ret.FullSize > len;
            return ret;
        }

        public object GetSlots(ushort start, bool slotArray, int slotLength)
        {
            object ret = null;
            int oscSize = Marshal.SizeOf(typeof(MEASURETRANS)) / 2;
            if (!slotArray)
            {
                ret = new Device.slot(start, (ushort)(start + oscSize));
            }
            else
            {
                //массив слотов
                int fulldatalength = 0;
                // Splits the record into slotLength-word pieces and adds one shorter piece for any
                // remainder; a slotLength of zero throws DivideByZeroException here.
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
            this.L1 = new KANALTRANS();
            this.U1 = new KANALTRANS();

            int currOffset = 0;

            byte[] buffer = new byte[Marshal.SizeOf(typeof(KANALTRANS))];
            // ConstrainedCopy throws rather than copying partially when array is shorter than the
            // offset plus one KANALTRANS, so the input must hold both parts back to back.
            Array.ConstrainedCopy(array, currOffset, buffer, 0, buffer.Length);
            this.L1.InitStruct(buffer);
            currOffset += buffer.Length;

            buffer = new byte[Marshal.SizeOf(typeof(KANALTRANS))];
            Array.ConstrainedCopy(array, currOffset, buffer, 0, buffer.Length);
            this.U1.InitStruct(buffer);
        }

        public ushort[] GetValues()
        {
            List<ushort> arr = new List<UInt16>();
            arr.AddRange(this.L1.GetValues());
            arr.AddRange(this.U1.GetValues());
            return arr.ToArray();
        }
        #endregion
    }
}
