using System;
using System.Threading;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Operations
{
  /// <summary>
  /// Writes 1 to SpanCalibrationCommand, then polls until the device reads it back as 0. The
  /// written value is ignored. False means the calibration did not finish within the window.
  /// </summary>
  public class SpanCalibrationOperation : OperationBase<object>
  {
    /// <summary>
    /// The code does not give how long a span calibration takes; the valve is given one minute.
    /// </summary>
    protected const int _spanCalibrationTimeoutTimeMs = 60000;
    protected const int _pollIntervalMs = 1000;

    readonly IRegisterDefinitions _regDefs;

    public SpanCalibrationOperation(IRegisterDefinitions regDefs)
    {
      _regDefs = regDefs;
    }

    protected override bool WriteImplementation(IConnection connection, object unused, int millisecondsTimeout)
    {
      return
        RequestSpanCalibration(connection, millisecondsTimeout)
        && ConfirmSpanCalibrationComplete(connection, millisecondsTimeout);
    }

    bool RequestSpanCalibration(IConnection connection, int millisecondsTimeout)
    {
      var response =
        ModbusDataAccess.WriteRegister(connection, _regDefs.SpanCalibrationCommand.RegisterIndex, 0x1, millisecondsTimeout);
      return response.WasSuccessful;
    }

    bool ConfirmSpanCalibrationComplete(IConnection connection, int millisecondsTimeout)
    {
      var success = false;
      var endTime = DateTime.UtcNow + TimeSpan.FromMilliseconds(_spanCalibrationTimeoutTimeMs);
      while (!success && endTime > DateTime.UtcNow)
      {
        Thread.Sleep(_pollIntervalMs);
        ReadHoldingRegistersResponse response =
          ModbusDataAccess.ReadRegister(connection, _regDefs.SpanCalibrationCommand.RegisterIndex, 0x1, millisecondsTimeout);

        success =
          response.WasSuccessful
          && response.RegisterValues != null
          && response.RegisterValues.Count > 0
          && response.RegisterValues[0] == 0;
      }
      return success;
    }
  }
}
