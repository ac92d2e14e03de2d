/*
 * Maps a twelve-word device block for the main differential element onto bindable,
 * XML-serializable properties. It carries the same settings as DiffIzeroStruct except Side, and
 * adds I2/I1 and I5/I1 ratio blocking. The two ratio thresholds are stored raw in _I21 and _I51.
 * The enable flags are single bits of _config, and each has an override choice read through
 * Validator with the BeNo list. _config is the busiest word: State, Urov, both enable bits and
 * both override choices all live in it. A new setting packed into _config must avoid all of their
 * indices.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses.Diff
{
    public class DiffmainStruct : StructBase
    {
        /// <summary>
        /// Indices in use: 0–1 for State, 2 for Urov, 6 and 7 for the two override choices, and 9
        /// and 10 for the two block enable bits.
        /// </summary>
        [Layout(0)]
        private ushort _config;
        /// <summary>
        /// This word is shared by Osc (4, 5), Apv (0) and Avr (1), with the same index arguments as
        /// in DiffIzeroStruct, so both structures read it alike.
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
        private ushort _I21;
        [Layout(10)]
        private ushort _I51;
        [Layout(11)]
        private ushort _rez;

        [BindingProperty(0)]
        [XmlElement(ElementName = "Состояние")]
        public string State
        {
            // The current _config is passed so the setter has the rest of the word, which also
            // holds Urov and the I2/I1 and I5/I1 settings.
            get { return Validator.Get(_config, StringsConfig.DefenseModes, 0, 1); }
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
            // Icp, Ib1Start and Ib2Start share the Ustavka40 scaling between the stored ushort and
            // the displayed double.
            get { return ValuesConverterCommon.GetUstavka40(_ust); }
            set { _ust = ValuesConverterCommon.SetUstavka40(value); }
        }

        [BindingProperty(3)]
        [XmlElement(ElementName = "Выдержка_времени_tср")]
        public int Tcp
        {
            // The property is an int; the wait-time converters map it to and from the stored
            // ushort.
            get { return ValuesConverterCommon.GetWaitTime(_time); }
            set { _time = ValuesConverterCommon.SetWaitTime(value); }
        }

        [BindingProperty(4)]
        [XmlElement(ElementName = "Блокировка_I2/I1")]
        public bool BlockI2I1
        {
            // GetBit reads bit 10 alone. The result of SetBit replaces all of _config, so it is
            // built from the current word to keep the other settings stored there.
            get { return Common.GetBit(_config, 10); }
            set { _config = Common.SetBit(_config, 10, value); }
        }

        [BindingProperty(5)]
        [XmlElement(ElementName = "Перекр_блок_I2I1")]
        public string SwitchBlockI2I1
        {
            // The override choice for the I2/I1 block sits at index 7, apart from its enable bit
            // 10, and the two are set independently.
            get { return Validator.Get(_config, StringsConfig.BeNo, 7); }
            set { _config = Validator.Set(value, StringsConfig.BeNo, _config, 7); }
        }

        [BindingProperty(6)]
        [XmlElement(ElementName = "I2I1")]
        public ushort I2I1
        {
            // The ratio threshold is stored and shown raw, with no converter, unlike the current
            // setpoints.
            get { return _I21; }
            set { _I21 = value; }
        }

        [BindingProperty(7)]
        [XmlElement(ElementName = "Блокировка_I5/I1")]
        public bool BlockI5I1
        {
            // I5/I1 uses bit 9 and its override uses index 6. Swapping either number with the
            // I2/I1 pair (10 and 7) would cross the two blocks.
            get { return Common.GetBit(_config, 9); }
            set { _config = Common.SetBit(_config, 9, value); }
        }

        [BindingProperty(8)]
        [XmlElement(ElementName = "Перекр_блок_I5I1")]
        public string SwitchBlockI5I1
        {
            get { return Validator.Get(_config, StringsConfig.BeNo, 6); }
            set { _config = Validator.Set(value, StringsConfig.BeNo, _config, 6); }
        }

        [BindingProperty(9)]
        [XmlElement(ElementName = "I5I1")]
        public ushort I5I1
        {
            get { return _I51; }
            set { _I51 = value; }
        }

        [BindingProperty(10)]
        [XmlElement(ElementName = "Iб1_начало")]
        public double Ib1Start
        {
            get { return ValuesConverterCommon.GetUstavka40(_Ib1); }
            set { _Ib1 = ValuesConverterCommon.SetUstavka40(value); }
        }

        [BindingProperty(11)]
        [XmlElement(ElementName = "f1_угол_наклона")]
        public ushort F1
        {
            // The slope is raw; only the start points Ib1Start and Ib2Start are scaled.
            get { return _K1; }
            set { _K1 = value; }
        }

        [BindingProperty(12)]
        [XmlElement(ElementName = "Iб2_начало")]
        public double Ib2Start
        {
            get { return ValuesConverterCommon.GetUstavka40(_Ib2); }
            set { _Ib2 = ValuesConverterCommon.SetUstavka40(value); }
        }

        [BindingProperty(13)]
        [XmlElement(ElementName = "f2_угол_наклона")]
        public ushort F2
        {
            get { return _K2; }
            set { _K2 = value; }
        }

        [BindingProperty(14)]
        [XmlElement(ElementName = "Осциллограф")]
        public string Osc
        {
            get { return Validator.Get(_config1, StringsConfig.OscModes, 4, 5); }
            set { _config1 = Validator.Set(value, StringsConfig.OscModes, _config1, 4, 5); }
        }

        [BindingProperty(15)]
        [XmlElement(ElementName = "Уров")]
        public string Urov
        {
            get { return Validator.Get(_config, StringsConfig.OffOn, 2); }
            set { _config = Validator.Set(value, StringsConfig.OffOn, _config, 2); }
        }

        [BindingProperty(16)]
        [XmlElement(ElementName = "АПВ")]
        public string Apv
        {
            // Apv and Avr read the same StringsConfig.Apv list from _config1 and differ only in
            // the index argument (0 and 1).
            get { return Validator.Get(_config1, StringsConfig.Apv, 0); }
            set { _config1 = Validator.Set(value, StringsConfig.Apv, _config1, 0); }
        }

        [BindingProperty(17)]
        [XmlElement(ElementName = "АВР")]
        public string Avr
        {
            get { return Validator.Get(_config1, StringsConfig.Apv, 1); }
            set { _config1 = Validator.Set(value, StringsConfig.Apv, _config1, 1); }
        }
    }
}
