/*
 * Defines the two Modbus function codes used for requests, read holding registers (3) and write
 * multiple registers (16), plus a byte accessor.
 */
using System;

namespace AlsaVel.Protocol.Modbus
{
    public enum ModbusFunctionCode : byte
    {
        ReadHoldingRegisters = 3,
        WriteMultipleRegisters = 16,
    }

    public static class ModbusFunctionCodesExtensionMethods
    {
        public static byte ByteValue(this ModbusFunctionCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
}
