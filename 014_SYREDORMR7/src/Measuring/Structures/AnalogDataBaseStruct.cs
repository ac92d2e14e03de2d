/*
 * Turns one block of raw device readings into display strings for currents, voltages, frequency,
 * power, differential currents and impedances. Each getter ignores the instance it is called on
 * and works on a list of snapshots instead. It averages one fixed index of _values across the list
 * through GetMean, then passes the mean to a ValuesConverterCommon.Analog formatter, scaled by
 * values taken from a SideStruct or KanalTransUStruct. GetdFi is the exception: it formats its
 * result itself. Every index from 97 upward moves up by one when StringsConfig.DeviceVersion is
 * 3.05 or higher. The impedance getters return a dash string when the averaged current is not
 * above the iMin threshold.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.MR7.Configuration;
using SYREDOR.MR7.Configuration.Structures.MeasuringTransformer;

namespace SYREDOR.MR7.Measuring.Structures
{
    /// <summary>
    /// Базовый класс измерений переменного тока и напряжения
    /// </summary>
    public class AnalogDataBaseStruct : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// The Layout attribute places this 140-element array at position 0 of the structure
        /// layout. Getters index it directly, from 0 up to 139, so the array must hold all 140
        /// values or those reads throw IndexOutOfRangeException.
        /// </summary>
        [Layout(0, Count = 140)] private int[] _values;
        /// <summary>
        /// Shared by every getter: it applies the selector to each snapshot in the list and returns
        /// the arithmetic mean as an int, so several polled snapshots smooth into one displayed
        /// value.
        /// </summary>
        private int GetMean(List<AnalogDataBaseStruct> list, Func<AnalogDataBaseStruct, int> func)
        {
            int count = list.Count;
            // An empty list yields 0 instead of a division by zero, so each getter then formats a
            // zero reading.
            if (count == 0) return 0;
            // Enumerable.Sum over int is checked arithmetic, so if the summed raw values exceed
            // the int range it throws OverflowException instead of wrapping.
            int sum = list.Sum(func);

            // The division is done in double and then cast, which truncates toward zero. For
            // example, sum 7 over 2 snapshots gives 3.5 and then 3, and sum -7 gives -3.5 and then
            // -3.
            return (int) (sum / (double) count);
        }

        #endregion [Private fields]

        /// <summary>
        /// The current getters come in four groups of seven, one per S1–S4 suffix. Within a group
        /// starting at base index b, phases a, b and c sit at b, b+1 and b+2, n at b+3, 0 at b+4, 2
        /// at b+5 and 1 at b+6. S1 starts at 15.
        /// </summary>
        public string GetIaS1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            // The lambda reads the field of each list element o, not of this instance, so the
            // result depends only on the list passed in.
            int Ia = GetMean(list, o => o._values[15]);
            // The second argument is side.Ittl multiplied by 40; for example, Ittl 200 gives 8000.
            // The raw mean and this product are all the formatter receives.
            return ValuesConverterCommon.Analog.GetI801(Ia, side.Ittl * 40);
        }

        public string GetIbS1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ib = GetMean(list, o => o._values[16]);
            return ValuesConverterCommon.Analog.GetI801(Ib, side.Ittl * 40);
        }

        public string GetIcS1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ic = GetMean(list, o => o._values[17]);
            return ValuesConverterCommon.Analog.GetI801(Ic, side.Ittl * 40);
        }

        public string GetI0S1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I0 = GetMean(list, o => o._values[19]);
            return ValuesConverterCommon.Analog.GetI801(I0, side.Ittl * 40);
        }

        public string GetI2S1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I2 = GetMean(list, o => o._values[20]);
            return ValuesConverterCommon.Analog.GetI801(I2, side.Ittl * 40);
        }

        public string GetInS1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int In = GetMean(list, o => o._values[18]);
            // Unlike the other six current getters in the group, the n channel scales by side.Ittx
            // instead of side.Ittl.
            return ValuesConverterCommon.Analog.GetI801(In, side.Ittx * 40);
        }

        public string GetI1S1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I1 = GetMean(list, o => o._values[21]);
            return ValuesConverterCommon.Analog.GetI801(I1, side.Ittl * 40);
        }


        /// <summary>
        /// The S2 group uses the same seven-channel pattern as S1, starting 12 indices later at 27.
        /// </summary>
        public string GetIaS2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ia = GetMean(list, o => o._values[27]);
            return ValuesConverterCommon.Analog.GetI801(Ia, side.Ittl * 40);
        }

        public string GetIbS2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ib = GetMean(list, o => o._values[28]);
            return ValuesConverterCommon.Analog.GetI801(Ib, side.Ittl * 40);
        }

        public string GetIcS2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ic = GetMean(list, o => o._values[29]);
            return ValuesConverterCommon.Analog.GetI801(Ic, side.Ittl * 40);
        }

        public string GetI0S2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I0 = GetMean(list, o => o._values[31]);
            return ValuesConverterCommon.Analog.GetI801(I0, side.Ittl * 40);
        }

        public string GetI2S2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I2 = GetMean(list, o => o._values[32]);
            return ValuesConverterCommon.Analog.GetI801(I2, side.Ittl * 40);
        }

        public string GetInS2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int In = GetMean(list, o => o._values[30]);
            return ValuesConverterCommon.Analog.GetI801(In, side.Ittx * 40);
        }

        public string GetI1S2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I1 = GetMean(list, o => o._values[33]);
            return ValuesConverterCommon.Analog.GetI801(I1, side.Ittl * 40);
        }


        /// <summary>
        /// The S3 group starts at 39, again 12 past the previous group.
        /// </summary>
        public string GetIaS3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ia = GetMean(list, o => o._values[39]);
            return ValuesConverterCommon.Analog.GetI801(Ia, side.Ittl * 40);
        }

        public string GetIbS3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ib = GetMean(list, o => o._values[40]);
            return ValuesConverterCommon.Analog.GetI801(Ib, side.Ittl * 40);
        }

        public string GetIcS3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ic = GetMean(list, o => o._values[41]);
            return ValuesConverterCommon.Analog.GetI801(Ic, side.Ittl * 40);
        }

        public string GetI0S3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I0 = GetMean(list, o => o._values[43]);
            return ValuesConverterCommon.Analog.GetI801(I0, side.Ittl * 40);
        }

        public string GetI2S3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I2 = GetMean(list, o => o._values[44]);
            return ValuesConverterCommon.Analog.GetI801(I2, side.Ittl * 40);
        }

        public string GetInS3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int In = GetMean(list, o => o._values[42]);
            return ValuesConverterCommon.Analog.GetI801(In, side.Ittx * 40);
        }

        public string GetI1S3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I1 = GetMean(list, o => o._values[45]);
            return ValuesConverterCommon.Analog.GetI801(I1, side.Ittl * 40);
        }


        /// <summary>
        /// The S4 group starts at 51. It is the last current group, and the voltage channels follow
        /// at 60.
        /// </summary>
        public string GetIaS4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ia = GetMean(list, o => o._values[51]);
            return ValuesConverterCommon.Analog.GetI801(Ia, side.Ittl * 40);
        }

        public string GetIbS4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ib = GetMean(list, o => o._values[52]);
            return ValuesConverterCommon.Analog.GetI801(Ib, side.Ittl * 40);
        }

        public string GetIcS4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int Ic = GetMean(list, o => o._values[53]);
            return ValuesConverterCommon.Analog.GetI801(Ic, side.Ittl * 40);
        }

        public string GetI0S4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I0 = GetMean(list, o => o._values[55]);
            return ValuesConverterCommon.Analog.GetI801(I0, side.Ittl * 40);
        }

        public string GetI2S4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I2 = GetMean(list, o => o._values[56]);
            return ValuesConverterCommon.Analog.GetI801(I2, side.Ittl * 40);
        }

        public string GetInS4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int In = GetMean(list, o => o._values[54]);
            return ValuesConverterCommon.Analog.GetI801(In, side.Ittx * 40);
        }

        public string GetI1S4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int I1 = GetMean(list, o => o._values[57]);
            return ValuesConverterCommon.Analog.GetI801(I1, side.Ittl * 40);
        }


        /// <summary>
        /// Voltage getters read indices 60 to 79, which do not depend on the device version. Each
        /// one scales through kanal.KthValue only, so the caller picks the KanalTransUStruct that
        /// matches the channel.
        /// </summary>
        public string GetUa(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int Ua = GetMean(list, o => o._values[60]);
            return ValuesConverterCommon.Analog.GetU801(Ua, kanal.KthValue);
        }

        public string GetUb(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int Ub = GetMean(list, o => o._values[61]);
            return ValuesConverterCommon.Analog.GetU801(Ub, kanal.KthValue);
        }

        public string GetUc(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int Uc = GetMean(list, o => o._values[62]);
            return ValuesConverterCommon.Analog.GetU801(Uc, kanal.KthValue);
        }
        public string GetUab(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int Uab = GetMean(list, o => o._values[63]);
            return ValuesConverterCommon.Analog.GetU801(Uab, kanal.KthValue);
        }

        public string GetUbc(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int Ubc = GetMean(list, o => o._values[64]);
            return ValuesConverterCommon.Analog.GetU801(Ubc, kanal.KthValue);
        }

        public string GetUca(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int Uca = GetMean(list, o => o._values[65]);
            return ValuesConverterCommon.Analog.GetU801(Uca, kanal.KthValue);
        }

        public string GetU1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            // The three symmetric-component indices run in reverse order of the names: U0 is at
            // 66, U2 at 67 and U1 at 68.
            int U1 = GetMean(list, o => o._values[68]);
            return ValuesConverterCommon.Analog.GetU801(U1, kanal.KthValue);
        }

        public string GetU2(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U2 = GetMean(list, o => o._values[67]);
            return ValuesConverterCommon.Analog.GetU801(U2, kanal.KthValue);
        }
        public string GetU0(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U0 = GetMean(list, o => o._values[66]);
            return ValuesConverterCommon.Analog.GetU801(U0, kanal.KthValue);
        }

        /// <summary>
        /// The U2-prefixed set repeats the first voltage set 9 indices higher, 69 to 77: a, b and c
        /// at 69–71, line pairs at 72–74.
        /// </summary>
        public string GetU2a(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U2a = GetMean(list, o => o._values[69]);
            return ValuesConverterCommon.Analog.GetU801(U2a, kanal.KthValue);
        }

        public string GetU2b(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U2b = GetMean(list, o => o._values[70]);
            return ValuesConverterCommon.Analog.GetU801(U2b, kanal.KthValue);
        }

        public string GetU2c(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U2c = GetMean(list, o => o._values[71]);
            return ValuesConverterCommon.Analog.GetU801(U2c, kanal.KthValue);
        }

        public string GetU2ab(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U2ab = GetMean(list, o => o._values[72]);
            return ValuesConverterCommon.Analog.GetU801(U2ab, kanal.KthValue);
        }

        public string GetU2bc(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U2bc = GetMean(list, o => o._values[73]);
            return ValuesConverterCommon.Analog.GetU801(U2bc, kanal.KthValue);
        }

        public string GetU2ca(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U2ca = GetMean(list, o => o._values[74]);
            return ValuesConverterCommon.Analog.GetU801(U2ca, kanal.KthValue);
        }
        public string GetU21(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            // As in the first set, the component order is reversed: U20 at 75, U22 at 76 and U21
            // at 77.
            int U21 = GetMean(list, o => o._values[77]);
            return ValuesConverterCommon.Analog.GetU801(U21, kanal.KthValue);
        }

        public string GetU22(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U22 = GetMean(list, o => o._values[76]);
            return ValuesConverterCommon.Analog.GetU801(U22, kanal.KthValue);
        }
        public string GetU20(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int U20 = GetMean(list, o => o._values[75]);
            return ValuesConverterCommon.Analog.GetU801(U20, kanal.KthValue);
        }

        /// <summary>
        /// Frequency is the first of the version-dependent channels, which all lie at index 97 or
        /// higher.
        /// </summary>
        public string GetF(List<AnalogDataBaseStruct> list)
        {
            // DeviceVersion is compared inside the lambda, so it is read once per snapshot. With
            // version 3.04 the getter reads index 127; with 3.05 or any later version it reads
            // 128.
            int f = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[127] : o._values[128]);
            return ValuesConverterCommon.Analog.GetF801(f);
        }
        /// <summary>
        /// Q reads 138 on older devices and 139 on newer ones. Index 138 therefore holds Q before
        /// version 3.05 and P from version 3.05 on.
        /// </summary>
        public string GetQ(List<AnalogDataBaseStruct> list, SideStruct side, KanalTransUStruct kanal)
        {
            // GetMean already returns a truncated int, so storing it in a double and casting it
            // back in the next call leaves the value unchanged.
            double Q = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[138] : o._values[139]);
            // The scale is the product of side.Ittl and kanal.KthValue; for example, Ittl 100 and
            // KthValue 110 give 11000. GetP passes the same product.
            return ValuesConverterCommon.Analog.GetQ((int)Q, side.Ittl * kanal.KthValue);
        }
        public string GetP(List<AnalogDataBaseStruct> list, SideStruct side, KanalTransUStruct kanal)
        {
            // P reads 137 before version 3.05 and 138 from 3.05 on, one index below Q in both
            // layouts.
            double P = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[137] : o._values[138]);
            return ValuesConverterCommon.Analog.GetP((int)P, side.Ittl * kanal.KthValue);
        }

        public string GetCosF(List<AnalogDataBaseStruct> list)
        {
            // The power-factor index shifts with the version like the other power values: 136 on
            // older devices, 137 on newer ones.
            int Cosf = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[136] : o._values[137]);
            return ValuesConverterCommon.Analog.GetCosF801(Cosf);
        }

        /// <summary>
        /// Un and Un1 sit at fixed indices 78 and 79, just after the second voltage set, and are
        /// not affected by the version switch.
        /// </summary>
        public string GetUn(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int Un = GetMean(list, o => o._values[78]);
            return ValuesConverterCommon.Analog.GetU801(Un, kanal.KthValue);
        }

        public string GetUn1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int Un1 = GetMean(list, o => o._values[79]);
            return ValuesConverterCommon.Analog.GetU801(Un1, kanal.KthValue);
        }


        public string GetdU(List<AnalogDataBaseStruct> list)
        {
            // dU, dFi and dF are three consecutive indices: 131–133 before version 3.05 and
            // 132–134 from it on. dU is formatted with GetUdouble and no transformer scaling.
            int dU = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[131] : o._values[132]);
            return ValuesConverterCommon.Analog.GetUdouble(dU);
        }
        public string GetdFi(List<AnalogDataBaseStruct> list)
        {
            int dFi = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[132] : o._values[133]);
            // The raw mean is scaled so that 65535 maps to 360 and then rounded to two decimals.
            // For example, a raw value of 16384 gives 16384 × 360 / 65535 ≈ 90.0014, which
            // displays as "90 град.".
            return $"{Math.Round(dFi * 360.0 / 65535, 2)} град.";
        }
        /// <summary>
        /// The frequency difference reuses the frequency formatter GetF801 and takes no scaling
        /// argument.
        /// </summary>
        public string GetdF(List<AnalogDataBaseStruct> list)
        {
            int dF = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[133] : o._values[134]);
            return ValuesConverterCommon.Analog.GetF801(dF);
        }


        /// <summary>
        /// Differential phase values are at indices 0–2. They are formatted from side.S and side.U
        /// rather than from Ittl.
        /// </summary>
        public string GetIda(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Ida = GetMean(list, o => o._values[0]);
            return ValuesConverterCommon.Analog.GetI801Diff(Ida, side.S, side.U);
        }

        public string GetIdb(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Idb = GetMean(list, o => o._values[1]);
            return ValuesConverterCommon.Analog.GetI801Diff(Idb, side.S, side.U);
        }

        public string GetIdc(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Idc = GetMean(list, o => o._values[2]);
            return ValuesConverterCommon.Analog.GetI801Diff(Idc, side.S, side.U);
        }

        /// <summary>
        /// The percent variants read the same indices 0–2 as the values above and pass only the raw
        /// mean to ShowPercent. The side argument does not affect the result.
        /// </summary>
        public string GetIdaPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Id1 = GetMean(list, o => o._values[0]);
            return ValuesConverterCommon.Analog.ShowPercent(Id1);
        }
        public string GetIdbPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Id1 = GetMean(list, o => o._values[1]);
            return ValuesConverterCommon.Analog.ShowPercent(Id1);
        }
        public string GetIdcPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Id1 = GetMean(list, o => o._values[2]);
            return ValuesConverterCommon.Analog.ShowPercent(Id1);
        }

        /// <summary>
        /// The second differential group, at indices 9–11, uses the same S and U scaling as indices
        /// 0–2.
        /// </summary>
        public string GetIba(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Iba = GetMean(list, o => o._values[9]);
            return ValuesConverterCommon.Analog.GetI801Diff(Iba, side.S, side.U);
        }
        public string GetIbb(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Ibb = GetMean(list, o => o._values[10]);
            return ValuesConverterCommon.Analog.GetI801Diff(Ibb, side.S, side.U);
        }
        public string GetIbc(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Ibc = GetMean(list, o => o._values[11]);
            return ValuesConverterCommon.Analog.GetI801Diff(Ibc, side.S, side.U);

        }

        /// <summary>
        /// Like the other percent getters, these show the raw means of 9–11 through ShowPercent
        /// with no side scaling.
        /// </summary>
        public string GetIbaPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Ib1 = GetMean(list, o => o._values[9]);
            return ValuesConverterCommon.Analog.ShowPercent(Ib1);
        }
        public string GetIbbPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Ib1 = GetMean(list, o => o._values[10]);
            return ValuesConverterCommon.Analog.ShowPercent(Ib1);
        }
        public string GetIbcPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int Ib1 = GetMean(list, o => o._values[11]);
            return ValuesConverterCommon.Analog.ShowPercent(Ib1);
        }


        /// <summary>
        /// These impedance getters pass 1 and the caller's iInp to GetZ801 in place of
        /// kanal.KthValue and side.Ittl, so the result uses the supplied iInp instead of the
        /// transformer settings.
        /// </summary>
        public string GetVtorZab(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            // Each impedance reads a voltage index and the index right after it as a pair: 109/110
            // here before version 3.05, 110/111 from it on. All four means are computed before the
            // threshold test.
            int Uab = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[109] : o._values[110]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[110] : o._values[111]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[97] : o._values[98]);
            int In = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[98] : o._values[99]);
            // The test is inclusive, so a mean equal to iMin also shows dashes. For example, with
            // iMin 10, an I0 mean of 10 gives "---------" and 11 lets GetZ801 run.
            if (I0 <= iMin || In <= iMin)
            {
                return "---------";
            }
            // GetZ801 receives the two raw voltage-side means, the unit factor and iInp. The
            // current means serve only for the threshold check above.
            return ValuesConverterCommon.Analog.GetZ801(Uab, U0, 1, iInp);
        }
        /// <summary>
        /// Ubc and its pair are read from 111/112, or 112/113 from version 3.05. The current
        /// thresholds read 99 and 98, or 100 and 99 on newer devices.
        /// </summary>
        public string GetVtorZbc(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int Ubc = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[111] : o._values[112]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[112] : o._values[113]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[99] : o._values[100]);
            int In = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[98] : o._values[99]);
            if (I0 <= iMin || In <= iMin)
            {
                return "---------";
            }
            return ValuesConverterCommon.Analog.GetZ801(Ubc, U0, 1, iInp);
        }
        /// <summary>
        /// Uca and its pair are read from 113/114, or 114/115 from version 3.05. Its currents are
        /// read at 97 and 99, or 98 and 100.
        /// </summary>
        public string GetVtorZca(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int Uca = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[113] : o._values[114]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[114] : o._values[115]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[97] : o._values[98]);
            int In = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[99] : o._values[100]);
            if (I0 <= iMin || In <= iMin)
            {
                return "---------";
            }
            return ValuesConverterCommon.Analog.GetZ801(Uca, U0, 1, iInp);
        }

        /// <summary>
        /// The single-phase variants read only one current mean and return dashes only when that
        /// mean is at or below iMin.
        /// </summary>
        public string GetVtorZa1(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int Ua = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[115] : o._values[116]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[116] : o._values[117]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[97] : o._values[98]);
            // For phase a the checked current is at 97, or 98 from version 3.05. Phase b uses
            // 98/99 and phase c uses 99/100.
            if (I0 <= iMin)
            {
                return "---------";
            }
            return ValuesConverterCommon.Analog.GetZ801(Ua, U0, 1, iInp);
        }

        public string GetVtorZb1(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int Ub = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[117] : o._values[118]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[118] : o._values[119]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[98] : o._values[99]);
            if (I0 <= iMin)
            {
                return "---------";
            }
            return ValuesConverterCommon.Analog.GetZ801(Ub, U0, 1, iInp);
        }

        public string GetVtorZc1(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int Uc = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[119] : o._values[120]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[120] : o._values[121]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[99] : o._values[100]);
            if (I0 <= iMin)
            {
                return "---------";
            }
            return ValuesConverterCommon.Analog.GetZ801(Uc, U0, 1, iInp);
        }

        /// <summary>
        /// This group uses the same index pairs and thresholds as the iInp variants. It scales the
        /// result by kanal.KthValue and side.Ittl instead of 1 and iInp.
        /// </summary>
        public string GetZab(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int Uab = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[109] : o._values[110]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[110] : o._values[111]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[97] : o._values[98]);
            int In = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[98] : o._values[99]);
            if (I0 <= iMin || In <= iMin)
            {
                return "---------";
            }
            // Only Uab, U0 and the two scale factors reach GetZ801. I0 and In only decide whether
            // a number or the dash string is shown.
            return ValuesConverterCommon.Analog.GetZ801(Uab, U0, kanal.KthValue, side.Ittl);
        }
        /// <summary>
        /// This getter reads I0 at 98 and In at 99, or 99 and 100 from version 3.05. The two
        /// comparisons have no side effects, so their order does not change the result.
        /// </summary>
        public string GetZbc(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int Ubc = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[111] : o._values[112]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[112] : o._values[113]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[98] : o._values[99]);
            int In = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[99] : o._values[100]);
            if (In <= iMin || I0 <= iMin)
            {
                return "---------";
            }
            return ValuesConverterCommon.Analog.GetZ801(Ubc, U0, kanal.KthValue, side.Ittl);
        }
        /// <summary>
        /// Uca uses the same voltage pair as GetVtorZca, 113/114 or 114/115, with currents at 97
        /// and 99, or 98 and 100.
        /// </summary>
        public string GetZca(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int Uca = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[113] : o._values[114]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[114] : o._values[115]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[97] : o._values[98]);
            int In = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[99] : o._values[100]);
            if (I0 <= iMin || In <= iMin)
            {
                return "---------";
            }
            return ValuesConverterCommon.Analog.GetZ801(Uca, U0, kanal.KthValue, side.Ittl);
        }
        /// <summary>
        /// Like GetVtorZa1, this checks only the current at 97, or 98 from version 3.05, before
        /// formatting with the transformer factors.
        /// </summary>
        public string GetZa1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int Ua = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[115] : o._values[116]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[116] : o._values[117]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[97] : o._values[98]);
            if (I0 <= iMin)
            {
                return "---------";
            }
            return ValuesConverterCommon.Analog.GetZ801(Ua, U0, kanal.KthValue, side.Ittl);
        }
        /// <summary>
        /// Phase b reads its voltage pair at 117/118, or 118/119, and its current at 98, or 99.
        /// </summary>
        public string GetZb1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int Ub = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[117] : o._values[118]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[118] : o._values[119]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[98] : o._values[99]);
            if (I0 <= iMin)
            {
                return "---------";
            }
            return ValuesConverterCommon.Analog.GetZ801(Ub, U0, kanal.KthValue, side.Ittl);
        }
        /// <summary>
        /// Phase c reads its voltage pair at 119/120, or 120/121, and its current at 99, or 100.
        /// </summary>
        public string GetZc1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int Uc = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[119] : o._values[120]);
            int U0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[120] : o._values[121]);
            int I0 = GetMean(list, o => StringsConfig.DeviceVersion < 3.05 ? o._values[99] : o._values[100]);
            if (I0 <= iMin)
            {
                return "---------";
            }
            // Index 121 is the highest impedance-related index read on devices from version 3.05.
            return ValuesConverterCommon.Analog.GetZ801(Uc, U0, kanal.KthValue, side.Ittl);
        }
    }
}
