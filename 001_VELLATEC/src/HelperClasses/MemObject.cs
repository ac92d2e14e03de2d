/*
 * Represents one allocated range in a single MEMTYPE space, with its name, size and the last value
 * read back for it.
 */
namespace VELLATEC.HelperClasses
{
	class MemObject
	{
        public MEMTYPE    MemType
        {
            get;
            set;
        }

        public int      Addr
        {
            get;
            set;
        }

        public int      Size
        {
            get;
            set;
        }
        public string   Name
        {
            get;
            set;
        }

        public int      Value
        {
            get;
            set;
        }

        public MemObject(MEMTYPE mt, int addr, int size, string name)
		{
			MemType = mt;
            Addr = addr;
            Size = size;
            Name = name;
        }

		/// <summary>
		/// Tests [addr, addr+size) against [Addr, Addr+Size) as half-open ranges in the same type.
		/// Example: Addr 4, Size 2 covers 4 and 5; a query at 6 with size 1 is free, but one at 3
		/// with size 2 overlaps.
		/// </summary>
		public bool IsOccupied(MEMTYPE mt, int addr, int size)
		{
			if (mt != MemType) 
				return false;
			if (addr + size <= Addr) 
				return false;
			if (Addr + Size <= addr) 
				return false;
			return true;
        }
	}    
}
