/*
 * Provides one shared ModbusHashing instance, created once by a nested class's static field
 * initializer. It also supplies a factory that returns a new 16-bit ModbusHashFunction on every
 * call.
 */
namespace AlsaVel.Protocol.Modbus
{
    public class ModbusHashing : Hashing
    {
        // Implementaion - Singleton
        protected ModbusHashing()
        {
        }

        private class Nested
        {
            internal static readonly ModbusHashing Instance = new ModbusHashing();
        }

        public static ModbusHashing Instance { get { return Nested.Instance; } }

        // External API

        public HashFunction ModbusHashFunction()
        {
            return new ModbusHashFunction();
        }
    }
}
