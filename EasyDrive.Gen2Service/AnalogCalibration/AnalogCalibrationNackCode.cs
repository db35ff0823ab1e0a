namespace EasyDrive.Gen2Service.AnalogCalibration
{
    /// <summary>
    /// (Mirror of AnalogCalibrationManager.NackCode found in AnalogCalibration\Source\AnalogCalibration.c)
    /// </summary>
    public enum AnalogCalibrationNackCode : int
    {
        /// <summary>
        /// Failed to get a response from device
        /// </summary>
        NoResponse = -2,

        /// <summary>
        /// Something we didn't expect (should not happen!)
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// No error
        /// </summary>
        Ok = 0,

        /// <summary>
        /// The command we entered with does not exist 
        /// (Should not happen if we successfully decoded the Modbus Align message!)
        /// </summary>
        InvalidCalibrateCommand = 1,

        /// <summary>
        /// Not in the appropriate mode for this command
        /// </summary>
        IllegalModeChange = 2,

        /// <summary>
        /// 4-20mA input is disabled
        /// </summary>
        IllegalControlMethod = 3,
                        
        /// <summary>
        /// Physical calibration values provided are outside of expected range
        /// </summary>
        CalValuesOutOfExpectedRange = 4,
                        
        /// <summary>
        /// Physical zero / span are too close together
        /// </summary>
        CalSpanTooSmall = 5,

        /// <summary>
        /// Rs.CalibrationValue has a phyiscal value larger than a uint16_t
        /// </summary>
        SetValueOutOfRange = 6,
        
        /// <summary>
        /// The Modbus message associated with this align command did not pass validation
        /// </summary>
        InvaildModbusCommand = 7,
    }
}
