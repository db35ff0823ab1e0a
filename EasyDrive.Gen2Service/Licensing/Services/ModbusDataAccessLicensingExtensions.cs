using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;
using EasyDrive.LicenseDongle;

namespace EasyDrive.Gen2Service.Licensing.Services
{
    /// <summary>
    /// Licensing requests, framed like the other custom commands: function code, command, data;
    /// the reply echoes both codes, then the ack byte and its data. The code does not give the
    /// licensing function code, the command bytes or the number of licence slots: 0x42 is the free
    /// code beside 0x41, 0x43 and 0x44, the commands follow declaration order from 1, and four
    /// slots fill one Modbus RTU reply. The device alone decides whether it takes a licence or key.
    /// </summary>
    public static class ModbusDataAccessLicensingExtensions
    {
        private const byte LicensingFunctionCode = 0x42;
        private const byte ViewLicensesCommand = 1;
        private const byte ReadLicenseExpirationsCommand = 2;
        private const byte InstallLicenseCommand = 3;
        private const byte ReleaseLicenseCommand = 4;
        private const byte TransferSwLicenseCommand = 5;
        private const int LicenseSlots = 4;

        /// <summary>
        /// The reply is what LicensingResponse parses: two count bytes, then one type byte and one
        /// licence record per slot.
        /// </summary>
        public static CustomModbusCommandResponse ViewLicenses(this ModbusDataAccess mda, IConnection connection, int millisecondsTimeout)
        {
            return CustomModbusCommandHelper.SendCommand(connection, LicensingFunctionCode, ViewLicensesCommand, new byte[0],
                millisecondsTimeout, 2 + LicenseSlots * (1 + EasyDriveLicense.BinarySize));
        }

        /// <summary>
        /// The reply holds the minutes remaining per slot, each a big-endian 32-bit value.
        /// </summary>
        public static CustomModbusCommandResponse ReadLicenseExpirations(this ModbusDataAccess mda, IConnection connection, int millisecondsTimeout)
        {
            return CustomModbusCommandHelper.SendCommand(connection, LicensingFunctionCode, ReadLicenseExpirationsCommand, new byte[0],
                millisecondsTimeout, LicenseSlots * 4);
        }

        public static bool InstallLicense(this ModbusDataAccess mda, IConnection connection, EasyDriveLicense license, int millisecondsTimeout)
        {
            return CustomModbusCommandHelper.SendCommand(connection, LicensingFunctionCode, InstallLicenseCommand, license.ToBinaryBlob(),
                millisecondsTimeout).WasSuccessful;
        }

        /// <summary>
        /// The payload is the slot index, then the id high byte first. The reply holds the released
        /// licence record.
        /// </summary>
        public static CustomModbusCommandResponse ReleaseLicense(this ModbusDataAccess mda, IConnection connection, byte licenseIndex, ushort licenseId, int millisecondsTimeout)
        {
            byte[] dataBytes = { licenseIndex, (byte)(licenseId >> 8), (byte)(licenseId & 0xFF) };
            return CustomModbusCommandHelper.SendCommand(connection, LicensingFunctionCode, ReleaseLicenseCommand, dataBytes,
                millisecondsTimeout, EasyDriveLicense.BinarySize);
        }

        /// <summary>
        /// Sends the software licence key bytes unchanged. Its caller gives no timeout, so 1000 ms is
        /// used.
        /// </summary>
        public static bool TransferSwLicenseToDevice(this ModbusDataAccess mda, IConnection connection, byte[] swLicenseBytes)
        {
            return CustomModbusCommandHelper.SendCommand(connection, LicensingFunctionCode, TransferSwLicenseCommand, swLicenseBytes,
                1000).WasSuccessful;
        }
    }
}
