/*
 * Builds frames for custom function code 0x41 and sends them through CustomModbusCommandHelper.
 * The ModeProtocolCommand value is cast to the byte subcommand, while ReadValue uses subcommand 5
 * with an empty payload.
 */
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Modes {
  public class ModeProtocolFunctions
  {
    const int ModeFunctionCode = 0x41;

    public CustomModbusCommandResponse ReadValue(IConnection connection, int millisecondsTimeout)
    {
      byte[] header = new byte[0];
      millisecondsTimeout = 1000;
      return CustomModbusCommandHelper.SendCommand(connection, ModeFunctionCode, 5, header, millisecondsTimeout, 4);
    }

    /// <summary>
    /// The caller's message is sent as the payload exactly as given, and only WasSuccessful is kept
    /// from the reply.
    /// </summary>
    public bool EnterMode(IConnection connection, int millisecondsTimeout, ModeProtocolCommand modeCommand, byte[] message)
    {
      return
        CustomModbusCommandHelper.SendCommand(connection, ModeFunctionCode, (byte) modeCommand, message, millisecondsTimeout).WasSuccessful;
    }

    public bool ExitMode(IConnection connection, int millisecondsTimeout, ModeProtocolCommand modeCommand)
    {
      byte[] header = new byte[0];
      return
        CustomModbusCommandHelper.SendCommand(connection, ModeFunctionCode, (byte)modeCommand, header, millisecondsTimeout).WasSuccessful;
    }
  }
}
