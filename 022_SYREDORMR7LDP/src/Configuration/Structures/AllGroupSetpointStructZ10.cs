/*
 * Holds the four Z10 setpoint groups as one block at layout position 0. It exposes them through
 * Setpoints for XML saving and for the setpoint container interface.
 */
using System.Xml.Serialization;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New.GroupOfSetpoints;

namespace SYREDOR.MR7LDP.Configuration.Structures
{
    public class AllGroupSetpointStructZ10 : StructBase, ISetpointContainer<GroupSetpointStructZ10>
    {
        private const int GROUP_COUNT = 4;
        [Layout(0, Count = GROUP_COUNT)] private GroupSetpointStructZ10[] _groupSetpoints;

        [XmlElement(ElementName = "Группы")]
        public GroupSetpointStructZ10[] Setpoints
        {
            get
            {
                // Each read builds a new array of clones, so edits to a returned group do not
                // reach the stored groups; changes have to come back through the setter.
                GroupSetpointStructZ10[] _groups = new GroupSetpointStructZ10[GROUP_COUNT];
                for (int i = 0; i < GROUP_COUNT; i++)
                {
                    _groups[i] = _groupSetpoints[i].Clone<GroupSetpointStructZ10>();
                }
                return _groups;
            }
            set
            {
                // Copies the first four entries into the existing array. A shorter array throws
                // IndexOutOfRangeException, and any extra entries are ignored.
                for (int i = 0; i < GROUP_COUNT; i++)
                {
                    _groupSetpoints[i] = value[i];
                }
            }
        }
        
    }
}
