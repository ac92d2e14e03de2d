/*
 * Maps ten 16-bit words of engine configuration to bound and XML properties. The two T times and
 * Tdlit pass through as raw words. The two currents convert with GetIn/SetIn, the start time with
 * the wait-time pair, and Qгор with the GetUstavka256 pair. The two reset selections each store a
 * whole word picked from ExternalDafenseSrab.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;

namespace SYREDOR.Mr762.Version2.Configuration.Structures.Engine
{
    public class TermConfigStruct : StructBase
    {
        [Layout(0)] private ushort _config;
        [Layout(1)] private ushort _timeHot;
        [Layout(2)] private ushort _timeCold;
        [Layout(3)] private ushort _termN;
        [Layout(4)] private ushort _iVal;
        [Layout(5)] private ushort _iWait;
        [Layout(6)] private ushort _hotpusk;
        [Layout(7)] private ushort _reset;
        [Layout(8)] private ushort _numreset;
        /// <summary>
        /// _tdlit is the last word in Layout order but is bound as property 5, so the binding
        /// indices here do not follow the field order.
        /// </summary>
        [Layout(9)] private ushort _tdlit;

        [BindingProperty(0)]
        [XmlElement(ElementName = "Tгор")]
        public ushort TimeHot
        {
            get => this._timeHot;
            set => this._timeHot = value;
        }

        [BindingProperty(1)]
        [XmlElement(ElementName = "Tхол")]
        public ushort TimeCold
        {
            get => this._timeCold;
            set => this._timeCold = value;
        }

        /// <summary>
        /// Iдв and Iпуск share the GetIn/SetIn conversion, so both are entered on the same current
        /// scale.
        /// </summary>
        [BindingProperty(2)]
        [XmlElement(ElementName = "Iдв")]
        public double Ingine
        {
            get => ValuesConverterCommon.GetIn(this._termN);
            set => this._termN = ValuesConverterCommon.SetIn(value);
        }

        [BindingProperty(3)]
        [XmlElement(ElementName = "Iпуск")]
        public double Start
        {
            get => ValuesConverterCommon.GetIn(this._iVal);
            set => this._iVal = ValuesConverterCommon.SetIn(value);
        }

        [BindingProperty(4)]
        [XmlElement(ElementName = "Тпуск")]
        public int TimeStart
        {
            get => ValuesConverterCommon.GetWaitTime(this._iWait);
            set => this._iWait = ValuesConverterCommon.SetWaitTime(value);
        }

        [BindingProperty(5)]
        [XmlElement(ElementName = "Tдлит")]
        public ushort Tdlit
        {
            get => this._tdlit;
            set => this._tdlit = value;
        }

        [BindingProperty(6)]
        [XmlElement(ElementName = "Qгор")]
        public double Qhot
        {
            // Uses the same GetUstavka256/SetUstavka256 pair that the U defense stage uses for its
            // setpoint.
            get => ValuesConverterCommon.GetUstavka256(this._hotpusk);
            set => this._hotpusk = ValuesConverterCommon.SetUstavka256(value);
        }

        [BindingProperty(7)]
        [XmlElement(ElementName = "Q_сброс")]
        public string QresetXml
        {
            // Each reset selection takes one whole word from the ExternalDafenseSrab list, with no
            // bit positions. N_сброс below works the same way.
            get => Validator.Get(this._reset, StringsConfig.ExternalDafenseSrab);
            set => this._reset = Validator.Set(value, StringsConfig.ExternalDafenseSrab);
        }

        [XmlElement(ElementName = "N_сброс")]
        [BindingProperty(8)]
        public string NresetXml
        {
            get => Validator.Get(this._numreset, StringsConfig.ExternalDafenseSrab);
            set => this._numreset = Validator.Set(value, StringsConfig.ExternalDafenseSrab);
        }
    }
}
