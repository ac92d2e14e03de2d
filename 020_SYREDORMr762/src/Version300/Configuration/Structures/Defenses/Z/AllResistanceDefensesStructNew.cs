/*
 * Holds six ResistanceDefensesStructNew steps as a fixed-count array followed by one reserve
 * entry, reachable by index or as the whole array under one XML element.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.Z
{
    /// <summary>
    /// Все дистанционные защиты
    /// </summary>
    public class AllResistanceDefensesStructNew : StructBase
    {
        public const int RESIST_DEF_COUNT = 6;

        #region [Private fields]
        /// <summary>
        /// The array's layout length comes from RESIST_DEF_COUNT, so the indexer's valid range is 0
        /// to 5. _reserve follows at slot 1 and no property exposes it.
        /// </summary>
        [Layout(0, Count = RESIST_DEF_COUNT)] private ResistanceDefensesStructNew[] _resistanceDefenses;
        [Layout(1)] private ResistanceDefensesStructNew _reserve;

        #endregion [Private fields]
        [BindingProperty(0)]

        public ResistanceDefensesStructNew this[int index]
        {
            get { return this._resistanceDefenses[index]; }
            set { this._resistanceDefenses[index] = value; }
        }

        [XmlElement(ElementName = "Все_дистанционные_защиты")]
        public ResistanceDefensesStructNew[] ResistanceDefenses
        {
            get { return this._resistanceDefenses; }
            set { this._resistanceDefenses = value; }
        }
    }
}
