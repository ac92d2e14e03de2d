/*
 * Combines the relay outputs, RS triggers, indicators and fault relay settings into one
 * configuration block, with each section held as a nested structure. Layout indexes 0 to 3 put the
 * sections in that order, and the BindingProperty indexes follow the same order. The class is
 * XML-serializable under its own type name, and each section is written as a named child element.
 */
using System;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.RSTriggers;

namespace SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.RelayInd
{
    /// <summary>
    /// Параметры автоматики
    /// </summary>
    [Serializable]
    [XmlType(TypeName = "Реле_и_Индикаторы")]
    public class AutomaticsParametersStruct : StructBase
    {
        #region [Private fields]
        /// <summary>
        /// Each field holds a whole sub-structure, so a property setter swaps the entire section by
        /// assigning a new reference rather than copying values into the old one.
        /// </summary>
        [Layout(0)] private AllReleOutputStruct _relays;
        [Layout(1)] private AllRsTriggersStruct _rsTriggers;
        [Layout(2)] private AllIndicatorsStruct _indicators;
        [Layout(3)] private FaultStruct _fault;
        #endregion [Private fields]

        #region [Properties]
        /// <summary>
        /// Реле
        /// </summary>
        [XmlElement(ElementName = "Реле")]
        [BindingProperty(0)]
        public AllReleOutputStruct Relays
        {
            get { return this._relays; }
            set { this._relays = value; }
        }

        /// <summary>
        /// RS - тригерры
        /// </summary>
        [XmlElement(ElementName = "RS_триггеры")]
        [BindingProperty(1)]
        public AllRsTriggersStruct RsTriggers
        {
            get { return this._rsTriggers; }
            set { this._rsTriggers = value; }
        }

        /// <summary>
        /// Индикаторы
        /// </summary>
        [XmlElement(ElementName = "Индикаторы")]
        [BindingProperty(2)]
        public AllIndicatorsStruct Indicators
        {
            get { return this._indicators; }
            set { this._indicators = value; }
        }

        /// <summary>
        /// Накопленная неисправность
        /// </summary>
        [XmlElement(ElementName = "Реле_неисправности")]
        [BindingProperty(3)]
        public FaultStruct Fault
        {
            get { return this._fault; }
            set { this._fault = value; }
        }
        #endregion [Properties]
    }
}
