/*
 * Holds a fixed array of 24 Urov connection records, exposed as Rows for IDgvRowsContainer, plus a
 * static count of how many connections the current device model uses.
 */
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;
using SYREDOR.Forms.ValidatingClasses.New;

namespace SYREDOR.MR902.Big.Configuration.Structures.Urov
{
    public class AllUrovConnectionBigStruct : StructBase, IDgvRowsContainer<UrovConnectionNewStruct>
    {
        /// <summary>
        /// The array length stays 24 whatever the model; setting CurrentUrovConnectionCount does
        /// not resize it.
        /// </summary>
        private const int COUNT_MEMORY = 24;
        [Layout(0, Count =COUNT_MEMORY)]
        private UrovConnectionNewStruct[] ust;
        public static int CurrentUrovConnectionCount{ get; private set; }
        public static void SetDeviceConnectionsType(string type)
        {
            // Maps a model string to a count: T24N0D40R35, T24N0D24R51 and T24N0D32R43 give 8,
            // while T16N0D64R43 and any other string, including null, fall to 6.
            switch (type)
            {
                case "T16N0D64R43":
                    CurrentUrovConnectionCount = 6;
                    break;
                case "T24N0D40R35":
                    CurrentUrovConnectionCount = 8;
                    break;
                case "T24N0D24R51":
                    CurrentUrovConnectionCount = 8;
                    break;
                case "T24N0D32R43":
                    CurrentUrovConnectionCount = 8;
                    break;
                default:
                    CurrentUrovConnectionCount = 6;
                    break;
            }
        }
        public UrovConnectionNewStruct[] Rows
        {
            get { return this.ust; }
            set { this.ust = value; }
        }
    }
}
