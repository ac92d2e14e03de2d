/*
 * Gathers the full regulator configuration as six nested structures in fixed order: measurement
 * parameters, discrete inputs, command delays, switch counter, and then two sets of
 * regulated-section parameters of the same type. Layout and BindingProperty indices 0 to 5 match
 * one to one. Each property only returns or replaces the stored nested object, with no conversion.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR7LDP.Configuration.Structures.RPN
{
    public class RPNStructV305 : StructBase
    {
        [Layout(0)] private RPNParamMeasureStruct _paramMeasur;
        [Layout(1)] private RPNInputSignalsStruct _inputSignals;
        [Layout(2)] private RPNTimeDalayStruct _timeDalay;
        [Layout(3)] private RPNSwitchCounterStruct _switchCounter;
        /// <summary>
        /// Sections 1 and 2 share one type, so they carry the same fourteen settings and differ
        /// only by Layout position and XML element name.
        /// </summary>
        [Layout(4)] private RPNAdjustableSectionParametersStruct _adjustableSectionParameters1;
        [Layout(5)] private RPNAdjustableSectionParametersStruct _adjustableSectionParameters2;

        /// <summary>
        /// XmlSerializer nests each sub-structure under its own fixed ElementName, so renaming an
        /// element breaks reading XML saved before the change.
        /// </summary>
        [BindingProperty(0)]
        [XmlElement(ElementName = "Параметры_измерений")]
        public RPNParamMeasureStruct ParamMeasur
        {
            get { return this._paramMeasur; }
            set { this._paramMeasur = value; }
        }
        [BindingProperty(1)]
        [XmlElement(ElementName = "Дискретные_входы")]
        public RPNInputSignalsStruct InputSignals
        {
            get { return this._inputSignals; }
            set { this._inputSignals = value; }
        }
        [BindingProperty(2)]
        [XmlElement(ElementName = "Задержки_команд_управления")]
        public RPNTimeDalayStruct TimeDalay
        {
            get { return this._timeDalay; }
            set { this._timeDalay = value; }
        }
        [BindingProperty(3)]
        [XmlElement(ElementName = "Счетчик_переключений")]
        public RPNSwitchCounterStruct SwitchCounter
        {
            get { return this._switchCounter; }
            set { this._switchCounter = value; }
        }
        /// <summary>
        /// The setter replaces the whole section object rather than copying values into the
        /// existing one.
        /// </summary>
        [BindingProperty(4)]
        [XmlElement(ElementName = "Параметры_регулируемой_секции1")]
        public RPNAdjustableSectionParametersStruct AdjustableSectionParameters1
        {
            get { return this._adjustableSectionParameters1; }
            set { this._adjustableSectionParameters1 = value; }
        }
        [BindingProperty(5)]
        [XmlElement(ElementName = "Параметры_регулируемой_секции2")]
        public RPNAdjustableSectionParametersStruct AdjustableSectionParameters2
        {
            get { return this._adjustableSectionParameters2; }
            set { this._adjustableSectionParameters2 = value; }
        }
    }
}
