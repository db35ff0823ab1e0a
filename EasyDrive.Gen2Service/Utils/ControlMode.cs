namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// Gen1 ControlMode register. The code does not give the device numbers, so they follow
    /// declaration order.
    /// </summary>
    public enum ControlMode
    {
        _4_20mA,
        SingleContact,
        DualContact,
        UnusedByModbus
    }
}
