/*
 * Base for Modbus addresses, binding the Modbus protocol name to a given network name.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Modbus
{
    public abstract class ModbusAddress : Address
    {
        protected ModbusAddress(string networkName)
            : base(ModbusProtocol.ModbusProtocolName, networkName)
        {
        }
    }
}
