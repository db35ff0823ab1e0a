/*
 * Exposes analog calibration requests as extension methods on ModbusDataAccess. Each call builds a
 * new AnalogCalibrationProtocolFunctions, passes a fixed 1000 ms timeout and returns the whole
 * AnalogCalibrationResponse, so checking success is left to the caller; the mda argument only
 * serves as the extension target.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.AnalogCalibration
{
  public static class ModbusDataAccessAnalogCalibrationExtensions
  {
    public static AnalogCalibrationResponse EnterCalibrationRequest(this ModbusDataAccess mda, IConnection connection)
    {
      var calibration = new AnalogCalibrationProtocolFunctions();
      return calibration.EnterCalibrationRequest(connection, 1000);
    }

    public static AnalogCalibrationResponse ExitCalibrationRequest(this ModbusDataAccess mda, IConnection connection)
    {
      var calibration = new AnalogCalibrationProtocolFunctions();
      return calibration.ExitCalibrationRequest(connection, 1000);
    }

    /// <summary>
    /// calibrateCommand and valueToSet are passed through unchanged.
    /// </summary>
    public static AnalogCalibrationResponse SetCalibration(this ModbusDataAccess mda,
                                                     IConnection connection, byte calibrateCommand, ushort valueToSet)
    {
      var calibration = new AnalogCalibrationProtocolFunctions();
      return calibration.SetCalibration(connection, 1000, calibrateCommand, valueToSet);
    }
  }
}
