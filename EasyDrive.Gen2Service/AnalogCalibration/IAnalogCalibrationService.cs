/*
 * Declares the calibration operations; each returns an AnalogCalibrationNackCode, where Ok means
 * success and other values give the reason it was refused.
 */
namespace EasyDrive.Gen2Service.AnalogCalibration
{
    // Command 124: Set 4-20mA Calibration Values

    public interface IAnalogCalibrationService
    {
        AnalogCalibrationNackCode EnterCalibration();

        AnalogCalibrationNackCode ExitCalibration();

        AnalogCalibrationNackCode SetClose(decimal value);

        AnalogCalibrationNackCode SetOpen(decimal value);

        AnalogCalibrationNackCode SetDone();

        AnalogCalibrationNackCode SetCancel();
    }
}
