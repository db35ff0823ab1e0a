namespace EasyDrive.Gen2Service.Reprogramming
{
  /// <summary>
  /// Which firmware the valve is running. RunModeOperation maps the run mode register onto
  /// Application and Boot; Unknown is the value before or without a successful read.
  /// </summary>
  public enum RunMode
  {
    Unknown,
    Application,
    Boot,
    Invalid
  }
}
