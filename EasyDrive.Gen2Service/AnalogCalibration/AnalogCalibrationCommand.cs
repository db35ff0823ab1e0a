namespace EasyDrive.Gen2Service.AnalogCalibration
{
    /// <summary>
    /// CalibrateCommand reuses these numbers by cast, so renumbering a member here changes the
    /// values CalibrateCommand carries.
    /// </summary>
    public enum AnalogCalibrationCommand
    {
        /// <summary>
        /// No command, or command is invalid
        /// </summary>
        None = 0,

        /// <summary>
        /// Select the smaller of the two possible calibration values
        /// </summary>
        SetClose = 1, //  (aka, "Auto low")

        /// <summary>
        /// Select the larger of the two possible calibration values
        /// </summary>
        SetOpen = 2, //  (aka, "Auto high")

        /// <summary>
        /// Complete / accept the current value
        /// </summary>
        Done = 3,

        /// <summary>
        /// Cancel / reject the current value and revert to the previous value
        /// </summary>
        Cancel = 4,
    }
}
