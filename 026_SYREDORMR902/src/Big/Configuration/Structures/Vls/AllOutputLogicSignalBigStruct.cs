/*
 * Holds the 16 output-logic records in one layout array, exposes them through an indexer bound as
 * property 0, and writes them to XML by hand.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;


namespace SYREDOR.MR902.Big.Configuration.Structures.Vls
{
    [Serializable]
    [XmlRoot(ElementName = "Конфигурация_ВЛС")]
    public class AllOutputLogicSignalBigStruct : StructBase, IXmlSerializable
    {
        #region [Constants]
        /// <summary>
        /// Sets both the layout array length and the number of elements that WriteXml emits.
        /// </summary>
        public const int LOGIC_COUNT = 16;
        #endregion [Constants]


        #region [Private fields]
        [XmlArray(ElementName = "Все_ВЛС")]
        [Layout(0, Count = LOGIC_COUNT)]
        private OutputLogicBigStruct[] _logicSignals;
        #endregion [Private fields]

        #region [Properties]
        [BindingProperty(0)]
        [XmlIgnore]
        public OutputLogicBigStruct this[int index]
        {
            // Indexes the array directly, so valid indices are 0 to 15; any other index throws
            // IndexOutOfRangeException.
            get { return this._logicSignals[index]; }
            set { this._logicSignals[index] = value; }
        }
        #endregion [Properties]

        #region IXmlSerializable
        public XmlSchema GetSchema()
        {
            return null;
        }

        public void ReadXml(XmlReader reader)
        {
            //не используется
        }

        public void WriteXml(XmlWriter writer)
        {
            // Writes exactly LOGIC_COUNT elements; each wrapper element is opened and closed here,
            // while the record writes only its inner content.
            for (int i = 0; i < LOGIC_COUNT; i++)
            {
                writer.WriteStartElement("ВЛС");
                this[i].WriteXml(writer);
                writer.WriteEndElement();
            }
        }
        #endregion IXmlSerializable
    }
}
