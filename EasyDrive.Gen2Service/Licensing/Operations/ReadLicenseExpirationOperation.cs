using AlsaVel.Network;
using EasyDrive.Gen2Service.Licensing.Services;
using EasyDrive.Gen2Service.Operations;

namespace EasyDrive.Gen2Service.Licensing.Operations
{
    /// <summary>
    /// Reads the minutes remaining for each licence slot, in slot order. On failure the array stays
    /// null.
    /// </summary>
    public class ReadLicenseExpirationOperation : OperationBase<uint[]>
    {
        protected override bool ReadImplementation(IConnection connection, out uint[] minutesRemaining, int millisecondsTimeout)
        {
            minutesRemaining = null;
            var response = ModbusDataAccess.ReadLicenseExpirations(connection, millisecondsTimeout);
            if (!response.WasSuccessful)
                return false;

            minutesRemaining = new uint[response.DataBytes.Length / 4];
            for (var i = 0; i < minutesRemaining.Length; i++)
                minutesRemaining[i] = response.DataBytes.GetUInt32(4 * i);
            return true;
        }
    }
}
