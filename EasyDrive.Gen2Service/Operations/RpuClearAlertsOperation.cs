/*
 * Clears alerts by writing 1 to the reset-error-codes register, then reading that register until
 * the device sets it back to 0 or a deadline passes. The value passed to a write is ignored.
 */
using System;
using System.Threading;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Operations
{
	public class RpuClearAlertsOperation : OperationBase<object>
	{
		protected const int _clearAlertsTimeoutTimeMs = 1000; 
        
        private readonly IRegisterDefinitions _regDefs;

        public RpuClearAlertsOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool WriteImplementation(IConnection connection, object unused, int millisecondsTimeout)
		{
            // The && short-circuits, so polling starts only after the request write succeeds, and
            // both steps must succeed.
            return RequestClearAlerts(connection, millisecondsTimeout) && ConfirmClearAlertsComplete(connection, millisecondsTimeout);
        }

        private bool RequestClearAlerts(IConnection connection, int millisecondsTimeout)
	    {
            const ushort valueToWrite = 1;
            return ModbusDataAccess.WriteRegister(connection, _regDefs.RpuResetErrCodes.RegisterIndex, valueToWrite, millisecondsTimeout).WasSuccessful;
        }
        private bool ConfirmClearAlertsComplete(IConnection connection, int millisecondsTimeout)
	    {
            bool clearAlertsComplete = false;
            // The deadline comes from the overridable property, but each read uses the caller's
            // timeout, so the whole wait can run past the deadline by one read and one pause.
            DateTime timeout = DateTime.UtcNow + TimeSpan.FromMilliseconds(ClearAlertsTimeoutTimeMs);
            while (!clearAlertsComplete && timeout > DateTime.UtcNow)
            {
                const ushort numRead = 1;
                ReadHoldingRegistersResponse response = ModbusDataAccess.ReadRegister(connection, _regDefs.RpuResetErrCodes.RegisterIndex, numRead, millisecondsTimeout: millisecondsTimeout);
                // A failed read, a null or empty register list, or any non-zero value counts as
                // not yet complete.
                clearAlertsComplete = response.WasSuccessful && response.RegisterValues != null && response.RegisterValues.Count > 0 && response.RegisterValues[0] == 0;
                // Until the device has cleared the register, it is read again ten times a second.
                if (!clearAlertsComplete) Thread.Sleep(_clearAlertsTimeoutTimeMs / 10);
            }
            return clearAlertsComplete;
        }

	    /// <summary>
	    /// Overriding this changes only the deadline; the pause between reads stays tied to the
	    /// constant.
	    /// </summary>
	    protected virtual int ClearAlertsTimeoutTimeMs
	    {
            get
            {
                return _clearAlertsTimeoutTimeMs;
            }
	    } 
	}
}
