/*
 * Packs nine signed calibration coefficients, each into one 16-bit word, and exposes each one as a
 * double. Every word uses the same layout: bit 15 is the sign, bits 12-14 hold the integer part (0
 * to 7), and bits 0-11 hold the fraction in steps of 1/4096. A getter rebuilds the number from
 * those bit groups and rounds it to three decimals. A setter rebuilds the whole word from a
 * double, splitting its magnitude into integer and fraction and then setting or clearing the sign
 * bit.
 */
using System;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using Unicon.Common.Connection;

namespace SYREDOR.ITKZ_V6.Structures
{
    /// <summary>
    /// Layout order and binding order are both 0 to 8 and match one-to-one, from _ka1 through _kc3.
    /// </summary>
    public class CalibrateCoefficients : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// Each field holds the raw device word in sign-magnitude form, not two's complement. Only
        /// the sign bit changes between a value and its negation.
        /// </summary>
        [Layout(0)] private ushort _ka1;
        [Layout(1)] private ushort _ka2;
        [Layout(2)] private ushort _ka3;
        [Layout(3)] private ushort _kb1;
        [Layout(4)] private ushort _kb2;
        [Layout(5)] private ushort _kb3;
        [Layout(6)] private ushort _kc1;
        [Layout(7)] private ushort _kc2;
        [Layout(8)] private ushort _kc3;    

        #endregion [Private fields]
        #region [Public properties]

        /// <summary>
        /// Example: -1.5 is stored as integer 1 shifted to 0x1000, plus fraction 0.5 * 4096 = 2048
        /// (0x0800), giving 0x1800, and then the sign bit makes it 0x9800. The getter reverses this
        /// back to -1.5.
        /// </summary>
        [BindingProperty(0)]
        public double Ka1
        {
            get
            {
                // The integer part sits in bits 12-14, and the shift on the next line moves it
                // down to a value from 0 to 7.
                ushort a = (ushort)Common.GetBits(_ka1, 12, 13, 14);
                int polozh1 = a >> 12;
                // Bits 0-11 hold the fraction in 1/4096 steps. A raw 2048 becomes 0.5, and the
                // largest raw value, 4095, becomes about 0.99976.
                double zn1 = Common.GetBits(_ka1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11)/(double)(Math.Pow(2, 12));
                // A set bit 15 negates the whole magnitude. A raw value of 0x8000 therefore reads
                // back as negative zero.
                double result = Common.GetBit(_ka1, 15) ? (-1) * (polozh1 + zn1) : polozh1 + zn1;
                // One raw step is about 0.000244, so rounding to three decimals hides small raw
                // differences. For example, a raw fraction of 1 reads as 0, and writing that 0
                // back stores a fraction of 0.
                result = Math.Round(result, 3);
                    return result;
            }
            set
            {

                // The cast truncates toward zero, so 2.75 gives an integer part of 2.
                ushort polozh1 = (ushort)Math.Abs(value);
                // Assigning to the field rebuilds it from scratch. The old fraction and sign bits
                // are dropped here and set again below.
                _ka1 = (ushort)(polozh1 << 12);
                double sub1 = (Math.Abs(value) - polozh1);
                // The remainder is scaled to 1/4096 steps with Math.Round, which rounds half to
                // even by default. For example, 0.75 becomes 3072.
                ushort znachenie1 = (ushort)Math.Round(sub1 * (Math.Pow(2, 12)));
                // The low 12 bits are zero after the shift, so adding the fraction fills them. A
                // fraction that rounds up to 4096 carries into the integer bits: 2.99995 is stored
                // as 3.0.
                _ka1  += znachenie1;
                // The sign depends on the original value, not on the stored magnitude. So -0.0001,
                // whose magnitude rounds to zero, is stored as 0x8000.
                if (value < 0)
                {
                    _ka1 = Common.SetBit(_ka1, 15, true);
                }
                else
                {
                    _ka1 = Common.SetBit(_ka1, 15, false);
                }             
            }
        }

