/*
 * Joins five RPN sub-structures into one block, placed in Layout order 0–4, each written as a
 * nested XML element with its BindingProperty index. The getters return the stored instance
 * itself, so changes made through a returned object act directly on this struct's data.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.MeasuringClasses;
using SYREDOR.Forms.ValidatingClasses;
using System.Xml.Serialization;

namespace SYREDOR.MR7LDP.Configuration.Structures.RPN
{
    public class RPNStruct : StructBase
    {
        /// <summary>
        /// ParamMeasur comes first at Layout 0 and takes the three words defined in
        /// RPNParamMeasureStruct. The other sub-structures follow in index order.
        /// </summary>
        [Layout(0)] private RPNParamMeasureStruct _paramMeasur;
        [Layout(1)] private RPNInputSignalsStruct _inputSignals;
        [Layout(2)] private RPNAdjustableSectionParametersStruct _adjustableSectionParameters;
        [Layout(3)] private RPNTimeDalayStruct _timeDalay;
        [Layout(4)] private RPNSwitchCounterStruct _switchCounter;

        [BindingProperty(0)]
        [XmlElement(ElementName = "Параметры_измерений")]
        public RPNParamMeasureStruct ParamMeasur
        {
            // Returns the stored reference, not a copy, so edits made by a caller change this
            // block.
            get => _paramMeasur;
            // The setter stores the given reference as is, including null, with no check.
            set => _paramMeasur = value;
        }
        
        [BindingProperty(1)]
        [XmlElement(ElementName = "Дискретные_входы")]
        public RPNInputSignalsStruct InputSignals
        {
            get => _inputSignals;
            set => _inputSignals = value;
        }
        
        [BindingProperty(2)]
        [XmlElement(ElementName = "Параметры_регулируемой_секции")]
        public RPNAdjustableSectionParametersStruct AdjustableSectionParameters
        {
            get => _adjustableSectionParameters;
            set => _adjustableSectionParameters = value;
        }
        
        [BindingProperty(3)]
        [XmlElement(ElementName = "Задержки_команд_управления")]
        public RPNTimeDalayStruct TimeDalay
        {
            get => _timeDalay;
            set => _timeDalay = value;
        }
        
        [BindingProperty(4)]
        [XmlElement(ElementName = "Счетчик_переключений")]
        public RPNSwitchCounterStruct SwitchCounter
        {
            get => _switchCounter;
            set => _switchCounter = value;
        }
    }
}
