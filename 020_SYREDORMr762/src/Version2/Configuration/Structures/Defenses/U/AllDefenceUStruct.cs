/*
 * Holds the U defense stages as one array laid out with Count = 8, and Rows reads and replaces
 * that same array field.
 */
using System.Xml.Serialization;
using SYREDOR.Forms.ValidatingClasses.New;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.U
{
    public class AllDefenceUStruct : StructBase, IDgvRowsContainer<DefenceUStruct>
    {
        [XmlArray(ElementName = "U")]
        [Layout(0, Count = 8)]
        private DefenceUStruct[] _u;

        [XmlArray(ElementName = "Все")]
        public DefenceUStruct[] Rows
        {
            get => this._u;
            set => this._u = value;
        }
    }
}
