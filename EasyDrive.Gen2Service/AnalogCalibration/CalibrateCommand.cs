namespace EasyDrive.Gen2Service.AnalogCalibration
{
    /// <summary>
    /// Calibration Command values for 4-20mA calibration. 
    /// Equalivalent of Set 4-20mA Calibration Values (calibrate) (124) Command 
    /// </summary>
    public enum CalibrateCommand
    {
        /// <summary>
        /// 0x0001, Select the smaller of the two possible calibration values (aka, "Auto low")
        /// </summary>
        SetClose = (int)AnalogCalibrationCommand.SetClose,

        /// <summary>
        ///  0x0002, Select the larger of the two possible calibration values (aka, "Auto high")
        /// </summary>
        SetOpen = (int)AnalogCalibrationCommand.SetOpen,

        /// <summary>
        /// 0x0003, Complete / accept the current value
        /// </summary>
        SetDone = (int)AnalogCalibrationCommand.Done,

        /// <summary>
        /// 0x0004, Cancel / reject the current value and revert to the previous value
        /// </summary>
        SetCancel = (int)AnalogCalibrationCommand.Cancel,
    }
}
