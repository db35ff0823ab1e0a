/*
 * Converts an exception-code enum value to a byte; Convert.ToByte throws OverflowException for
 * values above 255.
 */
using System;

namespace AlsaVel.Protocol.Modbus
{
    public static class ModbusExceptionCodesExtensionMethods
    {
        public static byte ByteValue(this ModbusExceptionCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
}
