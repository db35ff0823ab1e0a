/*
 * Mode-switch commands as ModbusDataAccess extension methods, each delegating to a fresh
 * ModeProtocolFunctions with a fixed 1000 ms timeout. The enter methods forward the caller's
 * message bytes as the command payload and the exit methods send none, and all four reduce the
 * reply to a success flag; ReadNumber instead returns the full response so its data bytes can be
 * decoded.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Modes
{
  public static class ModbusDataAccessModesExtension
  {
    public static bool EnterManufacturingMode(this ModbusDataAccess value, IConnection connection, byte[] message)
    {
      var mode = new ModeProtocolFunctions();
      return mode.EnterMode(connection, 1000, ModeProtocolCommand.EnterManufacturingMode, message);
    }

    /// <summary>
    /// The object argument is ignored; callers pass null.
    /// </summary>
    public static bool ExitManufacturingMode(this ModbusDataAccess value, IConnection connection, object unused)
    {
      var mode = new ModeProtocolFunctions();
      return mode.ExitMode(connection, 1000, ModeProtocolCommand.ExitManufacturingMode);
    }

    public static bool EnterConfigurationMode(this ModbusDataAccess value, IConnection connection, byte[] message)
    {
      var mode = new ModeProtocolFunctions();
      return mode.EnterMode(connection, 1000, ModeProtocolCommand.EnterConfigurationMode, message);
    }

    public static bool ExitConfigurationMode(this ModbusDataAccess value, IConnection connection, object unused)
    {
      var mode = new ModeProtocolFunctions();
      return mode.ExitMode(connection, 1000, ModeProtocolCommand.ExitConfigurationMode);
    }

    public static CustomModbusCommandResponse ReadNumber(this ModbusDataAccess value, IConnection connection)
    {
      var mode = new ModeProtocolFunctions();
      return mode.ReadValue(connection, 1000);
    }
  }
}
