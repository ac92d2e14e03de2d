/*
 * Holds ten resistance-defense steps as one array at layout position 0, with Count fixing how many
 * elements the layout reads. The binding indexer and the XML Rows property reach the same array.
 * Assigning Rows therefore changes what the indexer returns.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses.Z
{
    public class AllResistanceDefensesStructZ10 : StructBase, IDgvRowsContainer<ResistanceDefensesStruct>
    {
        public const int RESIST_DEF_COUNT = 10;

        [Layout(0, Count = RESIST_DEF_COUNT)]
        private ResistanceDefensesStruct[] _resistanceDefenses;

        [BindingProperty(0)]
        public ResistanceDefensesStruct this[int index]
        {
            get { return _resistanceDefenses[index]; }
            set { _resistanceDefenses[index] = value; }
        }

        [XmlElement(ElementName = "Все_дистанционные_защиты")]
        public ResistanceDefensesStruct[] Rows
        {
            get { return _resistanceDefenses; }
            set { _resistanceDefenses = value; }
        }
    }
}
