/*
 * Averages a list of raw analog measurement records field by field and turns each mean into
 * display text. Each getter picks one field through a lambda and passes it to the GetMean overload
 * that matches the field's type. It then hands the mean to ValuesConverterCommon.Analog, scaled by
 * transformer values from MeasureTransStruct where the getter takes one. The phase-angle
 * difference is the one value the class formats itself. Most getters read only the list argument.
 * The start counters read only the instance they are called on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Mr762.Version2.Configuration.Structures.MeasuringTransformer;

namespace SYREDOR.Mr762.Version201.Measuring.Structures
{
    /// <summary>
    /// Layout numbers run 0 to 41 in declaration order. Most fields are ushort, but _p and _q are
    /// int and _dU and _dF are short, so each of these still takes a single index.
    /// </summary>
    public class AnalogDataBaseStructV201 : StructBase
    {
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
        /// <summary>
        /// Because P and Q are int, their lambdas resolve to the int GetMean overload. The short
        /// fields _dU and _dF resolve to the short overload, and every other field resolves to the
        /// ushort one.
        /// </summary>
        [Layout(24)] private int _p;
        [Layout(25)] private int _q;
        [Layout(26)] private ushort _fi;
        [Layout(27)] private ushort _omp;

        [Layout(28)] private ushort _sfl1;
        [Layout(29)] private ushort _sfl2;
        [Layout(30)] private ushort _sfl3;
        [Layout(31)] private ushort _sfl4;
        [Layout(32)] private ushort _sfl5;
        [Layout(33)] private ushort _sfl6;
        [Layout(34)] private ushort _sfl7;
        [Layout(35)] private ushort _sfl8;

        [Layout(36)] private ushort _qt;
        [Layout(37)] private ushort _qtnum;
        [Layout(38)] private ushort _qtnumhot;

        [Layout(39)] private short _dU;
        [Layout(40)] private ushort _dFi;
        [Layout(41)] private short _dF;

        /// <summary>
        /// The two counters are formatted from this instance's own fields with no averaging. Every
        /// list-based getter ignores the receiver's fields unless the receiver is also an element
        /// of the list.
        /// </summary>
        public string GetStarts() => this._qtnum.ToString();

        public string GetHotStarts() => this._qtnumhot.ToString();

        public string GetQt(List<AnalogDataBaseStructV201> list)
        {
            // Reads the list's mean of _qt, not this instance's value.
            ushort qt = this.GetMean(list, o => o._qt);
            return ValuesConverterCommon.Analog.GetQt(qt);
        }

        /// <summary>
        /// Sums the selected field into an int and divides by the element count. An empty list
        /// returns 0, and the converters format that 0 like any real reading.
        /// </summary>
        private ushort GetMean(List<AnalogDataBaseStructV201> list, Func<AnalogDataBaseStructV201, ushort> func)
        {
            // размер списка
            int count = list.Count;
            // Защита от деления на 0
            if (count == 0) return 0;

            // Суммируем значения для одного поля в списке 
            int sum = list.Aggregate(0, (current, oneStruct) => current + func(oneStruct));
            // The cast truncates the fraction. For example, values 3, 4 and 4 sum to 11, and 11 /
            // 3 = 3.67 becomes 3.
            return (ushort) (sum / (double) count);
        }

        /// <summary>
        /// Enumerable.Sum over int runs in a checked context, so a total beyond int range throws
        /// OverflowException here instead of returning a mean.
        /// </summary>
        private int GetMean(List<AnalogDataBaseStructV201> list, Func<AnalogDataBaseStructV201,int> func)
        {
            // размер списка
            int count = list.Count;
            // Защита от деления на 0
            if (count == 0) return 0;
            // Суммируем значения для одного поля в списке 
            int sum = list.Sum(func);
            return (int) (sum / (double) count);
        }

        /// <summary>
        /// Signed counterpart for the deviation fields, with the same empty-list rule of returning
        /// 0.
        /// </summary>
        private short GetMean(List<AnalogDataBaseStructV201> list, Func<AnalogDataBaseStructV201, short> func)
        {
            //размер списка
            int count = list.Count;
            // Защита от деления на 0
            if (count == 0) return 0;
            // Суммируем значения для одного поля в списке 
            int sum = list.Aggregate(0, (current, oneStruct) => current + func(oneStruct));
            // The cast to short truncates toward zero. For example, -3 and -4 sum to -7, and -7 /
            // 2 = -3.5 becomes -3, not -4.
            return (short) (sum / (double) count);
        }

        public string GetCosF(List<AnalogDataBaseStructV201> list)
        {
            ushort fi = this.GetMean(list, o => o._fi);
            return ValuesConverterCommon.Analog.GetCosF(fi);
        }

        public string GetQ(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            int Q = this.GetMean(list, o => o._q);
            // Reactive power is scaled by the product of the current transformer's Ittl and the
            // voltage transformer's KthlValue. GetP below uses the same factor.
            return ValuesConverterCommon.Analog.GetQ(Q, measure.I1.Ittl * measure.U1.KthlValue);
        }

        public string GetP(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            int P = this.GetMean(list, o => o._p);
            // Active power averages the int _p field the same way as Q and uses the same Ittl ×
            // KthlValue scale.
            return ValuesConverterCommon.Analog.GetP(P, measure.I1.Ittl * measure.U1.KthlValue);
        }

        public string GetF(List<AnalogDataBaseStructV201> list)
        {
            ushort f = this.GetMean(list, o => o._f);
            return ValuesConverterCommon.Analog.GetF(f);
        }

        public string GetIa(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort I1 = this.GetMean(list, o => o._ia);
            // Phase currents, together with I1, I2 and I0, all pass Ittl multiplied by 40 as the
            // scale, so changing that factor affects all six getters.
            return ValuesConverterCommon.Analog.GetI(I1, measure.I1.Ittl * 40);
        }

        public string GetIb(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort I1 = this.GetMean(list, o => o._ib);
            return ValuesConverterCommon.Analog.GetI(I1, measure.I1.Ittl * 40);
        }

        public string GetIc(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort I1 = this.GetMean(list, o => o._ic);
            return ValuesConverterCommon.Analog.GetI(I1, measure.I1.Ittl * 40);
        }

        public string GetI1(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort I1 = this.GetMean(list, o => o._i1);
            return ValuesConverterCommon.Analog.GetI(I1, measure.I1.Ittl * 40);
        }

        public string GetI2(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort I2 = this.GetMean(list, o => o._i2);
            return ValuesConverterCommon.Analog.GetI(I2, measure.I1.Ittl * 40);
        }

        public string GetI0(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort I0 = this.GetMean(list, o => o._i0);
            return ValuesConverterCommon.Analog.GetI(I0, measure.I1.Ittl * 40);
        }

        public string GetIn(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort I1 = this.GetMean(list, o => o._in);
            // The In current is scaled by Ittx rather than Ittl, still multiplied by 40.
            return ValuesConverterCommon.Analog.GetI(I1, measure.I1.Ittx * 40);
        }

        public string GetIn1(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort I1 = this.GetMean(list, o => o._in1);
            // In1 uses its own Ittx1 value, so it must not be switched to Ittx.
            return ValuesConverterCommon.Analog.GetI(I1, measure.I1.Ittx1 * 40);
        }

        public string GetIg(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort Ig = this.GetMean(list, o => o._ig);
            // Ig shares the Ittx scale with In.
            return ValuesConverterCommon.Analog.GetI(Ig, measure.I1.Ittx * 40);
        }

        public string GetUa(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort Ua = this.GetMean(list, o => o._ua);
            // Every voltage getter, phase, line and sequence alike, scales by the voltage
            // transformer's KthlValue alone.
            return ValuesConverterCommon.Analog.GetU(Ua, measure.U1.KthlValue);
        }

        public string GetUb(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort Ub = this.GetMean(list, o => o._ub);
            return ValuesConverterCommon.Analog.GetU(Ub, measure.U1.KthlValue);
        }

        public string GetUc(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort Uc = this.GetMean(list, o => o._uc);
            return ValuesConverterCommon.Analog.GetU(Uc, measure.U1.KthlValue);
        }

        public string GetUab(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort Uab = this.GetMean(list, o => o._uab);
            return ValuesConverterCommon.Analog.GetU(Uab, measure.U1.KthlValue);
        }

        public string GetUbc(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort Ubc = this.GetMean(list, o => o._ubc);
            return ValuesConverterCommon.Analog.GetU(Ubc, measure.U1.KthlValue);
        }

        public string GetUca(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort Uca = this.GetMean(list, o => o._uca);
            return ValuesConverterCommon.Analog.GetU(Uca, measure.U1.KthlValue);
        }

        public string GetU1(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort U1 = this.GetMean(list, o => o._u1);
            return ValuesConverterCommon.Analog.GetU(U1, measure.U1.KthlValue);
        }

        public string GetU2(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort U2 = this.GetMean(list, o => o._u2);
            return ValuesConverterCommon.Analog.GetU(U2, measure.U1.KthlValue);
        }

        public string GetU0(List<AnalogDataBaseStructV201> list, MeasureTransStruct measure)
        {
            ushort U0 = this.GetMean(list, o => o._u0);
            return ValuesConverterCommon.Analog.GetU(U0, measure.U1.KthlValue);
        }

        public string GetdU(List<AnalogDataBaseStructV201> list)
        {
            short dU = this.GetMean(list, o => o._dU);
            // dU is signed, so its mean comes from the short overload and can be negative before
            // GetUdouble formats it.
            return ValuesConverterCommon.Analog.GetUdouble(dU);
        }

        public string GetdFi(List<AnalogDataBaseStructV201> list)
        {
            ushort dFi = this.GetMean(list, o => o._dFi);
            // Maps the full ushort range onto 0–360 degrees and rounds to two decimals. For
            // example, a mean of 16384 gives 16384 × 360 / 65535 = 90.0014, which rounds to 90 and
            // prints as "90 град.".
            return $"{Math.Round(dFi*360.0/0xFFFF, 2)} град.";
        }

        public string GetdF(List<AnalogDataBaseStructV201> list)
        {
            short dF = this.GetMean(list, o => o._dF);
            // The signed frequency difference is averaged with the short overload and formatted by
            // the same GetF converter used for absolute frequency.
            return ValuesConverterCommon.Analog.GetF(dF);
        }
    }
}
