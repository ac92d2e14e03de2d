/*
 * Holds eighty relay output records as the Rows of an IDgvRowsContainer and keeps a static count
 * of relays for the current device type.
 */
using SYREDOR.Devices.Structures;
using System.Xml.Serialization;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.MR761Obr.OBRNEW.Configuration.Structures.RelayInd
{
    public class AllReleOutputStruct : StructBase, IDgvRowsContainer<ReleOutputStruct>
    {
        public const int RELAY_COUNT_CONST = 80;
        [Layout(0, Count = RELAY_COUNT_CONST)] private ReleOutputStruct[] _relays;

        /// <summary>
        /// This is static, so every instance shares one value, while the array still holds
        /// RELAY_COUNT_CONST entries.
        /// </summary>
        public static int CurrentCount { get; private set; }

        [XmlArray(ElementName = "Все_реле")]
        public ReleOutputStruct[] Rows
        {
            get { return this._relays; }
            set { this._relays = value; }
        }

        /// <summary>
        /// Sets CurrentCount from StringsConfigNew.DeviceType: 34, 66 or 58 for the three listed
        /// codes, and 34 for any other value.
        /// </summary>
        public static void SetDeviceRelaysType(string deviceType)
        {
            switch(StringsConfigNew.DeviceType)
            {
                case "T0N0D74R35":
                    CurrentCount = 34;
                    break;
                case "T0N0D106R67":
                    CurrentCount = 66;
                    break;
                case "T0N0D114R59":
                    CurrentCount = 58;
                    break;
                default:
                    CurrentCount = 34;
                    break;
            }
        }
    }
}
