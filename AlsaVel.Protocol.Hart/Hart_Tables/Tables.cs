/*
 * Converts HART table enums to their numeric values and classifies response codes. Each ByteValue
 * passes the enum through Convert.ToByte, and each UInt16Value passes it through Convert.ToUInt16,
 * so an underlying value that does not fit the target type throws OverflowException instead of
 * wrapping. The status and flag classes call these ByteValue methods when they build or test bit
 * masks, and the real time clock request calls one when it stores a time set code. ResponseCode
 * also gets IsError and IsWarning, which split the codes from 1 to 127 between them.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;

namespace AlsaVel.Protocol.Hart.Hart_Tables
{
    public static class AddressTypeExtensionMethods
    {
        public static Byte ByteValue(this AddressType argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class DeviceVariableClassificationCodeExtensionMethods
    {
        public static Byte ByteValue(this DeviceVariableClassificationCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class DeviceVariableFamilyCodeExtensionMethods
    {
        public static Byte ByteValue(this DeviceVariableFamilyCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class ExtendedDeviceStatusExtensionMethods
    {
        public static Byte ByteValue(this ExtendedDeviceStatus argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class OperatingModeCodeExtensionMethods
    {
        public static Byte ByteValue(this OperatingModeCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class AnalogChannelSaturatedExtensionMethods
    {
        public static Byte ByteValue(this AnalogChannelSaturated argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class AnalogChannelFixedExtensionMethods
    {
        public static Byte ByteValue(this AnalogChannelFixed argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    /// <summary>
    /// HartStandardizedStatus0 ORs these values together with Aggregate to build its byte, and it
    /// ANDs them with that byte to read single bits.
    /// </summary>
    public static class StandardizedStatus0ExtensionMethods
    {
        public static Byte ByteValue(this StandardizedStatus0 argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class StandardizedStatus1ExtensionMethods
    {
        public static Byte ByteValue(this StandardizedStatus1 argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class StandardizedStatus2ExtensionMethods
    {
        public static Byte ByteValue(this StandardizedStatus2 argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class StandardizedStatus3ExtensionMethods
    {
        public static Byte ByteValue(this StandardizedStatus3 argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class RealTimeClockExtensionMethods
    {
        public static Byte ByteValue(this RealTimeClock argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class DeviceStatusExtensionMethods
    {
        public static Byte ByteValue(this FieldDeviceStatus argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class CommunicationStatusExtensionMethods
    {
        public static Byte ByteValue(this CommunicationStatus argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class SimulatedValueCodeExtensionMethods
    {
        public static Byte ByteValue(this SimulatedValueCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class StatusSimulationModeCodeExtensionMethods
    {
        public static Byte ByteValue(this StatusSimulationModeCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    /// <summary>
    /// SetRealTimeClockRequest.TimeSetCode calls this to store the chosen code in its _timeSetCode
    /// byte.
    /// </summary>
    public static class TimeSetCodeExtensionMethods
    {
        public static Byte ByteValue(this TimeSetCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }

    public static class ResponseCodeExtensionMethods
    {
        public static byte ByteValue(this ResponseCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
        /// <summary>
        /// Tests the code's byte against fixed ranges. Because &amp;&amp; binds tighter than ||,
        /// each pair of comparisons forms one inclusive range. For example, 9 falls in 9..13 and
        /// returns true, while 8 matches no range and returns false. Zero and every value above 127
        /// also return false.
        /// </summary>
        public static bool IsError(this ResponseCode argEnum)
        {
            var v = argEnum.ByteValue();
            return v >= 1 && v <= 7 ||
                   v >= 16 && v <= 23 ||
                   v >= 32 && v <= 64 ||
                   v >= 9 && v <= 13 ||
                   v == 15 ||
                   v == 28 ||
                   v == 29 ||
                   v >= 65 && v <= 95;
        }
        /// <summary>
        /// Covers the codes from 1 to 127 that IsError leaves out: 8, 14, 24..27, 30, 31 and
        /// 96..127, so the two methods never both return true. For example, 8 returns true here and
        /// false from IsError, while 0 and values of 128 and above return false from both.
        /// </summary>
        public static bool IsWarning(this ResponseCode argEnum)
        {
            var v = argEnum.ByteValue();
            return v >= 24 && v <= 27 ||
                   v >= 96 && v <= 111 ||
                   v == 8 ||
                   v == 14 ||
                   v == 30 ||
                   v == 31 ||
                   v >= 112 && v <= 127;
        }
    }
    public static class DeviceTypeExtensionMethods
    {
        /// <summary>
        /// Converts through Convert.ToUInt16 to give a two-byte value; an underlying value outside
        /// 0 to 65535 throws OverflowException.
        /// </summary>
        public static UInt16 UInt16Value(this DeviceType argEnum)
        {
            return Convert.ToUInt16(argEnum);
        }
    }
    public static class ExpandedCommandExtensionMethods
    {
        public static UInt16 UInt16Value(this ExpandedCommand argEnum)
        {
            return Convert.ToUInt16(argEnum);
        }
    }
    public static class FrameTypeExtensionMethods
    {
        public static Byte ByteValue(this FrameType argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class MasterAddressExtensionMethods
    {
        /// <summary>
        /// The byte from Convert.ToByte is widened to the UInt16 return type, so callers get a
        /// value from 0 to 255.
        /// </summary>
        public static UInt16 ByteValue(this MasterAddress argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class PhysicalLayerTypeExtensionMethods
    {
        public static Byte ByteValue(this PhysicalLayerType argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class PhysicalSignalingCodeExtensionMethods
    {
        public static Byte ByteValue(this PhysicalSignalingCode argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
    public static class CommandExtensionMethods
    {
        /// <summary>
        /// Gives the single-byte command number, and a Command value above 255 cannot pass
        /// Convert.ToByte. ExpandedCommand has its own UInt16Value for two-byte values.
        /// </summary>
        public static Byte ByteValue(this Command argEnum)
        {
            return Convert.ToByte(argEnum);
        }
    }
}
