/*
 * Values Modbus combines with NetworkEnabled to pick serial RTU, Modbus TCP framing, or raw RTU
 * frames on a socket.
 */
namespace SYREDOR.MBServer
{
    public enum ModbusType
    {
        ModbusRtu=0,
        ModbusTcp,
        ModbusOnTcp
    }
}
