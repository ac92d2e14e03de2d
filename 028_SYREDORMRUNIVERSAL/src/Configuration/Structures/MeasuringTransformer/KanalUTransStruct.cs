/*
 * Holds the voltage-channel settings as eight 16-bit words. Three of those words hold voltage
 * transformer ratios: bit 15 selects a ×1000 range and the lower bits hold the scaled ratio. The
 * *koef properties edit that flag, and the *Value and *Xml getters test it. Kthl, Kthx and Kthx1
 * edit the ratios through ValuesConverterCommon, while the *Xml properties only publish them to
 * XML. _binding packs the Uo type, the input bindings and the frequency input at different bit
 * positions. FaultU1 and X1fault each use a whole word.
 */
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer
{
    using System.Xml.Serialization;
    using SYREDOR.Devices.Structures.Attributes;
    using Forms.MeasuringClasses;
    using Forms.ValidatingClasses;
    using Unicon.Common.Connection;

    public class KanalUTransStruct : Devices.Structures.StructBase
    {
        /// <summary>
        /// _ittl, _ittx and _ittx1 each hold a ratio code: bit 15 is the range flag and the other
        /// bits hold the value.
        /// </summary>
        [Layout(0)] private ushort _ittl;

        [Layout(1)] private ushort _ittx;

        [Layout(2)] private ushort _ittx1;

        [Layout(3)] private ushort _res1;

        [Layout(4)] private ushort _res2;

        [Layout(5)] private ushort _binding;

        [Layout(6)] private ushort _imax;

        [Layout(7)] private ushort _automattn1;

        [BindingProperty(0)]
        [XmlElement(ElementName = "тип_Uo")]
        public string UtypeXml
        {
            get { return Validator.Get(this._binding, Strings.UoType, 0); }
            set { this._binding = Validator.Set(value, Strings.UoType, this._binding, 0); }
        }

        /// <summary>
        /// Для усановки значений
        /// </summary>
        [BindingProperty(1)]
        [XmlIgnore]
        // ReSharper disable once InconsistentNaming
        public double Kthl
        {
            // Edited only through the grid, because the property is XmlIgnore; XML output goes
            // through KthlXml instead.
            get { return ValuesConverterCommon.GetKth(this._ittl); }
            set { this._ittl = ValuesConverterCommon.SetKthRound(value); }
        }

        /// <summary>
        /// Для окончательного вывода значения
        /// </summary>
        [XmlIgnore]
        public double KthlValue
        {
            get
            {
                // Bit 15 is cleared first so that it does not add 32768 to the value, and the
                // remaining bits are divided by 256. Example: 0x8200 gives temp = 512, and because
                // bit 15 is set the result is 512 × 1000 / 256 = 2000. The word 0x0200 gives 512 /
                // 256 = 2.
                double temp = this._ittl.SetBit(15, false);
                return this._ittl.GetBit(15)
                    ? temp * 1000d / 256d
                    : temp / 256d;
            }
        }

        [XmlElement(ElementName = "KTHL")]
        public double KthlXml
        {
            get
            {
                // Unlike KthlValue, this scales the result of GetKth rather than the raw bits,
                // multiplying by 1000 only when bit 15 of _ittl is set.
                var temp = ValuesConverterCommon.GetKth(this._ittl);

                return this._ittl.GetBit(15) ? (temp * 1000d) : temp;
            }
            // XmlSerializer only writes public properties that have a setter. The empty setter
            // lets KTHL be written, while reading XML back leaves _ittl unchanged.
            set
            {}
        }

        [BindingProperty(2)]
        [XmlIgnore]
        // ReSharper disable once InconsistentNaming
        public double Kthx
        {
            get { return ValuesConverterCommon.GetKth(this._ittx); }
            set { this._ittx = ValuesConverterCommon.SetKthRound(value); }
        }

        /// <summary>
        /// Для окончательного вывода значения
        /// </summary>
        [XmlIgnore]
        public double KthxValue
        {
            get
            {
                // Uses the same decoding as KthlValue, applied to _ittx: 0x8200 gives 2000 and
                // 0x0200 gives 2.
                double temp = this._ittx.SetBit(15, false);
                return this._ittx.GetBit(15)
                    ? temp * 1000d / 256d
                    : temp / 256d;
            }
        }

        [XmlElement(ElementName = "KTHX")]
        public double KthxXml
        {
            get
            {
                var temp = ValuesConverterCommon.GetKth(this._ittx);
                return this._ittx.GetBit(15) ? (temp * 1000d) : temp;
            }
            set
            {}
        }

        [BindingProperty(3)]
        [XmlIgnore]
        // ReSharper disable once InconsistentNaming
        public double Kthx1
        {
            get { return ValuesConverterCommon.GetKth(this._ittx1); }
            set { this._ittx1 = ValuesConverterCommon.SetKthRound(value); }
        }

        /// <summary>
        /// Для окончательного вывода значения
        /// </summary>
        [XmlIgnore]
        public double Kthx1Value
        {
            get
            {
                // Uses the same decoding as KthlValue, applied to _ittx1.
                double temp = this._ittx1.SetBit(15, false);
                return this._ittx1.GetBit(15)
                    ? temp * 1000d / 256d
                    : temp / 256d;
            }
            set
            {}
        }

        [XmlElement(ElementName = "KTHX1")]
        public double Kthx1Xml
        {
            get
            {
                var temp = ValuesConverterCommon.GetKth(this._ittx1);
                return this._ittx1.GetBit(15) ? (temp * 1000d) : temp;
            }
            set
            {}
        }

        [XmlIgnore]
        [BindingProperty(4)]
        public string Lkoef 
        {
            // Lkoef, Xkoef and Xkoef1 edit position 15 of their ratio word, which is the flag the
            // Value and Xml getters test for the ×1000 range. The setter passes the current word
            // in along with the new value.
            get { return Validator.Get(this._ittl, Strings.KthKoefs, 15); }
            set { this._ittl = Validator.Set(value, Strings.KthKoefs, (this._ittl), 15); }
        }

        [XmlIgnore]
        [BindingProperty(5)]
        public string Xkoef 
        {
            get { return Validator.Get(this._ittx, Strings.KthKoefs, 15); }
            set { this._ittx = Validator.Set(value, Strings.KthKoefs, (this._ittx), 15); }
        }

        [XmlIgnore]
        [BindingProperty(6)]
        public string Xkoef1 
        {
            get { return Validator.Get(this._ittx1, Strings.KthKoefs, 15); }
            set { this._ittx1 = Validator.Set(value, Strings.KthKoefs, (this._ittx1), 15); }
        }

        [BindingProperty(7)]
        public string X1fault 
        {
            // X1fault uses all of _automattn1, and FaultU1 below uses all of the word at layout 6
            // (_imax). Both are decoded through Strings.SwitchSignals.
            get { return Validator.Get(this._automattn1, Strings.SwitchSignals); }
            set { this._automattn1 = Validator.Set(value, Strings.SwitchSignals); }
        }

        [BindingProperty(8)]
        public string Input 
        {
            // Input, InputUca and InputFrequency share _binding with UtypeXml at positions 1, 7
            // and 4–5. Each setter passes the current word in together with the new value.
            get { return Validator.Get(this._binding, Strings.InputBinding, 1); }
            set { this._binding = Validator.Set(value, Strings.InputBinding, this._binding, 1); }
        }

        [BindingProperty(9)]
        public string InputUca
        {
            get { return Validator.Get(this._binding, Strings.InputBindingUca, 7); }
            set { this._binding = Validator.Set(value, Strings.InputBindingUca, this._binding, 7); }
        }

        [BindingProperty(10)]
        [XmlElement(ElementName = "Неисправность_U1")]
        public string FaultU1
        {
            get { return Validator.Get(this._imax, Strings.SwitchSignals); }
            set { this._imax = Validator.Set(value, Strings.SwitchSignals); }
        }

        /// <summary>
        /// Вход частоты
        /// </summary>
        [BindingProperty(11)]
        [XmlElement(ElementName = "Вход_частоты")]
        public string InputFrequency
        {
            // The two position arguments tie this choice to bits 4 and 5 of _binding.
            get { return Validator.Get(this._binding, Strings.InputFrequency, 4, 5); }
            set { this._binding = Validator.Set(value, Strings.InputFrequency, this._binding, 4, 5); }
        }
    }
}
