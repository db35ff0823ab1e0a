using System.CodeDom.Compiler;
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    // Constructed Variable Type
    /// <summary>
    /// Device Variable Property Code.
    /// </summary>
    public class HartDeviceVariablePropertyCode
    {
        /// <summary>
        /// Holds the property flags as one byte. The constructors either take the raw byte or OR
        /// enum flags into it.
        /// </summary>
        private readonly byte _deviceVariablePropertyCode;

        /// <summary>Null</summary>
        /// <param name="deviceVariablePropertyCode"></param>
        public HartDeviceVariablePropertyCode(byte deviceVariablePropertyCode)
        {
            _deviceVariablePropertyCode = deviceVariablePropertyCode;
        }

        /// <summary>
        /// Instance to combine flag values.
        /// </summary>
        /// <param name="deviceVariablePropertyCodes">List of flag values to combine.</param>
        public HartDeviceVariablePropertyCode(params Hart_Tables.DeviceVariablePropertyCode[] deviceVariablePropertyCodes)
        {
            // Folds the flags together with bitwise OR, starting from zero. An empty argument list
            // gives 0, and duplicates have no effect. For example, 0x01 and 0x08 combine to 0x09.
            _deviceVariablePropertyCode =
                deviceVariablePropertyCodes.Aggregate((byte) 0,
                                                      (current, t) => (byte) (current | t.ByteValue()));
        }

        /// <summary>
        /// Instance to assign single flag value.
        /// </summary>
        /// <param name="deviceVariablePropertyCode">Single flag value.</param>
        public HartDeviceVariablePropertyCode(Hart_Tables.DeviceVariablePropertyCode deviceVariablePropertyCode)
        {
            // The single-value overload is picked before the params form when one flag is passed;
            // the result is the same.
            _deviceVariablePropertyCode = deviceVariablePropertyCode.ByteValue();
        }

        /// <summary>
        /// ByteValue
        /// </summary>
        /// <returns>Returns a Byte value of the Device Variable Property Code.</returns>
        public byte ByteValue()
        {
            return _deviceVariablePropertyCode;
        }

        /// <summary>
        /// No Not Calculated Variant, just Not Calculated
        /// </summary>
        public bool NotCalculated
        {
            // True when the NotCalculated bit is set; other bits do not affect it.
            get { return (_deviceVariablePropertyCode & Hart_Tables.DeviceVariablePropertyCode.NotCalculated.ByteValue()) != 0; }
        }
        /// <summary>
        /// Is Being Simulated Variant
        /// </summary>
        public bool IsBeingSimulated
        {
            // Independent of NotCalculated; both can be true at once.
            get { return (_deviceVariablePropertyCode & Hart_Tables.DeviceVariablePropertyCode.IsBeingSimulated.ByteValue()) != 0; }
        }
    }
}
