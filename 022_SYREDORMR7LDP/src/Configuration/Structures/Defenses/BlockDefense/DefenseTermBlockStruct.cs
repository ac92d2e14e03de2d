/*
 * Holds the eight-word layout of a thermal-model block setting and exposes six of its words,
 * converting some of them between device words and display values. Mode is text mapped through the
 * OffOn list. The pickup threshold goes through the 256 setpoint converter. The start counts and
 * times pass through raw. XML serialization writes the exposed properties under the root element
 * named on the class.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses.BlockDefense
{
    [Serializable]
    [XmlRoot(ElementName = "блокировка_по_тепловой_модели")]
    public class DefenseTermBlockStruct : StructBase
    {
        [Layout(0)]
        private ushort _config;
        [Layout(1)]
        private ushort _val;
        [Layout(2)]
        private ushort _wait;
        [Layout(3)]
        private ushort _cosf;
        [Layout(4)]
        private ushort _numhot;
        [Layout(5)]
        private ushort _numcold;
        [Layout(6)]
        private ushort _waitblk;
        [Layout(7)]
        private ushort _kpd;

        [BindingProperty(0)]
        [XmlElement(ElementName = "Режим")]
        public string ModeXml
        {
            // No current word or index argument is passed here, unlike the Diff structures, so the
            // setter's result alone becomes the whole _config word.
            get { return Validator.Get(_config, StringsConfig.OffOn); }
            set { _config = Validator.Set(value, StringsConfig.OffOn); }
        }

        [BindingProperty(1)]
        [XmlElement(ElementName = "уставка_срабатывания")]
        public double Ustavka
        {
            // GetUstavka256 turns the stored ushort into a double and SetUstavka256 turns it back;
            // the two must stay a matched pair so a value written and read again round-trips.
            get { return ValuesConverterCommon.GetUstavka256(_val); }
            set { _val = ValuesConverterCommon.SetUstavka256(value); }
        }

        [BindingProperty(2)]
        [XmlElement(ElementName = "Время_срабатывания")]
        public ushort Time
        {
            get { return _wait; }
            set { _wait = value; }
        }

        [BindingProperty(3)]
        [XmlElement(ElementName = "Число_горячих_пусков")]
        public ushort Hot
        {
            get { return _numhot; }
            set { _numhot = value; }
        }

        [BindingProperty(4)]
        [XmlElement(ElementName = "Число_холодных_пусков")]
        public ushort Cold
        {
            get { return _numcold; }
            set { _numcold = value; }
        }

        [BindingProperty(5)]
        [XmlElement(ElementName = "Время_блокировки")]
        public ushort TimeBlk
        {
            get { return _waitblk; }
            set { _waitblk = value; }
        }
    }
}
