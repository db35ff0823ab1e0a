namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// DioOutputSetup register. The code does not give the device numbers, so they follow
    /// declaration order.
    /// </summary>
    public enum DigitalOutputSetupEnum
    {
        FullyClosed,
        FullyOpen,
        InPosition,
        RemoteControlled
    }
}
