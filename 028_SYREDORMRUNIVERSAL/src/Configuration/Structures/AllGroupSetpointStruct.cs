/*
 * Holds a device's six setpoint groups as one array in layout slot 0. Setpoints hands that array
 * to XML serialization as repeated "AllGroups" elements. Reading gives back the stored array, and
 * writing copies the given items into it.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New.GroupOfSetpoints;

namespace SYREDOR.MRUNIVERSAL.Configuration.Structures
{
    public class AllGroupSetpointStruct : StructBase, ISetpointContainer<GroupSetpoint>
    {
        #region [Private fields]
        private const int GROUP_COUNT = 6;

        [Layout(0, Count = GROUP_COUNT)] private GroupSetpoint[] _groupSetpoints;
        #endregion [Private fields]
        [System.Xml.Serialization.XmlElement(ElementName = "AllGroups")]
        public GroupSetpoint[] Setpoints
        {
            get
            {
                // The stored groups themselves, so that a group edited on the configuration page is
                // kept.
                return this._groupSetpoints;
            }
            set
            {
                // Copies item by item so the array in the layout slot stays the same object. A
                // value with fewer than six items throws IndexOutOfRangeException, and items after
                // the sixth are ignored.
                for (int i = 0; i < GROUP_COUNT; i++)
                {
                    this._groupSetpoints[i] = value[i];
                }
            }
        }
    }
}
