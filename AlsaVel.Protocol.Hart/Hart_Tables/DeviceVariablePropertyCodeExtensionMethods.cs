/*
 * Converts the property code to a byte with Convert.ToByte, which throws OverflowException outside
 * 0–255.
 */
using System;

namespace AlsaVel.Protocol.Hart.Hart_Tables
{
    public static class DeviceVariablePropertyCodeExtensionMethods
    {
        public static byte ByteValue(this DeviceVariablePropertyCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }

    }
}
