/*
 * Turns a block of 160 integer measurement words into display strings for currents, voltages,
 * frequency, power, angle, differential currents and impedances. Each public getter averages one
 * fixed index of _values across the records in the list it is given; it never reads the instance
 * it is called on unless that instance is in the list. The integer mean then goes to
 * ValuesConverterCommon.Analog, together with scale factors taken from SideStruct,
 * KanalTransUStruct or plain arguments. Impedance getters also average phase-current words and
 * return a dash string instead of a value when any of those currents is at or below iMin. The only
 * state is _values, and no call order is required.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms;
using SYREDOR.Framework.Enums;
using SYREDOR.MR7LDP.Configuration.Structures.MeasuringTransformer;
using SYREDOR.MR7LDP.Properties;
using SYREDOR.Devices.Structures;
using SYREDOR.Forms.MeasuringClasses;

namespace SYREDOR.MR7LDP.Measuring.Structures
{
    /// <summary>
    /// A record deriving from StructBase whose one field is laid out by the Layout attribute. Every
    /// getter is an instance method so that it can reach the private _values of the other records
    /// in list.
    /// </summary>
    public class AnalogDataBaseStruct : StructBase
    {
        /// <summary>
        /// 160 words starting at position 0. Indices read below: 0-2 and 9-11 for differential and
        /// bias currents; 15-21, 27-33, 39-45 and 51-57 for the four sides' currents; 60-79 for
        /// voltages; 102-104 and 114-125 for impedance; 132-143 for frequency, angle, cos and
        /// power. Reading an index past 159 would throw.
        /// </summary>
        [Layout(0, Count = 160)] private int[] _values;

        /// <summary>
        /// Averages one selected word over all records. Every getter below relies on it, so a
        /// change here alters every displayed value.
        /// </summary>
        private int GetMean(List<AnalogDataBaseStruct> list, Func<AnalogDataBaseStruct, int> func)
        {
            var count = list.Count;
            // An empty list yields 0 instead of a division by zero, so the getters format a zero
            // reading. A null list throws at list.Count before this check is reached.
            if (count == 0)
            {
                return 0;
            }
            // Enumerable.Sum over int is checked, so a total beyond int range throws
            // OverflowException rather than wrapping. With very long lists of large words this can
            // fire even though the mean itself would fit.
            int sum = list.Sum(func);
            // Dividing in double and casting back truncates toward zero. For example, 3 and 4 give
            // 7 / 2.0 = 3.5, which becomes 3; -3 and -4 give -3.5, which becomes -3.
            return (int) (sum / (double)count);
        }

        /// <summary>
        /// Side 1 phase-A current: the mean of word 15 is scaled by the side's Ittl multiplied by
        /// 40. For example, Ittl 600 passes 24000 to GetI801.
        /// </summary>
        public string GetIaS1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[15]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl*40);
        }

        /// <summary>
        /// Side 1 phase-B current from word 16, with the same Ittl × 40 scale as phase A.
        /// </summary>
        public string GetIbS1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[16]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Side 1 phase-C current from word 17, with the same scale.
        /// </summary>
        public string GetIcS1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[17]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        
        /// <summary>
        /// The side 1 words are not in name order. Word 18 feeds In, 19 feeds I0, 20 feeds I2 and
        /// 21 feeds I1, so check the index, not the method's position, when editing.
        /// </summary>
        public string GetI0S1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[19]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Word 20, scaled like the phase currents by Ittl × 40.
        /// </summary>
        public string GetI2S1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[20]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Unlike every other side current, In is scaled by Ittx × 40 rather than Ittl × 40.
        /// Changing one of the two properties affects only its own group of readings.
        /// </summary>
        public string GetInS1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[18]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittx * 40);
        }
        /// <summary>
        /// Word 21, the last of side 1's block of seven (15-21).
        /// </summary>
        public string GetI1S1(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[21]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }

        /// <summary>
        /// Side 2 uses the same seven-word layout as side 1, shifted by 12 words: a, b, c at 27-29,
        /// then In 30, I0 31, I2 32 and I1 33.
        /// </summary>
        public string GetIaS2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[27]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }

        /// <summary>
        /// Word 28, the side 2 counterpart of word 16.
        /// </summary>
        public string GetIbS2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[28]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Word 29, the side 2 counterpart of word 17.
        /// </summary>
        public string GetIcS2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[29]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Word 31; the side 2 I0 still uses Ittl × 40.
        /// </summary>
        public string GetI0S2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[31]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        public string GetI2S2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[32]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Word 30, scaled by Ittx × 40 like the side 1 In reading.
        /// </summary>
        public string GetInS2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[30]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittx * 40);
        }
        /// <summary>
        /// Word 33, the side 2 counterpart of word 21.
        /// </summary>
        public string GetI1S2(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[33]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }


        /// <summary>
        /// Side 3 repeats the layout 12 words further on, at 39-45, with In at 42 on Ittx and the
        /// rest on Ittl.
        /// </summary>
        public string GetIaS3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[39]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }

        public string GetIbS3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[40]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Word 41, the side 3 counterpart of word 17.
        /// </summary>
        public string GetIcS3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[41]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        public string GetI0S3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[43]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        public string GetI2S3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[44]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Word 42, the side 3 In, scaled by Ittx × 40.
        /// </summary>
        public string GetInS3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[42]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittx * 40);
        }
        public string GetI1S3(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[45]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }


        /// <summary>
        /// Side 4 sits at 51-57, again 12 words after the previous side, with In at 54 on Ittx and
        /// the rest on Ittl.
        /// </summary>
        public string GetIaS4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[51]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }

        public string GetIbS4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[52]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        public string GetIcS4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[53]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Word 55, the side 4 I0 on Ittl × 40.
        /// </summary>
        public string GetI0S4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[55]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        public string GetI2S4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[56]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }
        /// <summary>
        /// Word 54, the side 4 In and the last Ittx-scaled current.
        /// </summary>
        public string GetInS4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[54]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittx * 40);
        }
        /// <summary>
        /// Word 57, the final current word before the voltage block at 60.
        /// </summary>
        public string GetI1S4(List<AnalogDataBaseStruct> list, SideStruct side, int iMin)
        {
            int val = this.GetMean(list, o => o._values[57]);
            return ValuesConverterCommon.Analog.GetI801(val, side.Ittl * 40);
        }

        #region Напряжения
        /// <summary>
        /// Voltages take their only scale from the channel's KthValue, without the factor of 40 the
        /// currents use. The first phase voltage is at word 60.
        /// </summary>
        public string GetUa(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[60]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }

        public string GetUb(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[61]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }
        public string GetUc(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[62]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }

        /// <summary>
        /// Line voltages ab, bc and ca follow the phase voltages at words 63-65.
        /// </summary>
        public string GetUab(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[63]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }

        public string GetUbc(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[64]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }
        public string GetUca(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[65]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }


        /// <summary>
        /// The sequence voltages run in reverse of their names: U1 reads 68, U2 reads 67 and U0
        /// reads 66. Swapping indices here would silently swap the displayed components.
        /// </summary>
        public string GetU1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[68]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }

        public string GetU2(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[67]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }
        public string GetU0(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[66]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }


        /// <summary>
        /// A second voltage group at 69-74 mirrors the layout of 60-65, with phases first and then
        /// the ab, bc and ca values. It uses the same KthValue scale from the channel passed in.
        /// </summary>
        public string GetU2a(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[69]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }

        public string GetU2b(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[70]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }
        public string GetU2c(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[71]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }

        /// <summary>
        /// Word 72, the second group's counterpart of word 63.
        /// </summary>
        public string GetU2ab(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[72]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }

        public string GetU2bc(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[73]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }
        public string GetU2ca(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[74]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }


        /// <summary>
        /// Like U1/U2/U0, the second group's sequence words are reversed: U21 reads 77, U22 reads
        /// 76 and U20 reads 75.
        /// </summary>
        public string GetU21(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[77]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }

        public string GetU22(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[76]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }
        public string GetU20(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[75]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }
        #endregion

        #region Un
        /// <summary>
        /// Un at word 78 and Un1 at word 79 close the voltage block. Both are scaled by KthValue of
        /// the channel passed in.
        /// </summary>
        public string GetUn(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[78]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }

        public string GetUn1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal)
        {
            int val = this.GetMean(list, o => o._values[79]);
            return ValuesConverterCommon.Analog.GetU801(val, kanal.KthValue);
        }
        #endregion

        /// <summary>
        /// Frequency at word 132 needs no transformer factor, so only the mean is passed to
        /// GetF801.
        /// </summary>
        public string GetF(List<AnalogDataBaseStruct> list)
        {
            int val = this.GetMean(list, o => o._values[132]);
            return ValuesConverterCommon.Analog.GetF801(val);
        }

        /// <summary>
        /// Reactive power at word 143, scaled by the product Ittl × KthValue. For example, Ittl 600
        /// and KthValue 100 pass 60000.
        /// </summary>
        public string GetQ(List<AnalogDataBaseStruct> list, SideStruct side, KanalTransUStruct kanal)
        {
            // Storing the int mean in a double and casting it back to int gives the same integer,
            // so the conversion changes nothing.
            double q = this.GetMean(list, o => o._values[143]);
            return ValuesConverterCommon.Analog.GetQ((int)q, side.Ittl * kanal.KthValue);
        }

        /// <summary>
        /// Active power at word 142, one word before reactive power, with the same Ittl × KthValue
        /// scale.
        /// </summary>
        public string GetP(List<AnalogDataBaseStruct> list, SideStruct side, KanalTransUStruct kanal)
        {
            double p = this.GetMean(list, o => o._values[142]);
            return ValuesConverterCommon.Analog.GetP((int)p, side.Ittl * kanal.KthValue);
        }

        /// <summary>
        /// Word 141 is formatted by GetCosF801 with no scaling argument.
        /// </summary>
        public string GetCosF(List<AnalogDataBaseStruct> list)
        {
            int val = this.GetMean(list, o => o._values[141]);
            return ValuesConverterCommon.Analog.GetCosF801(val);
        }

        /// <summary>
        /// Word 136 is widened to double for GetUdouble, with no transformer factor applied.
        /// </summary>
        public string GetdU(List<AnalogDataBaseStruct> list)
        {
            int val = this.GetMean(list, o => o._values[136]);
            return ValuesConverterCommon.Analog.GetUdouble((double)val);
        }
        /// <summary>
        /// Maps the word onto degrees with a full scale of 65535 = 360. For example, 16384 × 360 /
        /// 65535 ≈ 90.0014, rounded to 2 decimals gives 90. Negative words give negative angles.
        /// </summary>
        public string GetdFi(List<AnalogDataBaseStruct> list)
        {
            int val = this.GetMean(list, o => o._values[137]);
            // The unit text is appended directly after the rounded number.
            return $"{Math.Round(val* 360.0 / 65535, 2)} град.";
        }
        /// <summary>
        /// Word 138 goes through the same GetF801 formatter as the frequency at 132.
        /// </summary>
        public string GetdF(List<AnalogDataBaseStruct> list)
        {
            int val = this.GetMean(list, o => o._values[138]);
            return ValuesConverterCommon.Analog.GetF801(val);
        }

        #region Id,Iб
        /// <summary>
        /// Differential currents for phases a, b and c are words 0, 1 and 2. They are converted
        /// with the side's S and U values, not with a transformer ratio.
        /// </summary>
        public string GetIda(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[0]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, side.S, side.U);
        }

        public string GetIdb(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[1]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, side.S, side.U);
        }

        public string GetIdc(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[2]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, side.S, side.U);
        }

        /// <summary>
        /// Overload of the SideStruct version that reads the same word but takes s and u directly,
        /// so callers without a SideStruct get the same conversion.
        /// </summary>
        public string GetIda(List<AnalogDataBaseStruct> list, double s, double u)
        {
            int val = this.GetMean(list, o => o._values[0]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, s, u);
        }

        public string GetIdb(List<AnalogDataBaseStruct> list, double s, double u)
        {
            int val = this.GetMean(list, o => o._values[1]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, s, u);
        }

        public string GetIdc(List<AnalogDataBaseStruct> list, double s, double u)
        {
            int val = this.GetMean(list, o => o._values[2]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, s, u);
        }

        /// <summary>
        /// The percent variants hand the raw mean to ShowPercent without any S or U scaling. The
        /// same word can therefore appear both in amperes and in percent.
        /// </summary>
        public string GetIdaPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[0]);
            return ValuesConverterCommon.Analog.ShowPercent(val);
        }

        public string GetIdbPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[1]);
            return ValuesConverterCommon.Analog.ShowPercent(val);
        }

        public string GetIdcPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[2]);
            return ValuesConverterCommon.Analog.ShowPercent(val);
        }

        /// <summary>
        /// Bias currents sit at words 9-11 and are converted exactly like the differential currents
        /// at 0-2.
        /// </summary>
        public string GetIba(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[9]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, side.S, side.U);
        }

        public string GetIbb(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[10]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, side.S, side.U);
        }

        public string GetIbc(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[11]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, side.S, side.U);
        }

        /// <summary>
        /// Explicit s and u overloads for the bias words, mirroring the differential overloads
        /// above.
        /// </summary>
        public string GetIba(List<AnalogDataBaseStruct> list, double s, double u)
        {
            int val = this.GetMean(list, o => o._values[9]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, s, u);
        }

        public string GetIbb(List<AnalogDataBaseStruct> list, double s, double u)
        {
            int val = this.GetMean(list, o => o._values[10]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, s, u);
        }

        public string GetIbc(List<AnalogDataBaseStruct> list, double s, double u)
        {
            int val = this.GetMean(list, o => o._values[11]);
            return ValuesConverterCommon.Analog.GetI801Diff(val, s, u);
        }

        /// <summary>
        /// Percent forms of the bias words, passed unscaled to ShowPercent like the differential
        /// percent forms.
        /// </summary>
        public string GetIbaPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[9]);
            return ValuesConverterCommon.Analog.ShowPercent(val);
        }

        public string GetIbbPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[10]);
            return ValuesConverterCommon.Analog.ShowPercent(val);
        }

        public string GetIbcPercent(List<AnalogDataBaseStruct> list, SideStruct side)
        {
            int val = this.GetMean(list, o => o._values[11]);
            return ValuesConverterCommon.Analog.ShowPercent(val);
        }
        #endregion

        #region ДЗЛ
        /// <summary>
        /// The differential-line variants reuse words 0-2 and 9-11 but scale them by ittMax through
        /// GetI801diffDzl instead of by S and U.
        /// </summary>
        public string GetIdaDzl(List<AnalogDataBaseStruct> list, ushort ittMax)
        {
            int val = this.GetMean(list, o => o._values[0]);
            return ValuesConverterCommon.Analog.GetI801diffDzl(val, ittMax);
        }

        public string GetIdbDzl(List<AnalogDataBaseStruct> list, ushort ittMax)
        {
            int val = this.GetMean(list, o => o._values[1]);
            return ValuesConverterCommon.Analog.GetI801diffDzl(val, ittMax);
        }

        public string GetIdcDzl(List<AnalogDataBaseStruct> list, ushort ittMax)
        {
            int val = this.GetMean(list, o => o._values[2]);
            return ValuesConverterCommon.Analog.GetI801diffDzl(val, ittMax);
        }

        /// <summary>
        /// Word 9 again, here on the ittMax scale.
        /// </summary>
        public string GetIbaDzl(List<AnalogDataBaseStruct> list, ushort ittMax)
        {
            int val = this.GetMean(list, o => o._values[9]);
            return ValuesConverterCommon.Analog.GetI801diffDzl(val, ittMax);
        }

        public string GetIbbDzl(List<AnalogDataBaseStruct> list, ushort ittMax)
        {
            int val = this.GetMean(list, o => o._values[10]);
            return ValuesConverterCommon.Analog.GetI801diffDzl(val, ittMax);
        }

        public string GetIbcDzl(List<AnalogDataBaseStruct> list, ushort ittMax)
        {
            int val = this.GetMean(list, o => o._values[11]);
            return ValuesConverterCommon.Analog.GetI801diffDzl(val, ittMax);
        }



        #endregion
     
        /// <summary>
        /// Secondary impedance for the ab loop. It averages the value pair at 114/115 and also
        /// phase currents A (102) and B (103), which gate the result.
        /// </summary>
        public string GetVtorZab(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[114]);
            int val2 = this.GetMean(list, o => o._values[115]);
            int iA = this.GetMean(list, o => o._values[102]);
            int iB = this.GetMean(list, o => o._values[103]);

            // Both currents must strictly exceed iMin, otherwise the dash string is shown. With
            // iMin 5, a current mean of exactly 5 already blocks the value. An empty list makes
            // every mean 0, so every impedance getter then returns the dashes.
            if (iA <= iMin || iB <= iMin)
                return "---------";
            // The voltage factor 1 and the current factor iInp keep the result in secondary units,
            // unlike GetZab which uses KthValue and Ittl.
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, 1, iInp);
        }

        /// <summary>
        /// The bc loop pairs 116/117 and is gated by currents B (103) and C (104).
        /// </summary>
        public string GetVtorZbc(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[116]);
            int val2 = this.GetMean(list, o => o._values[117]);
            int iB = this.GetMean(list, o => o._values[103]);
            int iC = this.GetMean(list, o => o._values[104]);
            if (iB <= iMin || iC <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, 1, iInp);
        }

        /// <summary>
        /// The ca loop pairs 118/119 and is gated by currents A (102) and C (104).
        /// </summary>
        public string GetVtorZca(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[118]);
            int val2 = this.GetMean(list, o => o._values[119]);
            int iA = this.GetMean(list, o => o._values[102]);
            int iC = this.GetMean(list, o => o._values[104]);
            if (iA <= iMin || iC <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, 1, iInp);
        }


        /// <summary>
        /// The phase loops use one pair each (a at 120/121, b at 122/123, c at 124/125) and are
        /// gated only by their own phase current.
        /// </summary>
        public string GetVtorZa1(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[120]);
            int val2 = this.GetMean(list, o => o._values[121]);
            int iA = this.GetMean(list, o => o._values[102]);

            if (iA <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, 1, iInp);
        }

        public string GetVtorZb1(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[122]);
            int val2 = this.GetMean(list, o => o._values[123]);
            int ib = this.GetMean(list, o => o._values[103]);

            // The single-current gate uses the same "at or below iMin" rule as the two-current
            // loops.
            if (ib <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, 1, iInp);
        }

        public string GetVtorZc1(List<AnalogDataBaseStruct> list, double iInp, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[124]);
            int val2 = this.GetMean(list, o => o._values[125]);
            int ic = this.GetMean(list, o => o._values[104]);

            if (ic <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, 1, iInp);
        }


        /// <summary>
        /// Primary counterpart of GetVtorZab: the same words and the same current gate, but scaled
        /// by the channel's KthValue and the side's Ittl.
        /// </summary>
        public string GetZab(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[114]);
            int val2 = this.GetMean(list, o => o._values[115]);
            int iA = this.GetMean(list, o => o._values[102]);
            int iB = this.GetMean(list, o => o._values[103]);

            // All four means are computed before this test, so the gate adds no saving on the
            // averaging work.
            if (iA <= iMin || iB <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, kanal.KthValue, side.Ittl);
        }

        /// <summary>
        /// Same words as GetVtorZbc, on the KthValue and Ittl primary scale.
        /// </summary>
        public string GetZbc(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[116]);
            int val2 = this.GetMean(list, o => o._values[117]);
            int iB = this.GetMean(list, o => o._values[103]);
            int iC = this.GetMean(list, o => o._values[104]);
            if (iB <= iMin || iC <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, kanal.KthValue, side.Ittl);
        }

        /// <summary>
        /// Same words as GetVtorZca, on the primary scale.
        /// </summary>
        public string GetZca(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[118]);
            int val2 = this.GetMean(list, o => o._values[119]);
            int iA = this.GetMean(list, o => o._values[102]);
            int iC = this.GetMean(list, o => o._values[104]);
            if (iA <= iMin || iC <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, kanal.KthValue, side.Ittl);
        }


        /// <summary>
        /// Phase-a loop on the primary scale, gated only by the phase-A current at 102.
        /// </summary>
        public string GetZa1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[120]);
            int val2 = this.GetMean(list, o => o._values[121]);
            int iA = this.GetMean(list, o => o._values[102]);
            if (iA <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, kanal.KthValue, side.Ittl);
        }

        /// <summary>
        /// Phase-b loop on the primary scale, gated only by the phase-B current at 103.
        /// </summary>
        public string GetZb1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[122]);
            int val2 = this.GetMean(list, o => o._values[123]);
            int ib = this.GetMean(list, o => o._values[103]);
            if (ib <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, kanal.KthValue, side.Ittl);
        }

        /// <summary>
        /// Phase-c loop on the primary scale, gated only by the phase-C current at 104.
        /// </summary>
        public string GetZc1(List<AnalogDataBaseStruct> list, KanalTransUStruct kanal, SideStruct side, ushort iMin)
        {
            int val1 = this.GetMean(list, o => o._values[124]);
            int val2 = this.GetMean(list, o => o._values[125]);
            int ic = this.GetMean(list, o => o._values[104]);

            if (ic <= iMin)
                return "---------";
            return ValuesConverterCommon.Analog.GetZ801(val1, val2, kanal.KthValue, side.Ittl);
        }
    }
}
