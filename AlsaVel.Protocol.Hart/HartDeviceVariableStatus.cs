using System;
using System.CodeDom.Compiler;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    // Constructed Variable Type
    /// <summary>
    /// Device Variable Status
    /// </summary>
    public class HartDeviceVariableStatus
    {
        #region Mask values

        /// <summary>
        /// 192 is 0xC0, the top two bits, giving process data status values 0 to 3 once shifted
        /// right by 6.
        /// </summary>
        const byte processDataStatusMask = 192;
        const byte processDataStatusShift = 6;
        /// <summary>
        /// 48 is 0x30, bits 5 and 4, giving limit status values 0 to 3 once shifted right by 4.
        /// </summary>
        const byte limitStatusMask = 48;
        const byte limitStatusShift = 4;
        /// <summary>
        /// 8 is bit 3; 7 covers the low three bits for family-specific status 0 to 7. The four
        /// masks together fill the whole byte.
        /// </summary>
        const byte moreDeviceVariableStatusAvailableMask = 8;
        const byte deviceFamilySpecificStatusMask = 7;

        #endregion

        readonly byte _deviceVariableStatus;

        /// <summary>Null</summary>
        public HartDeviceVariableStatus(byte deviceVariableStatus)
        {
            _deviceVariableStatus = deviceVariableStatus;
        }

        /// <summary>
        /// Instance to assign single status value.
        /// </summary>
        /// <param name="processDataStatus">The Process Data Status</param>
        /// <param name="limitStatus">The Limit Status</param>
        /// <param name="moreDeviceVariableStatusAvailable">True or false for more status are available</param>
        /// <param name="deviceFamilySpecificStatus">The Device Family Specific Status</param>
        public HartDeviceVariableStatus(
            Hart_Tables.ProcessDataStatus processDataStatus,
            Hart_Tables.LimitStatus limitStatus, 
            bool moreDeviceVariableStatusAvailable, 
            byte deviceFamilySpecificStatus)
        {
            // Nothing is masked, so an input that is too wide spills into the neighbouring fields.
            // A deviceFamilySpecificStatus above 7 sets the upper bits. Example: process 3, limit
            // 1, more true, family 5 gives 192 + 16 + 8 + 5 = 221.
            _deviceVariableStatus = Convert.ToByte(
                 processDataStatus.ByteValue() << processDataStatusShift |
                 limitStatus.ByteValue() << limitStatusShift |
                 (moreDeviceVariableStatusAvailable ? moreDeviceVariableStatusAvailableMask : 0) |
                 deviceFamilySpecificStatus);
        }

        /// <summary>
        /// ByteValue
        /// </summary>
        /// <returns>Returns a Byte value of the Device Variable Status.</returns>
        public byte ByteValue()
        {
            return _deviceVariableStatus;
        }

        /// <summary>
        /// Process Data Status
        /// </summary>
        public Hart_Tables.ProcessDataStatus ProcessDataStatus
        {
            // Mask before shifting so that only the top two bits remain. For example, 221 gives
            // (221 & 192) >> 6 = 3.
            get { return (Hart_Tables.ProcessDataStatus)((_deviceVariableStatus & processDataStatusMask) >> processDataStatusShift); }
        }

        /// <summary>
        /// Limit Status
        /// </summary>
        public Hart_Tables.LimitStatus LimitStatus
        {
            // For example, 221 gives (221 & 48) >> 4 = 1.
            get { return (Hart_Tables.LimitStatus)((_deviceVariableStatus & limitStatusMask) >> limitStatusShift); }
        }

        /// <summary>
        /// More Device Variable Status Available
        /// </summary>
        public bool MoreDeviceVariableStatusAvailable
        {
            // Convert.ToBoolean of an int is true for any nonzero value, so the masked value 8
            // reads as true.
            get { return Convert.ToBoolean(_deviceVariableStatus & moreDeviceVariableStatusAvailableMask); }
        }

        /// <summary>
        /// Device Family Specific Status
        /// </summary>
        public byte DeviceFamilySpecificStatus
        {
            // Low three bits only; for example, 221 & 7 = 5.
            get { return Convert.ToByte(_deviceVariableStatus & deviceFamilySpecificStatusMask); }
        }
    }
}
