/*
 * Reads nine consecutive registers, starting at the RPU diagnostic fault flags register, and
 * parses them into RpuMonitoringData. A failed read, or any other register count, returns false
 * with null. Register 0 holds the alert flags and register 1 the digital output state. Registers 2
 * to 7 form three 32-bit counters, combined by the connection's endianness. Register 8 is the
 * incoming voltage in tenths.
 */
using System.Linq;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Operations
{
    /// <summary>
    /// Collects monitoring data from the RPU
    /// </summary>
    public class RpuReadMonitoringRegistersOperation : OperationBase<RpuMonitoringData>
    {
        /// <summary>
        /// This must match the indices 0 to 8 that ParseMainDataBlock reads.
        /// </summary>
        private const ushort RegisterCount = 9;
        
        private readonly IRegisterDefinitions _regDefs;

        public RpuReadMonitoringRegistersOperation(IRegisterDefinitions regDefs)
        {
            _regDefs = regDefs;
        }

        protected override bool ReadImplementation(IConnection connection, out RpuMonitoringData valueRead, int millisecondsTimeout)
        {
            return ReadData(connection, out valueRead, millisecondsTimeout);
        }

        private bool ReadData(IConnection connection, out RpuMonitoringData valueRead, int millisecondsTimeout)
        {
            valueRead = null;
            ushort[] regVals;

            bool retVal = true;
            
            ushort startAddr = _regDefs.RpuDiagnosticFaultFlags.RegisterIndex;
            // Because of short-circuit evaluation, the length is checked only after a successful
            // read.
            if (!ReadMultiple16BitRegisters(connection, startAddr, RegisterCount, out regVals, millisecondsTimeout) || regVals.Length != RegisterCount)
            {
                retVal = false;
            }
            else
            {
                // The connection's protocol settings must be ModbusProtocolSettings. For any other
                // type the as-cast gives null and this line throws.
                var conv = (connection.ProtocolSettings as ModbusProtocolSettings).Conversions;
                valueRead = ParseMainDataBlock(regVals, conv);
            }

            return retVal;
        }

        private RpuMonitoringData ParseMainDataBlock(ushort[] data, AlsaVel.Network.Conversions conversions)
        {
            bool isLittleEndian = conversions.IsLittleEndian;
            // Any nonzero register value counts as the output being on.
            var dosHigh = data[1] != 0;

            // The voltage register is in tenths, so 2305 becomes 230.5. The three counters are
            // widened into decimal properties.
            return new RpuMonitoringData()
                {
                    AlertStatuses = new RpuAlertStatuses(data[0]),
                    DOStatus = dosHigh,
                    TotalRunningTime    = To32BitRegister(data[2], data[3], isLittleEndian),
                    NumberOfPowerCycles = To32BitRegister(data[4], data[5], isLittleEndian),
                    NumberOfBackupOps   = To32BitRegister(data[6], data[7], isLittleEndian),
                    IncomingVoltage = data[8] * (0.1M),
                };

        }
    }


    /// <summary>
    /// This class holds the monitoring data read from the RPU module
    /// </summary>
    public class RpuMonitoringData
    {
        public RpuAlertStatuses AlertStatuses { get; set; }
        public bool DOStatus { get; set; }
        public decimal TotalRunningTime { get; set; }
        public decimal NumberOfPowerCycles { get; set; }
        public decimal NumberOfBackupOps { get; set; }
        public decimal IncomingVoltage { get; set; }
    }
}
