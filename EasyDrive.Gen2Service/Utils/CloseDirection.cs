namespace EasyDrive.Gen2Service.Utils
{
    /// <summary>
    /// CloseDirection register: 0 is clockwise and 1 counter-clockwise, the two raw values
    /// CloseDirectionOperation accepts.
    /// </summary>
    public enum CloseDirection
    {
        CW,
        CCW
    }
}
