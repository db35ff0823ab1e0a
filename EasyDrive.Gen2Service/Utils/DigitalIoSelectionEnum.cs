namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// DioSelection register. The code does not give the device numbers, so they follow
    /// declaration order.
    /// </summary>
    public enum DigitalIoSelectionEnum
    {
        Input,
        Output
    }
}
