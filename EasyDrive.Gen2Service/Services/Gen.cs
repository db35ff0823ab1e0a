namespace EasyDrive.Gen2Service.Services
{
    /// <summary>
    /// Generation of the connected actuator; Unknown until a connection check identifies it.
    /// </summary>
    public enum Gen
    {
        Unknown = 0,
        Gen1,
        Gen2
    }
}
