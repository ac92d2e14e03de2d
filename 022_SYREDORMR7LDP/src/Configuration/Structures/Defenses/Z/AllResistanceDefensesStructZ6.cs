/*
 * Holds six resistance-defense steps as one array at layout position 0, with Count fixing the
 * element count. The indexer for binding and Rows for XML share that array, so assigning Rows
 * replaces what the indexer reaches.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New;
using Unicon.Common.Connection;

namespace SYREDOR.MR7LDP.Configuration.Structures.Defenses.Z
{
    public class AllResistanceDefensesStructZ6 : StructBase, IDgvRowsContainer<ResistanceDefensesStruct>
    {
        /// <summary>
        /// ConfigResistDiagramStructZ6 uses this constant as its loop bound, so the indices it
        /// passes to the indexer run from 0 to 5.
        /// </summary>
        public const int RESIST_DEF_COUNT = 6;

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
