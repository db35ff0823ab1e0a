namespace EasyDrive.Gen2Service.Modes
{
  /// <summary>
  /// Function 0x41 subcommands. The code does not give the device values: they follow declaration
  /// order from 1, so ReadValue's subcommand 5 comes next.
  /// </summary>
  public enum ModeProtocolCommand
  {
    EnterManufacturingMode = 1,
    ExitManufacturingMode = 2,
    EnterConfigurationMode = 3,
    ExitConfigurationMode = 4
  }
}
