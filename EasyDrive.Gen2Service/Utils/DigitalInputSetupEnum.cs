namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// DioIntputSetup register. The code does not give the device numbers, so they follow
    /// declaration order.
    /// </summary>
    public enum DigitalInputSetupEnum
    {
        ReferenceOnly,
        Override
    }
}
