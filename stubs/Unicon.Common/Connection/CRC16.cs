// Stand-in for Unicon.Common.Connection.CRC16 from the outside library Unicon.Common (no registry serves it).
using Unicon.Common.Connection.CRC;

namespace Unicon.Common.Connection
{
    public static class CRC16
    {
        /// <summary>
        /// Modbus CRC16 of the first len bytes, returned with the byte sent first in the high byte:
        /// the frame ends with HIBYTE(crc), LOBYTE(crc). For 01 03 00 00 00 0A this gives 0xC5CD.
        /// </summary>
        public static ushort CalcCrcFast(byte[] data, int len)
        {
            ushort crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc = (ushort)((crc >> 8) ^ Crc16Table.Table[(crc ^ data[i]) & 0xFF]);
            }
            return (ushort)((crc << 8) | (crc >> 8));
        }
    }
}
