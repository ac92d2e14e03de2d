/*
 * Assigns address ranges for compiled logic in two separate spaces keyed by MEMTYPE: CODE holds
 * instruction blocks and DATA holds variables. Allocate places each new object at the first free
 * address, scanning from 0 against every object already listed. Objects are never removed one at a
 * time; only Clear removes them, all at once. Lookups find an object by address, or a DATA object
 * by name, which is how pin names become variable addresses. The UpdateVol methods copy a word
 * buffer read back from the device into each object's Value, using the object's address.
 */
using System.Collections.Generic;
using System.Linq;

namespace VELLATEC.HelperClasses
{
	class MemManager
	{
		/// <summary>
		/// Allocate only compares the start address against this bound, not the end of the range.
		/// </summary>
		const int MAX_ADDR = 0xFFFF;

		List<MemObject> memObjects = new List<MemObject>();

        public string DeviceName
        {
            get;
            set;
        }

        public double DeviceVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Привязка логики к девайсу и версии ПО
        /// </summary>
        /// <param name="deviceName"></param>
        /// <param name="version"></param>
        public void SetDeviceInfo(string deviceName, double version)
        {
            DeviceName = deviceName;
            DeviceVersion = version;
        }      
        
        /// <summary>
        /// Очистить список
        /// </summary>
        public void Clear()
        {
            memObjects.Clear();
        }

		/// <summary>
		/// Tries each start address from 0 upward and takes the first where no object of the same
		/// type overlaps. Example: with CODE objects at [0,3) and [3,8), a size-5 request overlaps
		/// at starts 0 to 7, so it gets 8. A zero-size request overlaps nothing that starts at or
		/// after its own start, so it always lands at 0. Returns null when nothing fits below
		/// MAX_ADDR.
		/// </summary>
		public MemObject Allocate(MEMTYPE mt, int size, string name)
		{
			int addr = 0; 
			while (addr < MAX_ADDR)
			{
				bool ok = memObjects.All(mo => !mo.IsOccupied(mt, addr, size));
				if (ok)
				{
					MemObject mo = new MemObject(mt, addr, size, name);
					memObjects.Add(mo);
                    
                    return mo;
				}

				++addr;
			}

			return null;
		}

        /// <summary>
        /// Returns the start address of the highest DATA object, not its end, and returns 0 when
        /// there are none. GetRamRequired adds 1 to this value.
        /// </summary>
        public int GetMaxRamAddress()
        {
            int maxAddr = 0;
            foreach (var item in memObjects)
            {
                if (item.MemType == MEMTYPE.DATA)
                {
                    if (item.Addr > maxAddr)
                    {
                        maxAddr = item.Addr;
                    }
                }
            }

            return maxAddr;            
        }

        /// <summary>
        /// Returns the first object whose range covers the single word at addr in that space, or
        /// null if none does.
        /// </summary>
        public MemObject FindObject(MEMTYPE mt, int addr)
		{
			return memObjects.FirstOrDefault(mo => mo.IsOccupied(mt, addr, 1));
		}

        /// <summary>
        /// Only DATA objects match, so a CODE block with the same name is never returned. If
        /// several objects share the name, the one added first wins.
        /// </summary>
        public MemObject FindObject(string str)
		{
			return memObjects.FirstOrDefault(mo => mo.Name == str &&
				mo.MemType == MEMTYPE.DATA);
		}

        /// <summary>
        /// Перечитывает буфер переменных
        /// </summary>
        /// <param name="buff"></param>
        public void DiskretUpdateVol(ushort[] buff)
        {
            // Unlike UpdateVol, this refreshes objects of every type, each reading the one buffer
            // word at its start address. Objects at or beyond buff.Length keep their old Value.
            foreach (var item in memObjects)
            {
                if (item.Addr < buff.Length)
                {
                    item.Value = buff[item.Addr];
                }
            }
        }


        /// <summary>
        /// Refreshes DATA objects only; an object whose address is at or past buff.Length keeps its
        /// previous Value.
        /// </summary>
        public void UpdateVol(ushort[] buff)
        {
            foreach (var item in memObjects)
            {
                if (item.Addr < buff.Length && item.MemType == MEMTYPE.DATA)
                {
                    item.Value = buff[item.Addr];
                }
            }
        }
       
	}
}
