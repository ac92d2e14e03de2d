/*
 * Maps a ten-word device block for a differential element onto bindable, XML-serializable
 * properties. Two words carry several settings at once. _config holds the mode, side and Urov
 * choice, and _config1 holds the oscillograph mode and the Apv and Avr choices. Each of these is
 * reached through Validator with its own index arguments. The current values Icp, Ib1Start and
 * Ib2Start use the Ustavka40 converters, and the operate time uses the wait-time converters. The
 * slopes F1 and F2 pass through raw.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses.Diff
{
    public class DiffIzeroStruct : StructBase
    {
        /// <summary>
        /// This is a shared word: State uses index arguments 0–1, Urov uses 2 and Side uses 4–5. A
        /// new setting packed into this word must not reuse those indices.
        /// </summary>
        [Layout(0)]
        private ushort _config;
        /// <summary>
        /// This word is shared by Osc (4, 5), Apv (0) and Avr (1), with the same index arguments as
        /// in DiffmainStruct.
        /// </summary>
        [Layout(1)]
        private ushort _config1;
        [Layout(2)]
        private ushort _block;
        [Layout(3)]
        private ushort _ust;
        [Layout(4)]
        private ushort _time;
        [Layout(5)]
        private ushort _Ib1;
        [Layout(6)]
        private ushort _K1;
        [Layout(7)]
        private ushort _Ib2;
        [Layout(8)]
        private ushort _K2;
        [Layout(9)]
        private ushort _rez;

        [BindingProperty(0)]
        [XmlElement(ElementName = "Режим")]
        public string State
        {
            get { return Validator.Get(_config, StringsConfig.DefenseModes, 0, 1); }
            // The current _config goes into the setter together with the text, as it does for Side
            // and Urov, which share this word. The Block setter, by contrast, builds _block from
            // the text alone.
            set { _config = Validator.Set(value, StringsConfig.DefenseModes, _config, 0, 1); }
        }

        [BindingProperty(1)]
        [XmlElement(ElementName = "Блокировка")]
        public string Block
        {
            get { return Validator.Get(_block, StringsConfig.SwitchSignals); }
            set { _block = Validator.Set(value, StringsConfig.SwitchSignals); }
        }

        [BindingProperty(2)]
        [XmlElement(ElementName="Уставка_Iср")]
        public double Icp
        {
            // Icp, Ib1Start and Ib2Start all use the Ustavka40 pair, so all three are scaled the
            // same way between the stored ushort and the double.
            get { return ValuesConverterCommon.GetUstavka40(_ust); }
            set { _ust = ValuesConverterCommon.SetUstavka40(value); }
        }

        [BindingProperty(3)]
        [XmlElement(ElementName = "Сторона")]
        public string Side
        {
            get { return Validator.Get(_config, StringsConfig.Binding, 4, 5); }
            set { _config = Validator.Set(value, StringsConfig.Binding, _config, 4, 5); }
        }

        [BindingProperty(4)]
        [XmlElement(ElementName = "tср")]
        public int Tcp
        {
            // Tcp is an int on the property side; the wait-time pair converts it to and from the
            // stored ushort.
            get { return ValuesConverterCommon.GetWaitTime(_time); }
            set { _time = ValuesConverterCommon.SetWaitTime(value); }
        }

        [BindingProperty(5)]
        [XmlElement(ElementName = "Iб1_начало")]
        public double Ib1Start
        {
            get { return ValuesConverterCommon.GetUstavka40(_Ib1); }
            set { _Ib1 = ValuesConverterCommon.SetUstavka40(value); }
        }

        [BindingProperty(6)]
        [XmlElement(ElementName = "f1_угол_наклона")]
        public ushort F1
        {
            // The slope is kept raw with no converter, unlike the current start points around it.
            get { return _K1; }
            set { _K1 = value; }
        }

        [BindingProperty(7)]
        [XmlElement(ElementName = "Iб2_начало")]
        public double Ib2Start
        {
            get { return ValuesConverterCommon.GetUstavka40(_Ib2); }
            set { _Ib2 = ValuesConverterCommon.SetUstavka40(value); }
        }

        [BindingProperty(8)]
        [XmlElement(ElementName = "f2_угол_наклона")]
        public ushort F2
        {
            get { return _K2; }
            set { _K2 = value; }
        }

        [BindingProperty(9)]
        [XmlElement(ElementName = "Осциллограф")]
        public string Osc
        {
            get { return Validator.Get(_config1, StringsConfig.OscModes, 4, 5); }
            set { _config1 = Validator.Set(value, StringsConfig.OscModes, _config1, 4, 5); }
        }

        [BindingProperty(10)]
        [XmlElement(ElementName = "Уров")]
        public string Urov
        {
            get { return Validator.Get(_config, StringsConfig.OffOn, 2); }
            set { _config = Validator.Set(value, StringsConfig.OffOn, _config, 2); }
        }

        [BindingProperty(11)]
        [XmlElement(ElementName = "АПВ")]
        public string Apv
        {
            // Apv and Avr read the same StringsConfig.Apv list from _config1 and differ only in
            // the index argument (0 for Apv, 1 for Avr).
            get { return Validator.Get(_config1, StringsConfig.Apv, 0); }
            set { _config1 = Validator.Set(value, StringsConfig.Apv, _config1, 0); }
        }

        [BindingProperty(12)]
        [XmlElement(ElementName = "АВР")]
        public string Avr
        {
            get { return Validator.Get(_config1, StringsConfig.Apv, 1); }
            set { _config1 = Validator.Set(value, StringsConfig.Apv, _config1, 1); }
        }
    }
}
