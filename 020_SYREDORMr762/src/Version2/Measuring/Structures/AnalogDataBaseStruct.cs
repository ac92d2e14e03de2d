/*
 * Holds one block of analog measurement words read from the device, with each field placed by its
 * Layout index, and turns lists of such blocks into display strings. Each list-based getter
 * selects one field through a lambda and averages it over the list with GetMean. It then hands the
 * mean to ValuesConverterCommon.Analog, together with a scale factor built from MeasureTransStruct
 * where the getter uses one. These getters read only the list, not the fields of the instance they
 * are called on, so any instance can serve as the receiver. Only GetStarts and GetHotStarts read
 * this instance directly.
 */
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Mr762.Version2.Configuration.Structures.MeasuringTransformer;

namespace SYREDOR.Mr762.Version2.Measuring.Structures
{
    public class AnalogDataBaseStruct : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// The Layout index fixes each field's position in the record; every field is a 16-bit word
        /// except P and Q.
        /// </summary>
        [Layout(0)] private ushort _ia; //0 Ia
        [Layout(1)] private ushort _ib; //1 Ib
        [Layout(2)] private ushort _ic; //2 Ic
        [Layout(3)] private ushort _i0; //3 I0
        [Layout(4)] private ushort _i1; //3 I1
        [Layout(5)] private ushort _i2; //3 I2
        [Layout(6)] private ushort _in; //4 In
        [Layout(7)] private ushort _in1; //5 In1  
        [Layout(8)] private ushort _ig; //6 Iг
        [Layout(9)] private ushort _i2A; //7 I2A
        [Layout(10)] private ushort _i2B; // 8 I2B
        [Layout(11)] private ushort _i2C; // 9 I2C
        [Layout(12)] private ushort _ua; //a Ua
        [Layout(13)] private ushort _ub; //b Ub
        [Layout(14)] private ushort _uc; //c Uc
        [Layout(15)] private ushort _un; //d Un
        [Layout(16)] private ushort _un1; //e Un1
        [Layout(17)] private ushort _uab; //f Uab
        [Layout(18)] private ushort _ubc; //10 Ubc
        [Layout(19)] private ushort _uca; //11 Uca
        [Layout(20)] private ushort _u0; //12 U0
        [Layout(21)] private ushort _u1; //13 U1
        [Layout(22)] private ushort _u2; //14 U2
        [Layout(23)] private ushort _f; //14 F
        /// <summary>
        /// P and Q are signed 32-bit values, so the ushort lambdas cannot select them and GetP and
        /// GetQ resolve to the int overload of GetMean.
        /// </summary>
        [Layout(24)] private int _p; //16 P
        [Layout(25)] private int _q; //17 Q
        [Layout(26)] private ushort _fi; //19 fi
        [Layout(27)] private ushort _omp; //1A Оменотивная мощность
        [Layout(28)] private ushort _sfl1; //1B sfl1
        [Layout(29)] private ushort _sfl2; //1C sfl2
        [Layout(30)] private ushort _sfl3; //1D sfl3
        [Layout(31)] private ushort _sfl4; //1E sfl4
        [Layout(32)] private ushort _sfl5; //1F sfl5
        [Layout(33)] private ushort _sfl6; //20 sfl6
        [Layout(34)] private ushort _sfl7; //21 sfl7
        [Layout(35)] private ushort _sfl8; //22 sfl8
        /// <summary>
        /// _qt is read only through the averaged GetQt path, never from this instance alone.
        /// </summary>
        [Layout(36)] private ushort _qt; //25 qt
        [Layout(37)] private ushort _qtnum;//23 quantity of starts;
        [Layout(38)] private ushort _qtnumhot;//24 quantity of hot starts;

        #endregion [Private fields]

        /// <summary>
        /// Returns this instance's counter as plain decimal text with no averaging or scaling, so
        /// 12 becomes "12".
        /// </summary>
        public string GetStarts()
        {
            return _qtnum.ToString();
        }

        /// <summary>
        /// Like GetStarts, reads only this instance's own counter.
        /// </summary>
        public string GetHotStarts()
        {
            return _qtnumhot.ToString();
        }

        /// <summary>
        /// The mean of _qt is passed to the converter with no scale factor.
        /// </summary>
        public string GetQt(List<AnalogDataBaseStruct> list)
        {
            ushort meanVal = GetMean(list, o => o._qt);
            return ValuesConverterCommon.Analog.GetQt(meanVal);
        }

        /// <summary>
        /// Averages a 16-bit field. An empty list yields 0 rather than dividing by zero, and a null
        /// list throws when Count is read. This overload wins whenever the lambda returns a ushort,
        /// because that is an exact match for its Func type.
        /// </summary>
        private ushort GetMean(IReadOnlyCollection<AnalogDataBaseStruct> list, System.Func<AnalogDataBaseStruct, ushort> func)
        {
            int count = list.Count;
            if (count == 0)
            {
                return 0;
            }
            // Aggregate starts from 0 and widens each ushort to int before adding.
            int meansSumm = list.Aggregate(0, (current, oneStruct) => current + func(oneStruct));
            // The double quotient is truncated on the cast, so values 10 and 11 give 21 / 2 = 10.5
            // and return 10.
            return (ushort)((double)meansSumm / count);
        }