        /// <summary>
        /// Ka2 uses the same word layout and conversion as Ka1, applied to _ka2.
        /// </summary>
        [BindingProperty(1)]
        public double Ka2
        {
            get
            {
                ushort a = (ushort)Common.GetBits(_ka2, 12, 13, 14);
                int polozh1 = a >> 12;
                double zn1 = Common.GetBits(_ka2, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11) / (double)(Math.Pow(2, 12));
                double result = Common.GetBit(_ka2, 15) ? (-1) * (polozh1 + zn1) : polozh1 + zn1;
                    result = Math.Round(result, 3);
                
                    return result;
            }
            set
            {
                ushort polozh2 = (ushort)Math.Abs(value);
                _ka2 = (ushort)(polozh2 << 12);
                double sub2 = (Math.Abs(value) - polozh2);
                ushort znachenie2 = (ushort)Math.Round(sub2 * (Math.Pow(2, 12)));
                _ka2 += znachenie2;
                if (value < 0)
                {
                    _ka2 = Common.SetBit(_ka2, 15, true);
                }
                else
                {
                    _ka2 = Common.SetBit(_ka2, 15, false);
                }
            }
        }

        /// <summary>
        /// Ka3 uses the same sign, integer and fraction layout, applied to _ka3.
        /// </summary>
        [BindingProperty(2)]
        public double Ka3
        {
            get
            {
                ushort a = (ushort)Common.GetBits(_ka3, 12, 13, 14);
                int polozh1 = a >> 12;
                double zn1 = Common.GetBits(_ka3, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11) / (double)(Math.Pow(2, 12));
                double result = Common.GetBit(_ka3, 15) ? (-1) * (polozh1 + zn1) : polozh1 + zn1;
                result = Math.Round(result, 3);
                return result;
            }
            set
            {
                ushort polozh3 = (ushort)Math.Abs(value);
                _ka3 = (ushort)(polozh3 << 12);
                double sub3 = (Math.Abs(value) - polozh3);
                ushort znachenie3 = (ushort)Math.Round(sub3 * (Math.Pow(2, 12)));
                _ka3 += znachenie3;
                if (value < 0)
                {
                    _ka3 = Common.SetBit(_ka3, 15, true);
                }
                else
                {
                    _ka3 = Common.SetBit(_ka3, 15, false);
                }
            }
        }

        /// <summary>
        /// Kb1 decodes and encodes _kb1 exactly as Ka1 does _ka1.
        /// </summary>
        [BindingProperty(3)]
        public double Kb1
        {
            get
            {
                ushort a = (ushort)Common.GetBits(_kb1, 12, 13, 14);
                int polozh1 = a >> 12;
                double zn1 = Common.GetBits(_kb1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11) / (double)(Math.Pow(2, 12));
                double result = Common.GetBit(_kb1, 15) ? (-1) * (polozh1 + zn1) : polozh1 + zn1;
                result = Math.Round(result, 3);
                return result;
            }
            set
            {
                ushort polozh1 = (ushort)Math.Abs(value);
                _kb1 = (ushort)(polozh1 << 12);
                double sub1 = (Math.Abs(value) - polozh1);
                ushort znachenie1 = (ushort)Math.Round(sub1 * (Math.Pow(2, 12)));
                _kb1 += znachenie1;
                if (value < 0)
                {
                    _kb1 = Common.SetBit(_kb1, 15, true);
                }
                else
                {
                    _kb1 = Common.SetBit(_kb1, 15, false);
                }
            }
        }

        /// <summary>
        /// Kb2 uses the same layout, applied to _kb2.
        /// </summary>
        [BindingProperty(4)]
        public double Kb2
        {
            get
            {
                ushort a = (ushort)Common.GetBits(_kb2, 12, 13, 14);
                int polozh1 = a >> 12;
                double zn1 = Common.GetBits(_kb2, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11) / (double)(Math.Pow(2, 12));
                double result = Common.GetBit(_kb2, 15) ? (-1) * (polozh1 + zn1) : polozh1 + zn1;
                result = Math.Round(result, 3);
                return result;
            }
            set
            {
                ushort polozh2 = (ushort)Math.Abs(value);
                _kb2 = (ushort)(polozh2 << 12);
                double sub2 = (Math.Abs(value) - polozh2);
                ushort znachenie2 = (ushort)Math.Round(sub2 * (Math.Pow(2, 12)));
                _kb2 += znachenie2;
                if (value < 0)
                {
                    _kb2 = Common.SetBit(_kb2, 15, true);
                }
                else
                {
                    _kb2 = Common.SetBit(_kb2, 15, false);
                }
            }
        }

