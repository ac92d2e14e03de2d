/*
 * Holds the twelve indicator records as a fixed-size array and exposes it as the Rows collection
 * that IDgvRowsContainer requires, with the XML array element name set on that property.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.RelayInd
{
    /// <summary>
    /// Все индикаторы
    /// </summary>
    public class AllIndicatorsStruct : StructBase, IDgvRowsContainer<IndicatorsStruct>
    {
        public const int INDICATORS_COUNT = 12;
        
        [Layout(0, Count = INDICATORS_COUNT)] 
        private IndicatorsStruct[] _indicators;
        
        [XmlArray(ElementName = "Все_индикаторы")]
        public IndicatorsStruct[] Rows 
        {
            get => this._indicators;
            set => this._indicators = value;
        }
    }
}
