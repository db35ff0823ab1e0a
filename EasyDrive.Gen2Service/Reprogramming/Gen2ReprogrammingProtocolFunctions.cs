/*
 * Builds frames for custom function code 0x44: subcommand 1 enters boot, 2 exits boot, 3 erases
 * flash and 4 carries one image chunk. Each method returns the helper's full response and uses the
 * caller's timeout.
 */
using AlsaVel.Network;

namespace EasyDrive.Gen2Service.Reprogramming
{
  public class Gen2ReprogrammingProtocolFunctions
  {
    const int ReprogrammingFunctionCode = 0x44;

    public CustomModbusCommandResponse EnterBoot(IConnection connection, int millisecondsTimeout)
    {
      //send command
      byte[] header = new byte[0];
      return CustomModbusCommandHelper.SendCommand(connection, ReprogrammingFunctionCode, 1, header, millisecondsTimeout);
    }

    public CustomModbusCommandResponse ExitBoot(IConnection connection, int millisecondsTimeout) {
      //send command
      byte[] header = new byte[0];
      return CustomModbusCommandHelper.SendCommand(connection, ReprogrammingFunctionCode, 2, header, millisecondsTimeout);
    }

    /// <summary>
    /// The erase payload is a fixed four-byte sequence, sent as is.
    /// </summary>
    public CustomModbusCommandResponse EraseFlash(IConnection connection, int millisecondsTimeout) {
      //Hard code erase chip flash command for Gen2
      byte[] eraseMessage = new byte[] { 0x1B, 0xAD, 0xB0, 0x02 };
      //send command
      return CustomModbusCommandHelper.SendCommand(connection, ReprogrammingFunctionCode, 3, eraseMessage, millisecondsTimeout);
    }

    public CustomModbusCommandResponse SendImageChunk(FirmwareImageDataChunk chunk, IConnection connection, int millisecondsTimeout){
      var data = new byte[5 + chunk.Data.Length];

      // The address is placed most-significant byte first, so a 32-bit 0x00001234 on a
      // little-endian host starts the payload with 00 00 12 34.
      var dataAddress = System.BitConverter.GetBytes(chunk.Address);
      if (System.BitConverter.IsLittleEndian)
        dataAddress = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Reverse(dataAddress));

      System.Array.Copy(dataAddress, data, 4);

      // Length is a byte, so one chunk carries at most 255 data bytes; it must not exceed
      // Data.Length, or Array.Copy throws.
      data[4] = chunk.Length;
      System.Array.Copy(chunk.Data, 0, data, 5, chunk.Length);

      return CustomModbusCommandHelper.SendCommand(connection, ReprogrammingFunctionCode, 4, data, millisecondsTimeout);
    }
  }
}