        /// <summary>
        /// Kb3 uses the same layout, applied to _kb3.
        /// </summary>
        [BindingProperty(5)]
        public double Kb3
        {
            get
            {
                ushort a = (ushort)Common.GetBits(_kb3, 12, 13, 14);
                int polozh1 = a >> 12;
                double zn1 = Common.GetBits(_kb3, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11) / (double)(Math.Pow(2, 12));
                double result = Common.GetBit(_kb3, 15) ? (-1) * (polozh1 + zn1) : polozh1 + zn1;
                result = Math.Round(result, 3);
                return result;
            }
            set
            {
                ushort polozh3 = (ushort)Math.Abs(value);
                _kb3 = (ushort)(polozh3 << 12);
                double sub3 = (Math.Abs(value) - polozh3);
                ushort znachenie3 = (ushort)Math.Round(sub3 * (Math.Pow(2, 12)));
                _kb3 += znachenie3;
                if (value < 0)
                {
                    _kb3 = Common.SetBit(_kb3, 15, true);
                }
                else
                {
                    _kb3 = Common.SetBit(_kb3, 15, false);
                }
            }
        }

        /// <summary>
        /// Kc1 uses the same layout, applied to _kc1.
        /// </summary>
        [BindingProperty(6)]
        public double Kc1
        {
            get
            {
                ushort a = (ushort)Common.GetBits(_kc1, 12, 13, 14);
                int polozh1 = a >> 12;
                double zn1 = Common.GetBits(_kc1, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11) / (double)(Math.Pow(2, 12));
                double result = Common.GetBit(_kc1, 15) ? (-1) * (polozh1 + zn1) : polozh1 + zn1;
                result = Math.Round(result, 3);
                return result;
            }
            set
            {

                ushort polozh1 = (ushort)Math.Abs(value);
                _kc1 = (ushort)(polozh1 << 12);
                double sub1 = (Math.Abs(value) - polozh1);
                ushort znachenie1 = (ushort)Math.Round(sub1 * (Math.Pow(2, 12)));
                _kc1 += znachenie1;
                if (value < 0)
                {
                    _kc1 = Common.SetBit(_kc1, 15, true);
                }
                else
                {
                    _kc1 = Common.SetBit(_kc1, 15, false);
                }
            }
        }

        /// <summary>
        /// Kc2 uses the same layout, applied to _kc2.
        /// </summary>
        [BindingProperty(7)]
        public double Kc2
        {
            get
            {
                ushort a = (ushort)Common.GetBits(_kc2, 12, 13, 14);
                int polozh1 = a >> 12;
                double zn1 = Common.GetBits(_kc2, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11) / (double)(Math.Pow(2, 12));
                double result = Common.GetBit(_kc2, 15) ? (-1) * (polozh1 + zn1) : polozh1 + zn1;
                result = Math.Round(result, 3);
                return result;
            }
            set
            {
                ushort polozh2 = (ushort)Math.Abs(value);
                _kc2 = (ushort)(polozh2 << 12);
                double sub2 = (Math.Abs(value) - polozh2);
                ushort znachenie2 = (ushort)Math.Round(sub2 * (Math.Pow(2, 12)));
                _kc2 += znachenie2;
                if (value < 0)
                {
                    _kc2 = Common.SetBit(_kc2, 15, true);
                }
                else
                {
                    _kc2 = Common.SetBit(_kc2, 15, false);
                }
            }
        }

        /// <summary>
        /// Kc3 uses the same layout, applied to _kc3, the ninth and last word of the structure.
        /// </summary>
        [BindingProperty(8)]
        public double Kc3
        {
            get
            {
                ushort a = (ushort)Common.GetBits(_kc3, 12, 13, 14);
                int polozh1 = a >> 12;
                double zn1 = Common.GetBits(_kc3, 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11) / (double)(Math.Pow(2, 12));
                double result = Common.GetBit(_kc3, 15) ? (-1) * (polozh1 + zn1) : polozh1 + zn1;
                result = Math.Round(result, 3);
                return result;
            }
            set
            {
                ushort polozh3 = (ushort)Math.Abs(value);
                _kc3 = (ushort)(polozh3 << 12);
                double sub3 = (Math.Abs(value) - polozh3);
                ushort znachenie3 = (ushort)Math.Round(sub3 * (Math.Pow(2, 12)));
                _kc3 += znachenie3;
                if (value < 0)
                {
                    _kc3 = Common.SetBit(_kc3, 15, true);
                }
                else
                {
                    _kc3 = Common.SetBit(_kc3, 15, false);
                }
            }
        }


        #endregion [Public properties]
    }
}
