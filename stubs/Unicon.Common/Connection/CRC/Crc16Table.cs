// Stand-in for part of the outside library Unicon.Common (no registry serves it): the Modbus CRC16
// lookup table behind CRC16.CalcCrcFast.
namespace Unicon.Common.Connection.CRC
{
    public static class Crc16Table
    {
        /// <summary>CRC16 (polynomial 0xA001 reflected, start 0xFFFF) of every byte value.</summary>
        public static readonly ushort[] Table = Build();

        private static ushort[] Build()
        {
            ushort[] table = new ushort[256];
            for (int i = 0; i < 256; i++)
            {
                ushort crc = (ushort)i;
                for (int b = 0; b < 8; b++)
                {
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
                }
                table[i] = crc;
            }
            return table;
        }
    }
}
