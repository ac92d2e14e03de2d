/*
 * One six-register connection row. It holds the CT current, the off, on and input signal
 * selections, and the reset delay. Binding (bits 0–2) and the reset flag (bit 15) share one
 * configuration word. Rows past the active connections are reused as raw storage for transformer
 * settings.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using System.Xml.Serialization;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using Unicon.Common.Connection;

namespace SYREDOR.MR902NEW.Configuration.Structures.Connections
{
    #region [ConnectionStruct]

    /// <summary>
    /// Строка присоединения
    /// </summary>
    public class ConnectionStruct : StructBase
    {
        #region Поля
        /// <summary>
        /// The binding and reset setters each pass this word back, touching only their own bits.
        /// </summary>
        [Layout(0)]
        private ushort _config;
        [Layout(1)]
        private ushort _inom;
        [Layout(2)]
        private ushort _off;
        [Layout(3)]
        private ushort _on;
        [Layout(4)]
        private ushort _inp;
        [Layout(5)]
        private ushort _tclr;
        #endregion Поля


        #region Свойства

        [XmlElement(ElementName = "Iтт")]
        [BindingProperty(0)]
        public ushort Inom
        {
            // Unscaled. AllConnectionStruct takes maxima over it for its current lists.
            get => this._inom;
            set => this._inom = value;
        }

        [XmlElement(ElementName = "Отключение")]
        [BindingProperty(1)]
        public string JoinSwitchoff
        {
            // The whole word indexes Strings.InputSignals; the same applies to JoinSwitchon and
            // JoinEnter.
            get => Validator.Get(this._off, Strings.InputSignals);
            set => this._off = Validator.Set(value, Strings.InputSignals);
        }

        [XmlElement(ElementName = "Включение")]
        [BindingProperty(2)]
        public string JoinSwitchon
        {
            get => Validator.Get(this._on, Strings.InputSignals);
            set => this._on = Validator.Set(value, Strings.InputSignals);
        }

        [XmlElement(ElementName = "Привязка")]
        [BindingProperty(3)]
        public string JoinJoin
        {
            // AllConnectionStruct compares this result with Strings.Join[0] to leave such rows out
            // of IttJoin.
            get => Validator.Get(this._config, Strings.Join, 0, 1, 2);
            set => this._config = Validator.Set(value, Strings.Join, this._config, 0, 1, 2);
        }

        [XmlElement(ElementName = "Вход")]
        [BindingProperty(4)]
        public string JoinEnter
        {
            get => Validator.Get(this._inp, Strings.InputSignals);
            set => this._inp = Validator.Set(value, Strings.InputSignals);
        }

        [XmlElement(ElementName = "Обнуление")]
        [BindingProperty(5)]
        public bool ResetJoin
        {
            get => Common.GetBit(this._config, 15);
            set => this._config = Common.SetBit(this._config, 15, value);
        }

        [XmlElement(ElementName = "Задержка_обнуления")]
        [BindingProperty(6)]
        public int ResetDeley
        {
            // Converted by the same WaitTime helpers as the transformer timers.
            get => ValuesConverterCommon.GetWaitTime(this._tclr);
            set => this._tclr = ValuesConverterCommon.SetWaitTime(value);
        }

        #endregion Свойства
    }

    #endregion [ConnectionStruct]
}
