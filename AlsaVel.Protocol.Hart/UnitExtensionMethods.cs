/*
 * Converts a Unit to its byte, throwing OverflowException outside 0–255.
 */
using System;

namespace AlsaVel.Protocol.Hart
{ 
    public static class UnitExtensionMethods
    {
        public static byte ByteValue(this Unit argEnum)
        {
            return Convert.ToByte(argEnum);
        }

    }
}
