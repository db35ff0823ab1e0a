/*
 * Describes a 16-bit hash function and returns a new ModbusHasher on each request, so separate
 * hashing runs never share a hasher instance.
 */
using AlsaVel.Network;

namespace AlsaVel.Protocol.Modbus
{
    class ModbusHashFunction : HashFunction
    {
        public override int Bits()
        {
            return 16;
        }

        public override Hasher NewHasher()
        {
            return new ModbusHasher();
        }
    }
}
