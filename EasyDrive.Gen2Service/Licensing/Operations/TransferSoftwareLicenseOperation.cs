/*
 * Writes the software license bytes to the device through
 * ModbusDataAccess.TransferSwLicenseToDevice and returns that call's result as the write's
 * success.
 */
using AlsaVel.Network;
using EasyDrive.Gen2Service.Licensing.Services;
using EasyDrive.Gen2Service.Operations;

namespace EasyDrive.Gen2Service.Licensing.Operations
{
    public class TransferSoftwareLicenseOperation : OperationBase<byte[]>
    {
        protected override bool WriteImplementation(IConnection connection, byte[] swLicenseBytes, int millisecondsTimeout)
        {
            return ModbusDataAccess.TransferSwLicenseToDevice(connection, swLicenseBytes);
        }
    }
}
