/*
 * Holds one record of 72 integer channel readings, each tagged with a Layout index from 0 to 71,
 * and turns a list of such records into display strings. Every public getter picks one field
 * through a lambda, averages that field over the list with GetMean, and hands the mean to
 * ValuesConverterCommon.Analog. Current channels go to GetI with a scale taken from an int factors
 * array; voltage channels go to GetUBig with a double taken from measureTransParam. The getters
 * read the fields of the list's records, not of the instance they are called on, so any instance
 * can serve as the entry point. An empty list yields a mean of 0 before conversion.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Interfaces;

namespace SYREDOR.MR902NEW.Measuring
{
    /// <summary>
    /// The private fields are read only by the getters below, through the records passed in the
    /// list. Their Layout numbers start at 0 and rise by one in declaration order with no gaps.
    /// Each field carries its own explicit index, so adding or removing a field means renumbering
    /// every field after it.
    /// </summary>
    public class AnalogDataBaseStruct : StructBase
    {
        /// <summary>
        /// _i1 to _i24 are read in triples (a, b, c). Triple n uses factors[n], so _i1 to _i3 scale
        /// with factors[1] and _i22 to _i24 scale with factors[8].
        /// </summary>
        [Layout(0)] 
        private int _i1;
        [Layout(1)] 
        private int _i2;
        [Layout(2)] 
        private int _i3;
        [Layout(3)] 
        private int _i4;
        [Layout(4)] 
        private int _i5;
        [Layout(5)] 
        private int _i6;
        [Layout(6)] 
        private int _i7;
        [Layout(7)] 
        private int _i8;
        [Layout(8)] 
        private int _i9;
        [Layout(9)] 
        private int _i10;
        [Layout(10)] 
        private int _i11;
        [Layout(11)] 
        private int _i12;
        [Layout(12)]
        private int _i13;
        [Layout(13)] 
        private int _i14;
        [Layout(14)] 
        private int _i15;
        [Layout(15)] 
        private int _i16;
        [Layout(16)] 
        private int _i17;
        [Layout(17)] 
        private int _i18;
        [Layout(18)] 
        private int _i19;
        [Layout(19)] 
        private int _i20;
        [Layout(20)] 
        private int _i21;
        [Layout(21)] 
        private int _i22;
        [Layout(22)] 
        private int _i23;
        [Layout(23)] 
        private int _i24;
        /// <summary>
        /// Indices 24 to 41 interleave in threes: _ida1 to _ida3, then _ita1 to _ita3, _idb1 to
        /// _idb3, _itb1 to _itb3, _idc1 to _idc3, and _itc1 to _itc3. The declaration order
        /// therefore differs from the order of their getters further down.
        /// </summary>
        [Layout(24)] 
        private int _ida1;
        [Layout(25)] 
        private int _ida2;
        [Layout(26)] 
        private int _ida3;
        [Layout(27)] 
        private int _ita1;
        [Layout(28)] 
        private int _ita2;
        [Layout(29)] 
        private int _ita3;
        [Layout(30)] 
        private int _idb1;
        [Layout(31)] 
        private int _idb2;
        [Layout(32)] 
        private int _idb3;
        [Layout(33)] 
        private int _itb1;
        [Layout(34)]
        private int _itb2;
        [Layout(35)]
        private int _itb3;
        [Layout(36)] 
        private int _idc1;
        [Layout(37)] 
        private int _idc2;
        [Layout(38)] 
        private int _idc3;
        [Layout(39)] 
        private int _itc1;
        [Layout(40)] 
        private int _itc2;
        [Layout(41)] 
        private int _itc3;
        /// <summary>
        /// Indices 42 to 52 hold the channels read by the voltage getters. Every one of them
        /// converts with measureTransParam[0] except _un, which uses measureTransParam[1].
        /// </summary>
        [Layout(42)] 
        private int _ua;
        [Layout(43)] 
        private int _ub;
        [Layout(44)] 
        private int _uc;
        [Layout(45)] 
        private int _un;
        [Layout(46)] 
        private int _uab;
        [Layout(47)] 
        private int _ubc;
        [Layout(48)] 
        private int _uca;
        [Layout(49)] 
        private int _u0;
        [Layout(50)] 
        private int _u1;
        [Layout(51)] 
        private int _u2;
        [Layout(52)] 
        private int _u30;
        [Layout(53)] 
        private int _res4;
        /// <summary>
        /// a1 to a18 take indices 54 to 71, the last positions in the record, after _res4 at index
        /// 53.
        /// </summary>
        [Layout(54)] 
        private int a1;
        [Layout(55)] 
        private int a2;
        [Layout(56)] 
        private int a3;
        [Layout(57)] 
        private int a4;
        [Layout(58)] 
        private int a5;
        [Layout(59)] 
        private int a6;
        [Layout(60)] 
        private int a7;
        [Layout(61)] 
        private int a8;
        [Layout(62)] 
        private int a9;
        [Layout(63)] 
        private int a10;
        [Layout(64)] 
        private int a11;
        [Layout(65)] 
        private int a12;
        [Layout(66)] 
        private int a13;
        [Layout(67)] 
        private int a14;
        [Layout(68)] 
        private int a15;
        [Layout(69)] 
        private int a16;
        [Layout(70)] 
        private int a17;
        [Layout(71)] 
        private int a18;

        /// <summary>
        /// Averages a projected field over the list. Aggregate starts from 0 and adds func of each
        /// record, and the sum is then divided as a double by the count. The result depends only on
        /// the arguments, never on this instance's own fields, which is why callers can invoke the
        /// getters on any instance.
        /// </summary>
        private int GetMean(List<AnalogDataBaseStruct> list, Func<AnalogDataBaseStruct, int> func)
        {
            // A null list throws NullReferenceException here when Count is read; only an empty
            // list is handled specially.
            int lengthList = list.Count;
            // An empty list returns 0 straight away, so the division below never runs with a zero
            // count. The converters then receive 0 as their value.
            if (lengthList == 0)
            {
                return 0;
            }

            // Example: three records whose chosen field holds 100, 101 and 103 give a sum of 100 +
            // 101 + 103 = 304.
            int sum = list.Aggregate(0, (current, oneStruct) => current + func(oneStruct));

            // Casting the double to ushort drops the fraction, so 304 / 3 = 101.33 becomes 101.
            // The mean is always a whole number, and for positive sums it rounds down. It is
            // returned as an int but lies within the ushort range.
            return (ushort)((double)sum / lengthList);
        }

        /// <summary>
        /// Mean of _i1 over the list, scaled by factors[1]. The getters for the first triple need
        /// factors to have at least two elements, and GetIa8 to GetIc8 need at least nine. The
        /// (ushort) cast only narrows a value already in ushort range, to match GetI's parameter.
        /// </summary>
        public string GetIa1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i1);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[1]);
        }
        public string GetIb1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i2);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[1]);
        }
        /// <summary>
        /// GetIc1 completes the first triple (_i1, _i2, _i3); all three getters share factors[1].
        /// </summary>
        public string GetIc1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i3);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[1]);
        }
        public string GetIa2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i4);
            // The second triple, _i4 to _i6, switches to factors[2]. The factor index advances
            // once every three channels.
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[2]);
        }
        public string GetIb2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i5);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[2]);
        }
        public string GetIc2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i6);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[2]);
        }
        public string GetIa3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            // The third triple, _i7 to _i9, uses factors[3].
            int value = GetMean(list, (o) => o._i7);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[3]);
        }
        public string GetIb3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i8);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[3]);
        }
        public string GetIc3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i9);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[3]);
        }

        /// <summary>
        /// _i10 to _i12 form the fourth triple and scale with factors[4].
        /// </summary>
        public string GetIa4(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i10);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double)factors[4]);
        }

        public string GetIb4(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i11);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[4]);
        }
        public string GetIc4(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i12);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[4]);
        }
        public string GetIa5(List<AnalogDataBaseStruct> list, int[] factors)
        {
            // _i13 to _i15 form the fifth triple and scale with factors[5].
            int value = GetMean(list, (o) => o._i13);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[5]);
        }
        public string GetIb5(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i14);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[5]);
        }
        public string GetIc5(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i15);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[5]);
        }
        /// <summary>
        /// GetIn reads _i16, the first field of the sixth triple. It shares factors[6] with GetIb6
        /// and GetIc6, which read _i17 and _i18.
        /// </summary>
        public string GetIn(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i16);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[6]);
        }
        public string GetIb6(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i17);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[6]);
        }
        public string GetIc6(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i18);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[6]);
        }
        /// <summary>
        /// _i19 to _i21 form the seventh triple and use factors[7].
        /// </summary>
        public string GetIa7(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i19);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[7]);
        }
        public string GetIb7(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i20);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[7]);
        }
        public string GetIc7(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i21);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[7]);
        }
        /// <summary>
        /// The last triple, _i22 to _i24, uses factors[8], the highest factor index any getter in
        /// this class touches.
        /// </summary>
        public string GetIa8(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i22);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[8]);
        }
        public string GetIb8(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i23);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[8]);
        }
        public string GetIc8(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._i24);
            return ValuesConverterCommon.Analog.GetI((ushort)value, (double)factors[8]);
        }
        /// <summary>
        /// The getters for the _ida, _idb, _idc, _ita, _itb and _itc fields all scale with
        /// factors[0]. That single entry governs all eighteen of these channels, unlike the _i
        /// getters, where the index follows the triple number.
        /// </summary>
        public string GetIda1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._ida1);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetIdb1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._idb1);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetIdc1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._idc1);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        /// <summary>
        /// The _ita getters average independently of the _ida getters. They differ only in which
        /// field the lambda selects; the factor stays factors[0].
        /// </summary>
        public string GetIta1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._ita1);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetItb1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._itb1);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetItc1(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._itc1);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        /// <summary>
        /// The second group of six (_ida2 through _itc2) follows the same pattern with the same
        /// factors[0].
        /// </summary>
        public string GetIda2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._ida2);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetIdb2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._idb2);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetIdc2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._idc2);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetIta2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._ita2);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetItb2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._itb2);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetItc2(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._itc2);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        /// <summary>
        /// The third group of six (_ida3 through _itc3) again uses factors[0], so factors needs at
        /// least one element for any of these eighteen getters.
        /// </summary>
        public string GetIda3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._ida3);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetIdb3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._idb3);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetIdc3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._idc3);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetIta3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._ita3);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetItb3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._itb3);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        public string GetItc3(List<AnalogDataBaseStruct> list, int[] factors)
        {
            int value = GetMean(list, (o) => o._itc3);
            return ValuesConverterCommon.Analog.GetI((ushort) value, (double) factors[0]);
        }
        /// <summary>
        /// Voltage getters pass the int mean straight to GetUBig without a ushort cast and with a
        /// double scale taken from measureTransParam[0]. An empty list gives GetUBig a value of 0.
        /// </summary>
        public string GetUa(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._ua);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[0]);
        }
        public string GetUb(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._ub);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[0]);
        }
        public string GetUc(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._uc);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[0]);
        }
        /// <summary>
        /// The _uab, _ubc and _uca getters use the same measureTransParam[0] as _ua, _ub and _uc.
        /// </summary>
        public string GetUab(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._uab);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[0]);
        }
        public string GetUbc(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._ubc);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[0]);
        }
        public string GetUca(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._uca);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[0]);
        }
        /// <summary>
        /// GetU1 and GetU2 read _u1 and _u2 at indices 50 and 51, still scaled by
        /// measureTransParam[0].
        /// </summary>
        public string GetU1(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._u1);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[0]);
        }
        public string GetU2(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._u2);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[0]);
        }
        /// <summary>
        /// Get3U0 reads _u30 at index 52, not _u0 at index 49.
        /// </summary>
        public string Get3U0(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._u30);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[0]);
        }
        /// <summary>
        /// GetUn is the only getter here that uses measureTransParam[1], so that array needs at
        /// least two elements when GetUn is called. The other voltage getters need only one.
        /// </summary>
        public string GetUn(List<AnalogDataBaseStruct> list, double[] measureTransParam)
        {
            int value = GetMean(list, (o) => o._un);
            return ValuesConverterCommon.Analog.GetUBig(value, measureTransParam[1]);
        }
    }
}
