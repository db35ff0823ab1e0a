using System.CodeDom.Compiler;
using System.Linq;
using AlsaVel.Protocol.Hart.Hart_Tables;

namespace AlsaVel.Protocol.Hart
{
    // Constructed Variable Type
    /// <summary>
    /// Standardized Status 0
    /// </summary>
    public class HartStandardizedStatus0
    {
        /// <summary>
        /// Raw status byte, read flag by flag; HasStandardizedStatus0 reports whether any bit at
        /// all is set.
        /// </summary>
        private readonly byte _standardizedStatus0;

        /// <summary>Null</summary>
        /// <param name="standardizedStatus0"></param>
        public HartStandardizedStatus0(byte standardizedStatus0)
        {
            // No validation; every bit the device sends is kept.
            _standardizedStatus0 = standardizedStatus0;
        }

        /// <summary>
        /// Instance to combine Status values.
        /// </summary>
        /// <param name="standardizedStatus0Values">List of status values to combine.</param>
        public HartStandardizedStatus0(params Hart_Tables.StandardizedStatus0[] standardizedStatus0Values)
        {
            // An empty list gives 0, meaning no condition is reported.
            _standardizedStatus0 =
                standardizedStatus0Values.Aggregate((byte)0,
                                                    (current, t) => (byte)(current | t.ByteValue()));
        }

        /// <summary>
        /// Instance to assign single status0 value.
        /// </summary>
        /// <param name="standardizedStatus0">Single status0 value.</param>
        public HartStandardizedStatus0(Hart_Tables.StandardizedStatus0 standardizedStatus0)
        {
            // Same byte as the params form with one argument would give.
            _standardizedStatus0 = standardizedStatus0.ByteValue();
        }

        /// <summary>
        /// ByteValue
        /// </summary>
        /// <returns>Returns a Byte value of the Standardized Status 0.</returns>
        public byte ByteValue()
        {
            return _standardizedStatus0;
        }

        /// <summary>
        /// HasStandardizedStatus0
        /// </summary>
        public bool HasStandardizedStatus0 { get { return _standardizedStatus0 != 0; } }
        /// <summary>
        /// DeviceVariableSimulationActive
        /// </summary>
        public bool DeviceVariableSimulationActive
        {
            // Each property below tests one mask, so several conditions can be reported at once.
            get { return (_standardizedStatus0 & Hart_Tables.StandardizedStatus0.DeviceVariableSimulationActive.ByteValue()) != 0; }
        }
        /// <summary>
        /// NonVolatileMemoryDefect
        /// </summary>
        public bool NonVolatileMemoryDefect
        {
            // Tests the NonVolatileMemoryDefect mask, separate from the volatile memory flag
            // below.
            get { return (_standardizedStatus0 & Hart_Tables.StandardizedStatus0.NonVolatileMemoryDefect.ByteValue()) != 0; }
        }
        /// <summary>
        /// VolatileMemoryDefect
        /// </summary>
        public bool VolatileMemoryDefect
        {
            get { return (_standardizedStatus0 & Hart_Tables.StandardizedStatus0.VolatileMemoryDefect.ByteValue()) != 0; }
        }
        /// <summary>
        /// WatchdogResetExecuted
        /// </summary>
        public bool WatchdogResetExecuted
        {
            get { return (_standardizedStatus0 & Hart_Tables.StandardizedStatus0.WatchdogResetExecuted.ByteValue()) != 0; }
        }
        /// <summary>
        /// PowerSupplyConditionsOutOfRange
        /// </summary>
        public bool PowerSupplyConditionsOutOfRange
        {
            get { return (_standardizedStatus0 & Hart_Tables.StandardizedStatus0.PowerSupplyConditionsOutOfRange.ByteValue()) != 0; }
        }
        /// <summary>
        /// EnvironmentalConditionsOutOfRange
        /// </summary>
        public bool EnvironmentalConditionsOutOfRange
        {
            get { return (_standardizedStatus0 & Hart_Tables.StandardizedStatus0.EnvironmentalConditionsOutOfRange.ByteValue()) != 0; }
        }
        /// <summary>
        /// ElectronicDefect
        /// </summary>
        public bool ElectronicDefect
        {
            // True when the ElectronicDefect bit is set; the other flags do not affect it.
            get { return (_standardizedStatus0 & Hart_Tables.StandardizedStatus0.ElectronicDefect.ByteValue()) != 0; }
        }
        /// <summary>
        /// DeviceConfigurationLocked
        /// </summary>
        public bool DeviceConfigurationLocked
        {
            // Reads the lock bit only; nothing in this class stops a write.
            get { return (_standardizedStatus0 & Hart_Tables.StandardizedStatus0.DeviceConfigurationLocked.ByteValue()) != 0; }
        }
    }
}
