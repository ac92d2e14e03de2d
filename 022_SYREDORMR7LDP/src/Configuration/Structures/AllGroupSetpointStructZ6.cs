/*
 * Holds the four Z6 setpoint groups at layout position 0 and exposes them through Setpoints;
 * unlike the Z10 container, reads return the live array rather than clones.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New.GroupOfSetpoints;

namespace SYREDOR.MR7LDP.Configuration.Structures
{
    public class AllGroupSetpointStructZ6 : StructBase, ISetpointContainer<GroupSetpointStructZ6>
    {
        private const int GROUP_COUNT = 4;
        [Layout(0, Count = GROUP_COUNT)] private GroupSetpointStructZ6[] _groupSetpoints;

        [XmlElement(ElementName = "Группы")]
        public GroupSetpointStructZ6[] Setpoints
        {
            // The stored groups themselves, so that a group edited on the configuration page is
            // kept.
            get
            {
                return _groupSetpoints;
            }
            set
            {
                // Fills the existing array in place, so an array obtained earlier from the getter
                // sees the new groups; fewer than four entries throws IndexOutOfRangeException.
                for (int i = 0; i < GROUP_COUNT; i++)
                {
                    _groupSetpoints[i] = value[i];
                }
            }
        }
        
    }
}
