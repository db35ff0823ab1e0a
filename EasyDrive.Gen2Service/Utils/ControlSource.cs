namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// Gen1 ControlSource register. The code does not give the device numbers, so they follow
    /// declaration order.
    /// </summary>
    public enum ControlSource
    {
        Local,
        Modbus
    }
}
