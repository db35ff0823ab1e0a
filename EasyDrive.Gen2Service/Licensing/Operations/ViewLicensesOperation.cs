using AlsaVel.Network;
using EasyDrive.Gen2Service.Licensing.Services;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.LicenseDongle;

namespace EasyDrive.Gen2Service.Licensing.Operations
{
    /// <summary>
    /// Reads the licences held by the device. Empty slots are dropped by LicensingResponse.
    /// </summary>
    public class ViewLicensesOperation : OperationBase<EasyDriveLicense[]>
    {
        protected override bool ReadImplementation(IConnection connection, out EasyDriveLicense[] licenses, int millisecondsTimeout)
        {
            var response = ModbusDataAccess.ViewLicenses(connection, millisecondsTimeout);
            // Without an acknowledged reply there is nothing to parse, and licenses stays null.
            var licensingResponse = new LicensingResponse(response.WasSuccessful ? response.DataBytes : null);
            licenses = licensingResponse.Licenses;
            return licensingResponse.Success;
        }
    }
}
