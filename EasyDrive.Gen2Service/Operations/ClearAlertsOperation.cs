/*
 * Clears device alerts by writing 1 to the ResetErrorCodes register, then polling that register
 * until the device sets it back to 0 or a time window ends. Polling runs only if the write
 * succeeded, and only a read of 0 counts as success.
 */
using System;
using System.Threading;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Operations
{
  public class ClearAlertsOperation : OperationBase<object>
  {
    protected const int _clearAlertsTimeoutTimeMs = 1000;

    readonly IRegisterDefinitions _regDefs;

    protected override bool WriteImplementation(IConnection connection, object unused, int millisecondsTimeout)
    {
      return
        RequestClearAlerts(connection, millisecondsTimeout)
        && ConfirmClearAlertsComplete(connection, millisecondsTimeout);
    }

    bool RequestClearAlerts(IConnection connection, int millisecondsTimeout)
    {
      var response =
        ModbusDataAccess.WriteRegister(connection, _regDefs.ResetErrorCodes.RegisterIndex, 0x1, millisecondsTimeout);
      return response.WasSuccessful;
    }

    /// <summary>
    /// Overridable polling window; the sleep between reads stays at 100 ms from the constant, so a
    /// 3000 ms override allows up to about 30 reads.
    /// </summary>
    protected virtual int ClearAlertsTimeoutTimeMs
    {
      get { return _clearAlertsTimeoutTimeMs; }
    }

    bool ConfirmClearAlertsComplete(IConnection connection, int millisecondsTimeout)
    {
      var success = false;
      var endTime = DateTime.UtcNow + TimeSpan.FromMilliseconds(ClearAlertsTimeoutTimeMs);
      // The deadline is tested before each read, so a window of 0 or less reads nothing and
      // returns false.
      while (!success && endTime > DateTime.UtcNow)
      {
        ReadHoldingRegistersResponse response =
          ModbusDataAccess.ReadRegister(connection, _regDefs.ResetErrorCodes.RegisterIndex, 0x1, millisecondsTimeout);

        success =
          response.WasSuccessful
          && response.RegisterValues != null
          && response.RegisterValues.Count > 0
          && response.RegisterValues[0] == 0;

        // Until the device has cleared the register, it is read again ten times a second.
        if (!success) Thread.Sleep(_clearAlertsTimeoutTimeMs / 10);
      }
      return success;
    }

    public ClearAlertsOperation(IRegisterDefinitions regDefs)
    {
      _regDefs = regDefs;
    }
  }
}
