/*
 * Turns the reprogramming commands into ModbusDataAccess extension methods that return only
 * whether the device accepted each command. Each call creates a fresh protocol object and uses a
 * fixed 1000 ms timeout. The plain methods go through Gen2ReprogrammingProtocolFunctions, and the
 * Rpu-prefixed ones go through RpuReprogrammingProtocolFunctions with the same four steps.
 */
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.Reprogramming
{
  public static class ModbusDataAccessReprogrammingExtensions 
  {
    /// <summary>
    /// Sends subcommand 1 with an empty payload.
    /// </summary>
    public static bool EnterBoot(this ModbusDataAccess mda, IConnection connection) {
      var reprog = new Gen2ReprogrammingProtocolFunctions();
      var response = reprog.EnterBoot(connection, 1000);
      return response.WasSuccessful;
    }

    /// <summary>
    /// Sends subcommand 3 with the fixed erase payload.
    /// </summary>
    public static bool EraseFlash(this ModbusDataAccess mda, IConnection connection)
    {
      var reprog = new Gen2ReprogrammingProtocolFunctions();
      var response = reprog.EraseFlash(connection, 1000);
      return response.WasSuccessful;
    }
    
    /// <summary>
    /// The chunk comes first here but second in the protocol call; each call sends one chunk, so a
    /// whole image takes one call per chunk, as ProgramFlashOperation does.
    /// </summary>
    public static bool SendProgramChunk(this ModbusDataAccess mda, FirmwareImageDataChunk chunk, IConnection connection)
    {
      var reprog = new Gen2ReprogrammingProtocolFunctions();
      var response = reprog.SendImageChunk(chunk, connection, 1000);
      return response.WasSuccessful;
    }

    /// <summary>
    /// Sends subcommand 2 with an empty payload.
    /// </summary>
    public static bool ExitBoot(this ModbusDataAccess mda, IConnection connection) {
      var reprog = new Gen2ReprogrammingProtocolFunctions();
      var response = reprog.ExitBoot(connection, 1000);
      return response.WasSuccessful;
    }

    /// <summary>
    /// The RPU methods reduce the response to WasSuccessful in the same way.
    /// </summary>
    public static bool RpuEnterBoot(this ModbusDataAccess mda, IConnection connection)
    {
      var reprog = new RpuReprogrammingProtocolFunctions();
      var response = reprog.EnterBoot(connection, 1000);
      return response.WasSuccessful;
    }

    public static bool RpuEraseFlash(this ModbusDataAccess mda, IConnection connection)
    {
      var reprog = new RpuReprogrammingProtocolFunctions();
      var response = reprog.EraseFlash(connection, 1000);
      return response.WasSuccessful;
    }

    public static bool RpuSendProgramChunk(this ModbusDataAccess mda, FirmwareImageDataChunk chunk, IConnection connection)
    {
      var reprog = new RpuReprogrammingProtocolFunctions();
      var response = reprog.SendImageChunk(chunk, connection, 1000);
      return response.WasSuccessful;
    }

    public static bool RpuExitBoot(this ModbusDataAccess mda, IConnection connection)
    {
      var reprog = new RpuReprogrammingProtocolFunctions();
      var response = reprog.ExitBoot(connection, 1000);
      return response.WasSuccessful;
    }
  }
}
