/*
 * Holds a block of 128 journal records. It also builds the device address ranges they are read
 * from.
 */
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR550.Version2.SystemJournal.Structures
{
    public class SystemJournalStruct : StructBase
    {
        #region [Private fields]

        [Layout(0, Count = 128)] private SystemJournalRecordStruct[] _records;

        #endregion [Private fields]
        
        #region [Properties]

        public SystemJournalRecordStruct[] Records
        {
            get
            {
                return this._records;
            }
        }

        #endregion [Properties]

        public override object GetSlots(ushort start, bool slotArray, int slotLen)
        {
            int lenth = 128;
            Device.slot[] slt = new Device.slot[lenth];
            // Each slot spans start to start+8, matching the eight-word record. start then
            // advances by 16, so start 0 yields (0,8), (16,24), and so on.
            for (int i = 0; i < lenth; i++)
            {
                slt[i] = new Device.slot(start, (ushort)(start + 8));
                start += 16;
            }
            return slt;
        }
    }
}
