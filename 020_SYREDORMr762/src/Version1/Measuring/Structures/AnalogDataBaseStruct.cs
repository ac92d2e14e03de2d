/*
 * Averages a list of raw measurement records into display strings. Each public getter ignores the
 * instance's own fields. It takes the mean of one field over the passed list through GetMean and
 * hands that mean, with a scale built from the MeasureTransStruct channels, to
 * ValuesConverterCommon.Analog. Currents scale by a ChannelI word times 40, voltages by a ChannelU
 * coefficient, and _p and _q by the product of both. GetF and GetCosF pass their mean with no
 * scale.
 */
namespace SYREDOR.Mr762.Version1.Measuring.Structures
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Devices.Structures;
    using Devices.Structures.Attributes;
    using Forms.MeasuringClasses;

    /// <summary>
    /// Базовый аналоговый набор данных
    /// </summary>
    public class AnalogDataBaseStruct : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// Raw record values numbered by Layout from 0 to 27. All of them are ushort except _p and
        /// _q, which are int, so only those two can hold a negative value.
        /// </summary>
        [Layout(0)] private ushort _ia;
        [Layout(1)] private ushort _ib;
        [Layout(2)] private ushort _ic;
        [Layout(3)] private ushort _i0;
        [Layout(4)] private ushort _i1;
        [Layout(5)] private ushort _i2;
        [Layout(6)] private ushort _in;
        [Layout(7)] private ushort _in1;
        [Layout(8)] private ushort _ig;
        [Layout(9)] private ushort _i2A;
        [Layout(10)] private ushort _i2B;
        [Layout(11)] private ushort _i2C;
        [Layout(12)] private ushort _ua;
        [Layout(13)] private ushort _ub;
        [Layout(14)] private ushort _uc;
        [Layout(15)] private ushort _un;
        [Layout(16)] private ushort _un1;
        [Layout(17)] private ushort _uab;
        [Layout(18)] private ushort _ubc;
        [Layout(19)] private ushort _uca;
        [Layout(20)] private ushort _u0;
        [Layout(21)] private ushort _u1;
        [Layout(22)] private ushort _u2;
        [Layout(23)] private ushort _f;
        [Layout(24)] private int _p;
        [Layout(25)] private int _q;
        [Layout(26)] private ushort _fi;
        [Layout(27)] private ushort _omp;
        #endregion [Private fields]
        #region [Private Methods]
        /// <summary>
        /// Returns 0 for an empty list rather than dividing by zero, so an empty capture shows as a
        /// zero reading.
        /// </summary>
        private ushort GetMean(List<AnalogDataBaseStruct> list,
            Func<AnalogDataBaseStruct, ushort> func)
        {
            var count = list.Count;
            if (count == 0)
            {
                return 0;
            }
            // The seed 0 is an int, so each ushort is widened before adding and the running total
            // is unchecked int arithmetic.
            var sum = list.Aggregate(0, (current, oneStruct) => current + func(oneStruct));
            // Divides as double and then truncates. For example, values 100 and 101 give 201 / 2.0
            // = 100.5, which is returned as 100.
            return (ushort)((double)sum / count);
        }

        /// <summary>
        /// Same mean for the signed int fields, again 0 on an empty list. Enumerable.Sum over int
        /// is checked, so a total beyond int range throws OverflowException instead of wrapping.
        /// </summary>
        private int GetMean(List<AnalogDataBaseStruct> list,
            Func<AnalogDataBaseStruct, int> func)
        {
            var count = list.Count;
            if (count == 0)
            {
                return 0;
            }
            var sum = list.Sum(func);
            // The cast truncates toward zero. For example, -3 and -4 average to -3.5 and come back
            // as -3.
            return (int)((double)sum / count);
        }
        #endregion [Private Methods]

        #region [Public methods]
        /// <summary>
        /// Only the mean of _fi reaches the converter; no channel ratio is applied.
        /// </summary>
        public string GetCosF(List<AnalogDataBaseStruct> list)
        {
            var fi = GetMean(list, o => o._fi);
            return ValuesConverterCommon.Analog.GetCosF(fi);
        }

        /// <summary>
        /// The scale for _q is the raw ChannelI.Ittl word times ChannelU.KthlValue, the same
        /// product GetP uses, so the two stay in matching units.
        /// </summary>
        public string GetQ(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var q = GetMean(list, o => o._q);
            return ValuesConverterCommon.Analog.GetQ(q, measure.ChannelI.Ittl * measure.ChannelU.KthlValue);
        }

        public string GetP(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var p = GetMean(list, o => o._p);
            return ValuesConverterCommon.Analog.GetP(p, measure.ChannelI.Ittl * measure.ChannelU.KthlValue);
        }

        /// <summary>
        /// As with GetCosF, the mean of _f is converted without any scale.
        /// </summary>
        public string GetF(List<AnalogDataBaseStruct> list)
        {
            var f = GetMean(list, o => o._f);
            return ValuesConverterCommon.Analog.GetF(f);
        }

        /// <summary>
        /// Ia through I0 all scale by the raw ChannelI.Ittl word times 40. The word goes in as is,
        /// including bit 15, which KthlValue treats as a ×1000 flag. At most 65535 × 40 fits in
        /// int.
        /// </summary>
        public string GetIa(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var ia = GetMean(list, o => o._ia);
            return ValuesConverterCommon.Analog.GetI(ia, measure.ChannelI.Ittl*40);
        }

        public string GetIb(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var ib = GetMean(list, o => o._ib);
            return ValuesConverterCommon.Analog.GetI(ib, measure.ChannelI.Ittl * 40);
        }

        public string GetIc(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var ic = GetMean(list, o => o._ic);
            return ValuesConverterCommon.Analog.GetI(ic, measure.ChannelI.Ittl * 40);
        }

        public string GetI1(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var i1 = GetMean(list, o => o._i1);
            return ValuesConverterCommon.Analog.GetI(i1, measure.ChannelI.Ittl * 40);
        }

        public string GetI2(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var i2 = GetMean(list, o => o._i2);
            return ValuesConverterCommon.Analog.GetI(i2, measure.ChannelI.Ittl * 40);
        }

        public string GetI0(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var i0 = GetMean(list, o => o._i0);
            return ValuesConverterCommon.Analog.GetI(i0, measure.ChannelI.Ittl * 40);
        }

        /// <summary>
        /// In and Ig scale by ChannelI.Ittx rather than Ittl, and In1 uses Ittx1, so changing one
        /// ratio word affects only its own getters.
        /// </summary>
        public string GetIn(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var i0 = GetMean(list, o => o._in);
            return ValuesConverterCommon.Analog.GetI(i0, measure.ChannelI.Ittx * 40);
        }

        public string GetIn1(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var i0 = GetMean(list, o => o._in1);
            return ValuesConverterCommon.Analog.GetI(i0, measure.ChannelI.Ittx1 * 40);
        }

        /// <summary>
        /// Ig shares Ittx with In, not Ittx1.
        /// </summary>
        public string GetIg(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var i0 = GetMean(list, o => o._ig);
            return ValuesConverterCommon.Analog.GetI(i0, measure.ChannelI.Ittx * 40);
        }

        /// <summary>
        /// Ua through U0 scale by ChannelU.KthlValue, the coefficient derived from ChannelU's own
        /// Ittl word, not from the current channel.
        /// </summary>
        public string GetUa(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var ua = GetMean(list, o => o._ua);
            return ValuesConverterCommon.Analog.GetU(ua, measure.ChannelU.KthlValue);
        }

        public string GetUb(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var ub = GetMean(list, o => o._ub);
            return ValuesConverterCommon.Analog.GetU(ub, measure.ChannelU.KthlValue);
        }

        public string GetUc(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var uc = GetMean(list, o => o._uc);
            return ValuesConverterCommon.Analog.GetU(uc, measure.ChannelU.KthlValue);
        }

        public string GetUab(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var uab = GetMean(list, o => o._uab);
            return ValuesConverterCommon.Analog.GetU(uab, measure.ChannelU.KthlValue);
        }

        public string GetUbc(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var ubc = GetMean(list, o => o._ubc);
            return ValuesConverterCommon.Analog.GetU(ubc, measure.ChannelU.KthlValue);
        }

        public string GetUca(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var uca = GetMean(list, o => o._uca);
            return ValuesConverterCommon.Analog.GetU(uca, measure.ChannelU.KthlValue);
        }

        public string GetU1(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var u1 = GetMean(list, o => o._u1);
            return ValuesConverterCommon.Analog.GetU(u1, measure.ChannelU.KthlValue);
        }

        public string GetU2(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var u2 = GetMean(list, o => o._u2);
            return ValuesConverterCommon.Analog.GetU(u2, measure.ChannelU.KthlValue);
        }

        public string GetU0(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var u0 = GetMean(list, o => o._u0);
            return ValuesConverterCommon.Analog.GetU(u0, measure.ChannelU.KthlValue);
        }

        /// <summary>
        /// Un alone uses ChannelU.KthxValue, derived from ChannelU's Ittx word.
        /// </summary>
        public string GetUn(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            var un = GetMean(list, o => o._un);
            return ValuesConverterCommon.Analog.GetU(un, measure.ChannelU.KthxValue);
        }
        #endregion [Public methods]
        
    }
}
