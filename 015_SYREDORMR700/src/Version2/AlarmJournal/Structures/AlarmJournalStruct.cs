/*
 * Describes the alarm journal as 32 record structures and builds the slot list for reading them,
 * one slot per record.
 */
using SYREDOR.Devices;
using SYREDOR.Devices.Structures;
using SYREDOR.Devices.Structures.Attributes;

namespace SYREDOR.MR700.Version2.AlarmJournal.Structures
{
    /// <summary>
    /// Журнал аварий
    /// </summary>
    public class AlarmJournalStruct : StructBase
    {
        [Layout(0, Count = 32)] private AlarmJournalRecordStruct[] _records; 

        public AlarmJournalRecordStruct[] Records => _records;

        public override object GetSlots(ushort start, bool slotArray, int slotLength)
        {
            int count = 32;
            Device.slot[] slots = new Device.slot[count];
            for (int i = 0; i < count; i++)
            {
                // Each slot spans start to start + 28, matching the 28 laid-out fields of one
                // record.
                slots[i] = new Device.slot(start, (ushort)(start + 28));
                // Records sit 64 words apart, so start 0 gives slots at 0, 64, 128 and so on.
                start += 64;
            }
            return slots;
        }
    }
}
