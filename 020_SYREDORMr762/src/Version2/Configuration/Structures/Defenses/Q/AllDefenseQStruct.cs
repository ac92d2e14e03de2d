/*
 * Holds the Q defense rows as one array laid out with Count = 2, and Rows reads and replaces that
 * same array field.
 */
using System.Xml.Serialization;
using SYREDOR.Forms.ValidatingClasses.New;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Mr762.Version2.Configuration.Structures.Defenses.Q
{
    public class AllDefenseQStruct : StructBase, IDgvRowsContainer<DefenseQStruct>
    {
        [XmlArray(ElementName = "Q")]
        [Layout(0, Count = 2)]
        private DefenseQStruct[] _u;

        [XmlArray(ElementName = "Все")]
        public DefenseQStruct[] Rows
        {
            get => this._u;
            set => this._u = value;
        }
    }
}
