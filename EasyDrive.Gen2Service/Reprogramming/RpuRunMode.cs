namespace EasyDrive.Gen2Service.Reprogramming
{
    /// <summary>
    /// Which firmware the RPU is running. RpuRunModeOperation maps the run mode register onto
    /// Application and Boot; Unknown is the value before or without a successful read.
    /// </summary>
    public enum RpuRunMode
    {
        Unknown,
        Application,
        Boot,
        Invalid
    }
}
