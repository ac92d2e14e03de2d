/*
 * Holds one record of analogue readings as 38 consecutive ushort fields and turns the average of
 * one field over a list of such records into display text. Each public getter picks its field with
 * a lambda and hands it to GetMean, which returns an integer mean over the list. The getter then
 * passes that mean and one entry of the factors array to ValuesConverterCommon.Analog.GetI. The
 * getters read only the list they are given, never the fields of the instance they are called on,
 * so any instance can be used to reach them.
 */
#region using

using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;

#endregion

namespace SYREDOR.MR901.Old.Measuring.Structures
{
    /// <summary>
    /// All state is the ushort fields below, given Layout indices 0 to 37 with no gaps; nothing in
    /// this class assigns them, so their values come from outside it.
    /// </summary>
    public class AnalogDataBaseStruct : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// Layout 0 to 15 are the sixteen current channels, each read by exactly one of GetI1 to
        /// GetI16.
        /// </summary>
        [Layout(0)] private ushort _i1; //ток ia1
        [Layout(1)] private ushort _i2; //ток ia2
        [Layout(2)] private ushort _i3; //ток ia3
        [Layout(3)] private ushort _i4; //ток ib1
        [Layout(4)] private ushort _i5; //ток ib2
        [Layout(5)] private ushort _i6; //ток ib3
        [Layout(6)] private ushort _i7; //ток ic1
        [Layout(7)] private ushort _i8; //ток ic2
        [Layout(8)] private ushort _i9; //ток ic3
        [Layout(9)] private ushort _i10; //ток 3i01
        [Layout(10)] private ushort _i11; //ток 3i02
        [Layout(11)] private ushort _i12; //ток 3i03
        [Layout(12)] private ushort _i13; //ток независимый in
        [Layout(13)] private ushort _i14; //ток независимый i2
        [Layout(14)] private ushort _i15; //ток независимый i3
        [Layout(15)] private ushort _i16; //ток независимый i4
        /// <summary>
        /// Harmonic values start at Layout 16; only the Ida and Iba groups have getters here, and
        /// those all scale by factors[0].
        /// </summary>
        [Layout(16)] private ushort _ida1; //ток Ida, первая гармоника
        [Layout(17)] private ushort _ida2; //ток Ida, вторая гармоника
        [Layout(18)] private ushort _ida3; //ток Ida, третья гармоника
        [Layout(19)] private ushort _iba1; //ток Iba, первая гармоника
        [Layout(20)] private ushort _iba2; //ток Iba, вторая гармоника
        [Layout(21)] private ushort _iba3; //ток Iba, третья гармоника
        [Layout(22)] private ushort _idb1; //ток Idb, первая гармоника
        [Layout(23)] private ushort _idb2; //ток Idb, вторая гармоника
        [Layout(24)] private ushort _idb3; //ток Idb, третья гармоника
        [Layout(25)] private ushort _ibb1; //ток Ibb, первая гармоника
        [Layout(26)] private ushort _ibb2; //ток Ibb, вторая гармоника
        [Layout(27)] private ushort _ibb3; //ток Ibb, третья гармоника
        [Layout(28)] private ushort _ibc1; //ток Ibc, первая гармоника
        [Layout(29)] private ushort _ibc2; //ток Ibc, вторая гармоника
        [Layout(30)] private ushort _ibc3; //ток Ibc, третья гармоника
        [Layout(31)] private ushort _sfl1; //уставка сигнального элемента 1
        [Layout(32)] private ushort _sfl2; //уставка сигнального элемента 2
        [Layout(33)] private ushort _sfl3; //уставка сигнального элемента 3
        [Layout(34)] private ushort _sfl4; //уставка сигнального элемента 4
        [Layout(35)] private ushort _sfl5; //уставка сигнального элемента 5
        [Layout(36)] private ushort _sfl6; //уставка сигнального элемента 6
        [Layout(37)] private ushort _sfl7; //уставка сигнального элемента 7

        #endregion [Private fields]