        /// <summary>
        /// Averages a signed field the same way, returning 0 for an empty list. The cast truncates
        /// toward zero, so -3 and -4 give -7 / 2 = -3.5 and return -3.
        /// </summary>
        private int GetMean(IReadOnlyCollection<AnalogDataBaseStruct> list, System.Func<AnalogDataBaseStruct, int> func)
        {
            int count = list.Count;
            if (count == 0)
            {
                return 0;
            }
            // Enumerable.Sum over int runs checked, so a total beyond the int range throws
            // OverflowException.
            int meansSumm = list.Sum(func);
            return (int)((double)meansSumm / count);
        }

        /// <summary>
        /// The mean of _fi is converted without any scale factor, unlike the current, voltage and
        /// power getters.
        /// </summary>
        public string GetCosF(List<AnalogDataBaseStruct> list)
        {
            ushort meanVal = GetMean(list, o => o._fi);
            return ValuesConverterCommon.Analog.GetCosF(meanVal);
        }

        /// <summary>
        /// Q and P share one scale, the product of I1.Ittl and U1.KthlValue, applied to the int
        /// mean.
        /// </summary>
        public string GetQ(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            int meanVal = GetMean(list, o => o._q);
            return ValuesConverterCommon.Analog.GetQ(meanVal, measure.I1.Ittl * measure.U1.KthlValue);
        }

        public string GetP(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            int meanVal = GetMean(list, o => o._p);
            return ValuesConverterCommon.Analog.GetP(meanVal, measure.I1.Ittl * measure.U1.KthlValue);
        }

        /// <summary>
        /// The mean of _f is converted with no scale factor.
        /// </summary>
        public string GetF(List<AnalogDataBaseStruct> list)
        {
            ushort meanVal = GetMean(list, o => o._f);
            return ValuesConverterCommon.Analog.GetF(meanVal);
        }

        /// <summary>
        /// Ia, Ib, Ic, I1, I2 and I0 all scale by I1.Ittl times 40. For example, an Ittl of 200
        /// gives the converter a factor of 8000.
        /// </summary>
        public string GetIa(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._ia);
            return ValuesConverterCommon.Analog.GetI(meanVal, measure.I1.Ittl * 40);
        }

        public string GetIb(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._ib);
            return ValuesConverterCommon.Analog.GetI(meanVal, measure.I1.Ittl * 40);
        }

        public string GetIc(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._ic);
            return ValuesConverterCommon.Analog.GetI(meanVal, measure.I1.Ittl * 40);
        }

        public string GetI1(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._i1);
            return ValuesConverterCommon.Analog.GetI(meanVal, measure.I1.Ittl * 40);
        }

        public string GetI2(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._i2);
            return ValuesConverterCommon.Analog.GetI(meanVal, measure.I1.Ittl * 40);
        }

        public string GetI0(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._i0);
            return ValuesConverterCommon.Analog.GetI(meanVal, measure.I1.Ittl * 40);
        }

        /// <summary>
        /// In and Ig take their factor from Ittx instead of Ittl, and In1 takes it from Ittx1; each
        /// is still multiplied by 40.
        /// </summary>
        public string GetIn(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._in);
            return ValuesConverterCommon.Analog.GetI(meanVal, measure.I1.Ittx * 40);
        }

        public string GetIn1(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._in1);
            return ValuesConverterCommon.Analog.GetI(meanVal, measure.I1.Ittx1 * 40);
        }

        public string GetIg(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._ig);
            return ValuesConverterCommon.Analog.GetI(meanVal, measure.I1.Ittx * 40);
        }

        /// <summary>
        /// Every voltage getter, phase, line or sequence, passes U1.KthlValue alone as its factor,
        /// without the 40 used for currents.
        /// </summary>
        public string GetUa(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._ua);
            return ValuesConverterCommon.Analog.GetU(meanVal, measure.U1.KthlValue);
        }

        public string GetUb(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._ub);
            return ValuesConverterCommon.Analog.GetU(meanVal, measure.U1.KthlValue);
        }

        public string GetUc(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._uc);
            return ValuesConverterCommon.Analog.GetU(meanVal, measure.U1.KthlValue);
        }

        public string GetUab(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._uab);
            return ValuesConverterCommon.Analog.GetU(meanVal, measure.U1.KthlValue);
        }

        public string GetUbc(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._ubc);
            return ValuesConverterCommon.Analog.GetU(meanVal, measure.U1.KthlValue);
        }

        public string GetUca(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._uca);
            return ValuesConverterCommon.Analog.GetU(meanVal, measure.U1.KthlValue);
        }

        public string GetU1(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._u1);
            return ValuesConverterCommon.Analog.GetU(meanVal, measure.U1.KthlValue);
        }

        public string GetU2(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._u2);
            return ValuesConverterCommon.Analog.GetU(meanVal, measure.U1.KthlValue);
        }

        public string GetU0(List<AnalogDataBaseStruct> list, MeasureTransStruct measure)
        {
            ushort meanVal = GetMean(list, o => o._u0);
            return ValuesConverterCommon.Analog.GetU(meanVal, measure.U1.KthlValue);
        }
    }
}
