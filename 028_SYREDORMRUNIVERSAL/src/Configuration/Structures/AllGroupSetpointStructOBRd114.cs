/*
 * Contains six GroupSetpointOBRd114 groups in one laid-out array, written to XML as "AllGroups"
 * elements. Setting the property overwrites slots of the existing array.
 */
using System.Xml.Serialization;
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses;
using SYREDOR.Forms.ValidatingClasses.New.GroupOfSetpoints;
using SYREDOR.MRUNIVERSAL;
using SYREDOR.MRUNIVERSAL.GraphSchemeEditor.Structures;


namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    public class AllGroupSetpointStructOBRd114 : StructBase, ISetpointContainer<GroupSetpointOBRd114>
    {
        private const int GROUP_COUNT = 6;
        /// <summary>
        /// Occupies layout position 0 as GROUP_COUNT consecutive elements.
        /// </summary>
        [Layout(0, Count = GROUP_COUNT)] private GroupSetpointOBRd114[] _groupSetpoints;


        [XmlElement(ElementName = "AllGroups")]
        public GroupSetpointOBRd114[] Setpoints
        {
            get
            {
                // The stored groups themselves, so that a group edited on the configuration page is
                // kept.
                return _groupSetpoints;
            }

            // Fills the existing array slot by slot, so it must not be null. A value shorter than
            // six throws IndexOutOfRangeException once the loop passes its end, and surplus items
            // are ignored.
            set
            {
                for (int i = 0; i < GROUP_COUNT; i++)
                {
                    _groupSetpoints[i] = value[i];
                }
            }
        }
    }
}
