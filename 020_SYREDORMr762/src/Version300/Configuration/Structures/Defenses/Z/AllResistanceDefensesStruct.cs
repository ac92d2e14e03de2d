/*
 * Holds six steps as a fixed-count array followed by one reserve entry, and exposes the steps both
 * one at a time by index and as the whole array for XML.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.Mr762.Version300.Configuration.Structures.Defenses.Z
{
    /// <summary>
    /// Все дистанционные защиты
    /// </summary>
    public class AllResistanceDefensesStruct : StructBase
    {
        public const int RESIST_DEF_COUNT = 6;

        #region [Private fields]
        /// <summary>
        /// Count ties the array's layout length to RESIST_DEF_COUNT. _reserve takes Layout slot 1
        /// after the steps and has no property.
        /// </summary>
        [Layout(0, Count = RESIST_DEF_COUNT)] private ResistanceDefensesStruct[] _resistanceDefenses;
        [Layout(1)] private ResistanceDefensesStruct _reserve;

        #endregion [Private fields]
        [BindingProperty(0)]

        public ResistanceDefensesStruct this[int index]
        {
            get { return this._resistanceDefenses[index]; }
            set { this._resistanceDefenses[index] = value; }
        }

        [XmlElement(ElementName = "Все_дистанционные_защиты")]
        public ResistanceDefensesStruct[] ResistanceDefenses
        {
            get { return this._resistanceDefenses; }
            set { this._resistanceDefenses = value; }
        }
    }
}
