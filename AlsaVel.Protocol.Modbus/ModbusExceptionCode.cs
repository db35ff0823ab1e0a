namespace AlsaVel.Protocol.Modbus
{
    /// <summary>
    /// Exception codes a device sends in an exception reply. Unknown and CommunicationTimeout are
    /// this library's own, at values no device sends.
    /// </summary>
    public enum ModbusExceptionCode : byte
    {
        Successful = 0,
        IllegalFunction = 1,
        IllegalDataAddress = 2,
        IllegalDataValue = 3,
        SlaveDeviceFailure = 4,
        Acknowledge = 5,
        SlaveDeviceBusy = 6,
        NegativeAcknowledge = 7,
        MemoryParityError = 8,
        GatewayPathUnavailable = 10,
        GatewayTargetDeviceFailedToRespond = 11,
        Unknown = 254,
        CommunicationTimeout = 255,
    }
}
