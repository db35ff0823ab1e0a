using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// Collects monitoring data from the actuator
    /// </summary>
    public class ReadMonitoringRegistersOperation : OperationBase<MonitoringData>
    {
        private readonly IRegisterDefinitions _regDefs;

        public ReadMonitoringRegistersOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        /// <summary>
        /// Each value is read through its own definition, because the Gen1 map does not keep them
        /// in one block. Any failed read returns false with valueRead left null.
        /// </summary>
        protected override bool ReadImplementation(IConnection connection, out MonitoringData valueRead, int millisecondsTimeout)
        {
            valueRead = null;
            ushort flags, digitalStatus, analogInput, normallyOpenState, normallyClosedState;
            uint closeCycles;
            if (!Read16BitRegister(connection, _regDefs.DiagnosticFlags.RegisterIndex, out flags, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.DInputStatus.RegisterIndex, out digitalStatus, millisecondsTimeout)
                || !Read32BitRegister(connection, _regDefs.CycleCount.RegisterIndex, out closeCycles, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.Ai.RegisterIndex, out analogInput, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.NormallyOpenState.RegisterIndex, out normallyOpenState, millisecondsTimeout)
                || !Read16BitRegister(connection, _regDefs.NormallyClosedState.RegisterIndex, out normallyClosedState, millisecondsTimeout))
                return false;

            var gen = (_regDefs is Gen1RegisterDefinitions) ? Gen.Gen1 : Gen.Gen2;
            valueRead = new MonitoringData()
                {
                    AlertStatuses = new AlertStatuses(flags, gen),
                    // Any non-zero value counts as the input being on.
                    DigitalStatus = digitalStatus != 0,
                    NumberOfCloseCycles = closeCycles,
                    AnalogInputControlValue = analogInput * _regDefs.Ai.RegisterToRealWorldScaleFactor,
                    NormallyOpenState = normallyOpenState,
                    NormallyClosedState = normallyClosedState,
                    Gen = gen,
                    // The code does not give the time unit of each generation; Gen1 is taken to
                    // count hours and Gen2 minutes.
                    UnitsAreHours = gen == Gen.Gen1
                };
            return true;
        }
    }
}
