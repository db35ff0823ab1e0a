/*
 * Gives the code as UInt16; Convert.ToUInt16 throws OverflowException outside 0 to 65535.
 */
using System;

namespace AlsaVel.Protocol.Hart.Hart_Tables
{
    public static class ManufacturerIdentificationCodeExtensionMethods
    {
        public static UInt16 UInt16Value(this ManufacturerIdentificationCode argEnum)
        {
            return Convert.ToUInt16(argEnum);
        }
    }
}
