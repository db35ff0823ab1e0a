using AlsaVel.Network;
using EasyDrive.Gen2Service.Licensing.Services;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.LicenseDongle;

namespace EasyDrive.Gen2Service.Licensing.Operations
{
    /// <summary>
    /// A write installs the licence on the device. A read releases the licence in slot
    /// LicenseIndex, tagged with LicenseId, and returns the released licence.
    /// </summary>
    public class TransferLicenseOperation : OperationBase<EasyDriveLicense>
    {
        public byte LicenseIndex { get; set; }

        public ushort LicenseId { get; set; }

        protected override bool WriteImplementation(IConnection connection, EasyDriveLicense license, int millisecondsTimeout)
        {
            return ModbusDataAccess.InstallLicense(connection, license, millisecondsTimeout);
        }

        protected override bool ReadImplementation(IConnection connection, out EasyDriveLicense license, int millisecondsTimeout)
        {
            license = null;
            var response = ModbusDataAccess.ReleaseLicense(connection, LicenseIndex, LicenseId, millisecondsTimeout);
            if (!response.WasSuccessful)
                return false;

            license = new EasyDriveLicense(response.DataBytes, LicenseIndex);
            return true;
        }
    }
}
