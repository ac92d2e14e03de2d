/*
 * Holds the current-channel settings of a measuring transformer as eight 16-bit words and exposes
 * them to the binding grid and XML as strings, doubles and raw numbers. Most option properties
 * read and write bit fields of the shared _binding word: transformer type at position 0, phase
 * rotation at 5, current input at 7 and the five polarity flags from 15 down to 11. Each of these
 * setters passes the current _binding to Validator.Set and stores the word that comes back, so all
 * of them live in one field. Im, Uabc and Uabc1 each use a whole word of their own.
 */
namespace SYREDOR.MRUNIVERSAL.Configuration.Structures.MeasuringTransformer
{
    using System.Xml.Serialization;
    using SYREDOR.Devices.Structures.Attributes;
    using Forms.MeasuringClasses;
    using Forms.ValidatingClasses;
    using Unicon.Common.Connection;

    /// <summary>
    /// Структура канала I
    /// </summary>
    public class KanalITransStruct : Devices.Structures.StructBase
    {
        /// <summary>
        /// The Layout numbers give each word its position in the structure. _ittl, _ittx and _ittx1
        /// are exposed unconverted through Ittl, Ittx and Ittx1.
        /// </summary>
        [Layout(0)] private ushort _ittl;
        [Layout(1)] private ushort _ittx;
        [Layout(2)] private ushort _ittx1;
        [Layout(3)] private ushort _uabc;
        [Layout(4)] private ushort _uabc1;
        /// <summary>
        /// _binding holds several independent options; the bit positions are given by the
        /// properties below.
        /// </summary>
        [Layout(5)] private ushort _binding;
        [Layout(6)] private ushort _imax;
        [Layout(7)] private ushort _automattn1;

        #region [Properties]

        [BindingProperty(0)]
        [XmlElement(ElementName = "тип_ТТ")] 
        public string ItypeXml
        {
            get { return Validator.Get(this._binding, Strings.TtType, 0); }
            // The current _binding goes into Set together with the new value, so the options
            // stored at the other positions are passed along with it.
            set { this._binding = Validator.Set(value, Strings.TtType, this._binding, 0); }
        }
       
        [XmlElement(ElementName = "Чередование_фаз")] 
        [BindingProperty(1)]
        public string PhaseRotation
        {
            get { return Validator.Get(this._binding, Strings.Rotation, 5); }
            set { this._binding = Validator.Set(value, Strings.Rotation, this._binding, 5); }
        }
       
        [XmlElement(ElementName = "Токовый_вход")] 
        [BindingProperty(2)]
        public string InpIn
        {
            // Position 7 is the same bit that InpInValue tests, so changing InpIn also changes
            // InpInValue.
            get { return Validator.Get(this._binding, Strings.InpIn, 7); }
            set { this._binding = Validator.Set(value, Strings.InpIn, this._binding, 7); }
        }

        /// <summary>
        /// уставка по току
        /// </summary>
        [XmlElement(ElementName = "Iм")]
        [BindingProperty(3)]
        public double Im
        {
            // The _imax word holds a code produced by ValuesConverterCommon.SetIn, and GetIn turns
            // that code back into the double shown as Im.
            get { return ValuesConverterCommon.GetIn(this._imax); }
            set { this._imax = ValuesConverterCommon.SetIn(value); }
        }

        /// <summary>
        /// конфигурация трансформаторов тока
        /// </summary>
        [XmlElement(ElementName = "конфигурация_ТТ")]
        [BindingProperty(4)]
        public ushort Ittl
        {
            get { return this._ittl; }
            set { this._ittl = value; }
        }

        /// <summary>
        /// Полярность Ia
        /// </summary>
        [XmlElement(ElementName = "Полярность_Ia")]
        [BindingProperty(5)]
        public string PolarIa
        {
            // The polarity flags run downward from bit 15: Ia at 15, Ib at 14, Ic at 13, In at 12
            // and In1 at 11. All five are decoded with the same Strings.Polar table.
            get { return Validator.Get(this._binding, Strings.Polar, 15); }
            set { this._binding = Validator.Set(value, Strings.Polar, this._binding, 15); }
        }

        /// <summary>
        /// Полярность Ib
        /// </summary>
        [XmlElement(ElementName = "Полярность_Ib")]
        [BindingProperty(6)]
        public string PolarIb
        {
            get { return Validator.Get(this._binding, Strings.Polar, 14); }
            set { this._binding = Validator.Set(value, Strings.Polar, this._binding, 14); }
        }

        /// <summary>
        /// Полярность Ic
        /// </summary>
        [XmlElement(ElementName = "Полярность_Ic")]
        [BindingProperty(7)]
        public string PolarIc
        {
            get { return Validator.Get(this._binding, Strings.Polar, 13); }
            set { this._binding = Validator.Set(value, Strings.Polar, this._binding, 13); }
        }

        /// <summary>
        /// Полярность In
        /// </summary>
        [XmlElement(ElementName = "Полярность_In")]
        [BindingProperty(8)]
        public string PolarIn
        {
            get { return Validator.Get(this._binding, Strings.Polar, 12); }
            set { this._binding = Validator.Set(value, Strings.Polar, this._binding, 12); }
        }

        /// <summary>
        /// конфигурация трансформаторов тока нулевой последовательности
        /// </summary>
        [XmlElement(ElementName = "конфигурация_ТТНП")]
        [BindingProperty(9)]
        public ushort Ittx
        {
            get { return this._ittx; }
            set { this._ittx = value; }
        }

        /// <summary>
        /// Полярность In1
        /// </summary>
        [XmlElement(ElementName = "Полярность_In1")]
        [BindingProperty(10)]
        public string PolarIn1
        {
            get { return Validator.Get(this._binding, Strings.Polar, 11); }
            set { this._binding = Validator.Set(value, Strings.Polar, this._binding, 11); }
        }

        /// <summary>
        /// конфигурация трансформаторов тока нулевой последовательности
        /// </summary>
        [XmlElement(ElementName = "конфигурация_ТТНП1")]
        [BindingProperty(11)]
        public ushort Ittx1
        {
            get { return this._ittx1; }
            set { this._ittx1 = value; }
        }

        /// <summary>
        /// Контроль цепей защит обмотки ТН
        /// </summary>
        [XmlElement(ElementName = "Uabc")]
        [BindingProperty(12)]
        public string Uabc
        {
            // Uabc and Uabc1 pass no bit position, so the selected signal's code is the entire
            // value of _uabc or _uabc1.
            get { return Validator.Get(this._uabc, Strings.SwitchSignals); }
            set { this._uabc = Validator.Set(value, Strings.SwitchSignals); }
        }

        /// <summary>
        /// Контроль цепей защит обмотки TH1
        /// </summary>
        [XmlElement(ElementName = "Uabc1")]
        [BindingProperty(13)]
        public string Uabc1
        {
            get { return Validator.Get(this._uabc1, Strings.SwitchSignals); }
            set { this._uabc1 = Validator.Set(value, Strings.SwitchSignals); }
        }

        /// <summary>
        /// Returns 5 when bit 7 of _binding is set and 1 otherwise. For example, _binding = 0x0080
        /// gives 5 and 0x0000 gives 1. The property has no setter, so XmlSerializer does not write
        /// it.
        /// </summary>
        public int InpInValue => this._binding.GetBit(7) ? 5 : 1;

        #endregion
    }
}