        /// <summary>
        /// Averages _i1 over every record in list and formats it with factors[1]. Channel n uses
        /// factors[n], so factors must hold at least 17 entries before GetI16 can run without an
        /// IndexOutOfRangeException.
        /// </summary>
        public string GetI1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            // A selector is passed instead of a value so that GetMean can read the same field from
            // every record in the list.
            ushort i = GetMean(list, (o => o._i1));
            return ValuesConverterCommon.Analog.GetI(i, factors[1]);
        }

        public string GetI2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i2));
            return ValuesConverterCommon.Analog.GetI(i, factors[2]);
        }

        public string GetI3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i3));
            return ValuesConverterCommon.Analog.GetI(i, factors[3]);
        }

        public string GetI4(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i4));
            return ValuesConverterCommon.Analog.GetI(i, factors[4]);
        }

        public string GetI5(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i5));
            return ValuesConverterCommon.Analog.GetI(i, factors[5]);
        }

        public string GetI6(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i6));
            return ValuesConverterCommon.Analog.GetI(i, factors[6]);
        }

        public string GetI7(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i7));
            return ValuesConverterCommon.Analog.GetI(i, factors[7]);
        }

        public string GetI8(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i8));
            return ValuesConverterCommon.Analog.GetI(i, factors[8]);
        }

        public string GetI9(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i9));
            return ValuesConverterCommon.Analog.GetI(i, factors[9]);
        }

        public string GetI10(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i10));
            return ValuesConverterCommon.Analog.GetI(i, factors[10]);
        }

        public string GetI11(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i11));
            return ValuesConverterCommon.Analog.GetI(i, factors[11]);
        }

        public string GetI12(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i12));
            return ValuesConverterCommon.Analog.GetI(i, factors[12]);
        }

        public string GetI13(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i13));
            return ValuesConverterCommon.Analog.GetI(i, factors[13]);
        }

        public string GetI14(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i14));
            return ValuesConverterCommon.Analog.GetI(i, factors[14]);
        }

        public string GetI15(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i15));
            return ValuesConverterCommon.Analog.GetI(i, factors[15]);
        }

        public string GetI16(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._i16));
            return ValuesConverterCommon.Analog.GetI(i, factors[16]);
        }

        /// <summary>
        /// The harmonic getters break the channel numbering: all six use factors[0], which none of
        /// GetI1 to GetI16 uses.
        /// </summary>
        public string GetIda1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._ida1));
            return ValuesConverterCommon.Analog.GetI(i, factors[0]);
        }

        public string GetIda2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._ida2));
            return ValuesConverterCommon.Analog.GetI(i, factors[0]);
        }

        public string GetIda3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._ida3));
            return ValuesConverterCommon.Analog.GetI(i, factors[0]);
        }

        public string GetIba1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._iba1));
            return ValuesConverterCommon.Analog.GetI(i, factors[0]);
        }

        public string GetIba2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._iba2));
            return ValuesConverterCommon.Analog.GetI(i, factors[0]);
        }

        public string GetIba3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            ushort i = GetMean(list, (o => o._iba3));
            return ValuesConverterCommon.Analog.GetI(i, factors[0]);
        }

        /// <summary>
        /// Returns the arithmetic mean of func over list, truncated to ushort; an empty list gives
        /// 0 instead of dividing by zero. Example: values 10, 11 and 13 sum to 34, 34 / 3.0 is
        /// 11.33, and the cast yields 11.
        /// </summary>
        private ushort GetMean(List<AnalogDataBaseStruct> list, System.Func<AnalogDataBaseStruct, ushort> func)
        {
            int count = list.Count;
            if (count == 0)
            {
                return 0;
            }
            else
            {
                // The sum is kept in int, so adding many ushort values does not wrap at 65535. A
                // null list has already thrown at list.Count before this line.
                int sum = list.Aggregate(0, (current, oneStruct) => current + func(oneStruct));
                // Dividing as double and then casting drops the fraction instead of rounding, so
                // 10 and 11 average to 10, not 11; while the int sum holds, the mean of ushort
                // values stays within ushort range.
                return (ushort) (sum / (double) count);
            }
        }
    }
}
