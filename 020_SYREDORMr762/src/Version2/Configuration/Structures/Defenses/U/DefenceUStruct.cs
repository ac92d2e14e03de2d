/*
 * Maps one U defense stage, eight 16-bit words, to bound and XML properties. Most settings are bit
 * fields packed into two configuration words. In _config, bits 0–1 hold the mode, bits 2, 3, 4 and
 * 15 are flags, and bits 5–7 hold the stage type. In _config1, bits 0–2 are flags and bits 4–5
 * hold the OscModes choice. Numeric settings go through ValuesConverterCommon: the setpoint and
 * start value use the GetUstavka256/SetUstavka256 pair, and the two times use the wait-time pair.
 * The block signal fills a whole word chosen from SwitchSignals.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using Unicon.Common.Connection;

namespace SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.U
{
    [XmlRoot(ElementName = "конфигурациия_основной_ступени_U")]
    [Serializable]
    public class DefenceUStruct : StructBase
    {
        #region [Private fields]

        /// <summary>
        /// _config is shared by ModeXml, UmaxModeXml, UminModeXml and five bool flags. Every setter
        /// writes the whole word back, so each one starts from the current _config.
        /// </summary>
        [Layout(0)] private ushort _config;
        [Layout(1)] private ushort _config1;
        [Layout(2)] private ushort _block;
        [Layout(3)] private ushort _ust;
        [Layout(4)] private ushort _time;
        [Layout(5)] private ushort _u;
        [Layout(6)] private ushort _tu;
        [Layout(7)] private ushort _rez;

        #endregion [Private fields]


        #region [Properties]

        [XmlElement(ElementName = "Режим")]
        [BindingProperty(0)]
        public string ModeXml
        {
            get => Validator.Get(this._config, StringsConfig.DefenseModes, 0, 1);
            // Set receives the current _config as well as the bit pair, because bits 2–7 and 15 of
            // that word belong to other properties.
            set => this._config = Validator.Set(value, StringsConfig.DefenseModes, this._config, 0, 1);
        }

        [XmlElement(ElementName = "ТИп_Umax")]
        [BindingProperty(1)]
        public string UmaxModeXml
        {
            // UmaxModeXml and UminModeXml both read and write bits 5–7 of _config, each through
            // its own string list. They are two views of one field, so setting either one changes
            // what the other returns.
            get => Validator.Get(this._config, StringsConfig.UmaxDefenseMode, 5, 6, 7);
            set => this._config = Validator.Set(value, StringsConfig.UmaxDefenseMode, this._config, 5, 6, 7);
        }

        [XmlElement(ElementName = "ТИп_Umin")]
        [BindingProperty(2)]
        public string UminModeXml
        {
            get => Validator.Get(this._config, StringsConfig.UminDefenseMode, 5, 6, 7);
            set => this._config = Validator.Set(value, StringsConfig.UminDefenseMode, this._config, 5, 6, 7);
        }

        [XmlElement(ElementName = "Уставка")]
        [BindingProperty(3)]
        public double Ustavka
        {
            // The stored word goes through GetUstavka256/SetUstavka256. UStart uses the same pair
            // for _u, so both values share one scale.
            get => ValuesConverterCommon.GetUstavka256(this._ust);
            set => this._ust = ValuesConverterCommon.SetUstavka256(value);
        }

        [XmlElement(ElementName = "tср")]
        [BindingProperty(4)]
        public int TimeSrab
        {
            // TimeSrab and TimeY both convert through GetWaitTime/SetWaitTime, so they use the
            // same conversion.
            get => ValuesConverterCommon.GetWaitTime(this._time);
            set => this._time = ValuesConverterCommon.SetWaitTime(value);
        }

        [XmlElement(ElementName = "ty")]
        [BindingProperty(5)]
        public int TimeY
        {
            get => ValuesConverterCommon.GetWaitTime(this._tu);
            set => this._tu = ValuesConverterCommon.SetWaitTime(value);
        }

        [XmlElement(ElementName = "U_пуск")]
        [BindingProperty(6)]
        public double UStart
        {
            get => ValuesConverterCommon.GetUstavka256(this._u);
            set => this._u = ValuesConverterCommon.SetUstavka256(value);
        }

        [XmlElement(ElementName = "Uпуск")]
        [BindingProperty(7)]
        public bool UStartBoolXml
        {
            // Bit 3 of _config. SetBit returns the whole updated word, which replaces _config.
            get => Common.GetBit(this._config, 3);
            set => this._config = Common.SetBit(this._config, 3, value);
        }

        [XmlElement(ElementName = "Блокировка_U_5V")]
        [BindingProperty(8)]
        public bool BlockUmin5VXml
        {
            get => Common.GetBit(this._config, 4);
            set => this._config = Common.SetBit(this._config, 4, value);
        }

        [XmlElement(ElementName = "Блокировка")]
        [BindingProperty(9)]
        public string BlockXml
        {
            // Unlike the mode fields, the block signal fills all of _block, so Set is called
            // without the previous word or any bit positions.
            get => Validator.Get(this._block, StringsConfig.SwitchSignals);
            set => this._block = Validator.Set(value, StringsConfig.SwitchSignals);
        }

        [XmlElement(ElementName = "Осц")]
        [BindingProperty(10)]
        public string OscXml
        {
            // Bits 4–5 of _config1. Bits 0–2 of that word are the АПВ, АВР and Апв_возврат flags
            // below, and bits 3 and 6–15 have no property here.
            get => Validator.Get(this._config1, StringsConfig.OscModes, 4, 5);
            set => this._config1 = Validator.Set(value, StringsConfig.OscModes, this._config1, 4, 5);
        }

        [XmlElement(ElementName = "Уров")]
        [BindingProperty(11)]
        public bool UrovXml
        {
            get => Common.GetBit(this._config, 2);
            set => this._config = Common.SetBit(this._config, 2, value);
        }

        [XmlElement(ElementName = "АПВ")]
        [BindingProperty(12)]
        public bool ApvXml
        {
            get => Common.GetBit(this._config1, 0);
            set => this._config1 = Common.SetBit(this._config1, 0, value);
        }

        [XmlElement(ElementName = "АВР")]
        [BindingProperty(13)]
        public bool AvrXml
        {
            get => Common.GetBit(this._config1, 1);
            set => this._config1 = Common.SetBit(this._config1, 1, value);
        }

        [XmlElement(ElementName = "Апв_возврат")]
        [BindingProperty(14)]
        public bool ApvBackXml
        {
            get => Common.GetBit(this._config1, 2);
            set => this._config1 = Common.SetBit(this._config1, 2, value);
        }

        [XmlElement(ElementName = "Сброс_ступени")]
        [BindingProperty(15)]
        public bool ResetXml
        {
            // Bit 15, the top bit of _config, lies apart from the packed fields in bits 0–7.
            get => Common.GetBit(this._config, 15);
            set => this._config = Common.SetBit(this._config, 15, value);
        }

        #endregion [Properties]
    }
}
