/*
 * Resets the RPU to factory defaults by writing 1 to a reset register, then polling that register
 * until it reads 0 or a deadline passes. The write reports success only if both steps succeed.
 * Subclasses can override the register and the deadline. The object value passed to the write is
 * ignored. ModbusDataAccess must be assigned before use, which the operation factory does.
 */
using System;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations
{
    public class RpuResetFactoryDefaultsOperation : OperationBase<object>
    {
        protected const int _resetFactoryDefaultsTimeoutTimeMs = 1000;

        protected readonly IRegisterDefinitions _regDefs;

        public RpuResetFactoryDefaultsOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool WriteImplementation(IConnection connection, object unused, int millisecondsTimeout)
        {
            // The && short-circuits, so if the write fails no polling happens.
            return ResetFactoryDefaults(connection, millisecondsTimeout) &&
                ConfirmResetFactoryDefaultsComplete(connection, millisecondsTimeout);
        }

        private bool ResetFactoryDefaults(IConnection connection, int millisecondsTimeout)
        {
            var response = ModbusDataAccess.WriteRegister(connection, ResetRegister.RegisterIndex, 1, millisecondsTimeout);
            return response.WasSuccessful;
        }

        private bool ConfirmResetFactoryDefaultsComplete(IConnection connection, int millisecondsTimeout)
        {
            bool success = false;
            // The deadline comes from the overridable property. Until the register reads 0, it is
            // read again ten times a second.
            var timeout = DateTime.UtcNow + TimeSpan.FromMilliseconds(ResetFactoryDefaultsTimeoutTimeMs);
            // The deadline is checked only between attempts, so a slow final read can run past it.
            // A failed read is treated as not yet done and is tried again.
            while (!success && timeout > DateTime.UtcNow)
            {
                var readResponse = ModbusDataAccess.ReadRegister(connection, ResetRegister.RegisterIndex, 1, millisecondsTimeout);
                // The reset counts as done only when the read succeeds, returns at least one
                // value, and the first value is 0.
                success = readResponse.WasSuccessful && readResponse.RegisterValues != null && readResponse.RegisterValues.Count > 0 &&
                        readResponse.RegisterValues[0] == 0;
                // The sleep uses the constant rather than the virtual property, so raising the
                // deadline in a subclass adds attempts but keeps the same 100 ms gap.
                if (!success) System.Threading.Thread.Sleep(_resetFactoryDefaultsTimeoutTimeMs / 10);
            }
            return success;
        }

        /// <summary>
        /// This is the whole polling window in milliseconds, 1000 unless a subclass overrides it.
        /// </summary>
        protected virtual int ResetFactoryDefaultsTimeoutTimeMs
        {
            get { return _resetFactoryDefaultsTimeoutTimeMs; }
        }

        /// <summary>
        /// The register written and polled.
        /// </summary>
        protected virtual RegisterDefinition ResetRegister
        {
            get { return _regDefs.RpuResetDefaults; }
        }

    }
}
