/*
 * Holds the byte conversions for a chosen endianness and lists the valid Modbus device addresses.
 */
using System.Collections.Generic;
using System.Linq;
using AlsaVel.Network;

namespace AlsaVel.Protocol.Modbus
{
    public class ModbusProtocolSettings : IProtocolSettings
    {
        public Conversions Conversions { get; private set; }


        public ModbusProtocolSettings(Endian endianess)
        {
            Conversions = new Conversions(endianess);
        }


        /// <summary>
        /// Range(1, 247) yields 1 through 247 inclusive, and it is static, so it is the same for
        /// every settings object.
        /// </summary>
        public static IEnumerable<int> AvailableAddresses
        {
            get { return Enumerable.Range(1, 247); }
        }
    }
}
