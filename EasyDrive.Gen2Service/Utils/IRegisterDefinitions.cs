namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// The register map an operation is built with; Gen1, Gen2 and the RPU each implement it. A
    /// register a device does not have is given as 65535.
    /// </summary>
    public interface IRegisterDefinitions
    {
        /// <summary>
        /// Every map must implement every member, including registers it lacks (given as 65535).
        /// Adding a member means adding it to the Gen1, Gen2 and RPU maps.
        /// </summary>
        RegisterDefinition ModbusPositionCommand { get; }
        RegisterDefinition DigitalOutput { get; }
        RegisterDefinition ResetErrorCodes { get; }
        RegisterDefinition ActualPosition { get; }
        RegisterDefinition DiagnosticFlags { get; }
        RegisterDefinition DInputStatus { get; }
        RegisterDefinition CycleCount { get; }
        RegisterDefinition Ai { get; }
        RegisterDefinition NormallyOpenState { get; }
        RegisterDefinition NormallyClosedState { get; }
        RegisterDefinition SpanCalibrationCommand { get; }
        RegisterDefinition AnalogCalibrationMode { get; }
        RegisterDefinition AnalogCalibrationCommand { get; }
        RegisterDefinition AnalogCalibrationSetValue { get; }
        RegisterDefinition LossOfSignalPosition { get; }
        RegisterDefinition ModbusTimeout { get; }
        RegisterDefinition DualContactTimeout { get; }
        RegisterDefinition Deadband { get; }
        RegisterDefinition LowTravelCutoff { get; }
        RegisterDefinition AnalogOnOffClosePosition { get; }
        RegisterDefinition AnalogOnOffOpenPosition { get; }
        RegisterDefinition Analog420ClosePosition { get; }
        RegisterDefinition Analog420OpenPosition { get; }
        RegisterDefinition NumberOfRetries { get; }
        RegisterDefinition ControlType { get; }
        RegisterDefinition ControlMode { get; }
        RegisterDefinition ValveType { get; }
        RegisterDefinition CloseDirection { get; }
        RegisterDefinition Address { get; }
        RegisterDefinition DioSelection { get; }
        RegisterDefinition DioOutputSetup { get; }
        RegisterDefinition DioIntputSetup { get; }
        /// <summary>
        /// ValveSerNum, MotorSerNum and PcbSerNum each start a two-register value.
        /// ReadManufacturingRegistersOperation reads 32 bits from each.
        /// </summary>
        RegisterDefinition ValveSerNum { get; }
        RegisterDefinition MotorSerNum { get; }
        RegisterDefinition PcbSerNum { get; }
        /// <summary>
        /// The eight revision registers are read as 16 bits each.
        /// </summary>
        RegisterDefinition FlashMajor { get; }
        RegisterDefinition FlashMinor { get; }
        RegisterDefinition FlashMod { get; }
        RegisterDefinition FlashBuild { get; }
        RegisterDefinition BootMajor { get; }
        RegisterDefinition BootMinor { get; }
        RegisterDefinition BootMod { get; }
        RegisterDefinition BootBuild { get; }
        RegisterDefinition ResetFactoryDefaults { get; }
        RegisterDefinition ResetStats { get; }
        RegisterDefinition ProductType { get; }
        RegisterDefinition RunMode { get; }
        RegisterDefinition DeviceTag { get; }
        RegisterDefinition ControlMethod { get; }
        /// <summary>
        /// The Rpu members are separate definitions from Address, DeviceTag and the others, so each
        /// can carry its own index. RPU code reads these, not the actuator ones.
        /// </summary>
        RegisterDefinition RpuResetErrCodes { get; }
        RegisterDefinition RpuDiagnosticFaultFlags { get; }
        RegisterDefinition RpuPowerLossDetectTmo { get; }
        RegisterDefinition RpuAddress { get; }
        RegisterDefinition RpuDeviceTag { get; }
        RegisterDefinition RpuPcbSerialNum { get; }
        RegisterDefinition RpuBootMajorRev { get; }
        RegisterDefinition RpuResetDefaults { get; }
        RegisterDefinition RpuResetStatistics { get; }
        RegisterDefinition RpuProductType { get; }
        RegisterDefinition RpuRunMode { get; }
    }
}
