/*
 * Moves license quantities between the main and backup USB license dongles and the connected
 * device, and reads the device's licenses and their remaining minutes through operations taken
 * from the factory. Each transfer follows one pattern: confirm the source dongle can be read,
 * change a dongle quantity, run the next step, and if that step fails apply the opposite quantity
 * change. Dongle exceptions are shown to the user through the message service and returned as
 * false. Reading device licenses also updates two change-notifying properties about the
 * "Positioning" license.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using EasyDrive.Gen2Service.Licensing.Operations;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Services;
using EasyDrive.LicenseDongle;

namespace EasyDrive.Gen2Service.Licensing.Services
{
    public class LicensingService : System.ComponentModel.INotifyPropertyChanged
    {
        #region private instance variables

        private readonly OperationFactory _operationFactory;
        private readonly INumberGenerator _numberGenerator;
        private readonly ManufacturingDataService _manufacturingDataService;
        private readonly UserMessageService _userMessageService;
        private bool _positioningEnabled;
        private bool _positioningExpired;

        #endregion

        #region properties

        public bool PositioningEnabled
        {
            get => _positioningEnabled;
            // The setter returns early on an unchanged value, so PropertyChanged fires only on a
            // real change.
            private set
            {
                if (_positioningEnabled == value)
                {
                    return;
                }
                _positioningEnabled = value;
                OnPropertyChanged(nameof(PositioningEnabled));
            }
        }

        public bool PositioningExpired
        {
            get => _positioningExpired;
            private set
            {
                if (_positioningExpired == value)
                {
                    return;
                }
                _positioningExpired = value;
                OnPropertyChanged(nameof(PositioningExpired));
            }
        }

        #endregion

        #region construction

        public LicensingService(OperationFactory operationFactory, INumberGenerator numberGenerator, ManufacturingDataService manufacturingDataService, UserMessageService userMessageService)
        {
            _userMessageService = userMessageService;
            _manufacturingDataService = manufacturingDataService;
            _numberGenerator = numberGenerator;
            _operationFactory = operationFactory;
        }

        #endregion

        #region public methods

        /// <summary>
        /// Reads the licenses and then the expirations, and pairs them by index. Both reads must
        /// succeed, and there must be at least as many expirations as licenses. For example, 3
        /// licenses and 4 expirations copies the first three values, while 4 licenses and 3
        /// expirations returns false. On false the out array may still hold the read licenses, and
        /// the Positioning properties keep their old values.
        /// </summary>
        public bool TryViewLicenses(out EasyDriveLicense[] licenses, Int32 millisecondsTimeout)
        {
            var viewLicensesOperation = _operationFactory.GetOperation<ViewLicensesOperation, EasyDriveLicense[]>();
            var successRead = viewLicensesOperation.ExecuteRead(out licenses, millisecondsTimeout);
            
            uint[] minutesRemaining;
            var successExp = TryGetLicenseExpirations(out minutesRemaining);

            var successLic = licenses != null;
            var successRem = (minutesRemaining != null);
            var validLength = successRem && successLic && licenses.Length <= minutesRemaining.Length;
            var success = ((successRem && successLic && validLength) && successExp);
            if(!success)
                return false;

            for (var i = 0; i < licenses.Length; i++)
                licenses[i].MinutesRemaining = minutesRemaining[i];

            // If there are two Positioning licenses, one with minutes left and one at zero, both
            // properties become true.
            PositioningEnabled = licenses.Any(license => license.ApplicationName == "Positioning" && license.MinutesRemaining != 0);
            PositioningExpired = licenses.Any(license => license.ApplicationName == "Positioning" && license.MinutesRemaining == 0);
            return true;
        }

        public bool TryReadSerialNumber(out string serialNumber, LicenseUsbKey licenseUsbKey)
        {
            return (LicenseDongle.LicenseDongle.TryReadSerialNumber(out serialNumber, licenseUsbKey));
        }

        /// <summary>
        /// Checks that the source dongle can be read before each of the three steps. The steps are:
        /// build the copy, take the quantity off the dongle, then write the copy to the device.
        /// </summary>
        public bool TranferLicenseToValve(EasyDriveLicense license, uint quantityToMove, LicenseUsbKey sourceKey)
        {
            if (!LicenseKeyIsPresent(sourceKey))
            {
                return false;
            }

            var copyOfLicenseToSend = FetchCopyOfLicenseFromDongle(license, quantityToMove);

            if (!LicenseKeyIsPresent(sourceKey))
            {
                return false;
            }

            ChangeLicenseQuantityOnDongle(license, (int)(quantityToMove * -1), sourceKey);

            if (!LicenseKeyIsPresent(sourceKey))
            {
                return false;
            }

            var transferLicenseOperation = _operationFactory.GetOperation<TransferLicenseOperation, EasyDriveLicense> ();
            var success = transferLicenseOperation.ExecuteWrite(copyOfLicenseToSend, 3000);
            if (!success) ChangeLicenseQuantityOnDongle(license, (int)(quantityToMove), sourceKey);

            return success;
        }

        private EasyDriveLicense FetchCopyOfLicenseFromDongle(EasyDriveLicense license, uint quantityToMove)
        {
            // The copy carries the moved quantity, narrowed to ushort. It is stamped with the PCB
            // serial number, or 0 when there is no manufacturing data service.
            var copyOfLicenseToSend = license.CopyLicense((ushort)quantityToMove);
            copyOfLicenseToSend.DeviceSerialNumber = _manufacturingDataService == null? 0 :_manufacturingDataService.ManufacturingData.PcbSerialNumber;

            return copyOfLicenseToSend;
        }

        /// <summary>
        /// Returns one remaining-minutes value per license slot, with a 3000 ms timeout.
        /// TryViewLicenses relies on this to fill MinutesRemaining.
        /// </summary>
        public bool TryGetLicenseExpirations(out uint[] minutesRemaining)
        {
            var viewLicenseExpirationOperation = _operationFactory.GetOperation<ReadLicenseExpirationOperation, uint[]>();
            return viewLicenseExpirationOperation.ExecuteRead(out minutesRemaining, 3000);
        }

        /// <summary>
        /// Adds one license to the destination dongle first, then has the device transfer the
        /// license at the index. If the device read fails, the extra license is removed again.
        /// </summary>
        public bool TryTransferLicenseFromDevice(int index, LicenseUsbKey destinationUsbKey, EasyDriveLicense license)
        {
            var successInc = ChangeLicenseQuantityOnDongle(license, 1, destinationUsbKey);
            if(!successInc)
                return false;

            var bytes = _numberGenerator.GetNumber(2);

            // The cast is needed to set LicenseIndex and LicenseId before ExecuteRead.
            var operation = (TransferLicenseOperation)_operationFactory.GetOperation<TransferLicenseOperation, EasyDriveLicense>();
            operation.LicenseIndex = (byte)index;
            // The two generated bytes form a 16-bit ID, high byte first. For example, 0x12 and
            // 0x34 give 0x1234.
            operation.LicenseId = (ushort)((bytes[0] << 8) | bytes[1]);

            EasyDriveLicense license1;

            var success = operation.ExecuteRead(out license1, 3000);
            if (!success) ChangeLicenseQuantityOnDongle(license, -1, destinationUsbKey);

            return success;
        }

        /// <summary>
        /// licenses is set to null first, so it stays assigned when an exception is caught. A
        /// corrupted dongle (InvalidDataException) and any other exception each show their own
        /// message, and both return false.
        /// </summary>
        public bool TryGetLicensesFromKey(out EasyDriveLicense[] licenses, LicenseUsbKey usbKey)
        {
            licenses = null;
            try
            {
                return LicenseDongle.LicenseDongle.TryReadLicensesFromDongle(out licenses, usbKey);
            }
            catch (InvalidDataException)
            {
                _userMessageService.ShowUserMessage("Could not read license dongle. Dongle is corrupted.");
            }
            catch
            {
                _userMessageService.ShowUserMessage("Could not read license dongle.");
            }
            return false;
        }

        /// <summary>
        /// A positive quantity adds licenses to the dongle and a negative one removes them.
        /// Exceptions are turned into a user message and false, as in TryGetLicensesFromKey.
        /// </summary>
        public bool ChangeLicenseQuantityOnDongle(EasyDriveLicense license, int quantityPositiveOrNegative, LicenseUsbKey usbKey)
        {
            try
            {
                return LicenseDongle.LicenseDongle.ChangeLicenseQuantityOnDongle(license, quantityPositiveOrNegative, usbKey);
            }
            catch (InvalidDataException)
            {
                _userMessageService.ShowUserMessage("Could not read license dongle. Dongle is corrupted.");
            }
            catch
            {
                _userMessageService.ShowUserMessage("Could not read license dongle.");
            }
            return false;
        }

        public bool TransferLicenseBetweenKeys(EasyDriveLicense license, uint quantityToMove,
            LicenseUsbKey destinationKey)
        {
            // The source is always the other key. A Main destination reads from Backup, and any
            // other destination reads from Main.
            var sourceKey = (destinationKey == LicenseUsbKey.Main) ? LicenseUsbKey.Backup : LicenseUsbKey.Main;

            if (!LicenseKeyIsPresent(sourceKey))
            {
                return false;
            }

            // The source is decremented before the destination is incremented. For example, moving
            // 3 gives -3 on the source, then +3 on the destination. If the increment fails, 3 is
            // added back to the source.
            var successDec = ChangeLicenseQuantityOnDongle(license, -1*(int) quantityToMove, sourceKey);
            if (!successDec)
                return false;

            var success = ChangeLicenseQuantityOnDongle(license, (int) quantityToMove, destinationKey);
            if (!success)
                ChangeLicenseQuantityOnDongle(license, (int) quantityToMove, sourceKey);
            return success;
        }

        public bool SendSoftwareKey(string swLicenseKey)
        {
            var sendSWKeyOpeation = _operationFactory.GetOperation<TransferSoftwareLicenseOperation, byte[]>();
            // Each pair of hex characters becomes one byte in a 116-byte buffer. For example,
            // "A1B2" fills bytes 0xA1 and 0xB2 and leaves the rest zero. An odd-length string
            // makes Substring throw. More than 232 characters overruns the buffer.
            var bytes = new byte[116];
            for (var i = 0; i < swLicenseKey.Length; i += 2)
                bytes[i/2] = byte.Parse(swLicenseKey.Substring(i, 2), NumberStyles.HexNumber);

            return sendSWKeyOpeation.ExecuteWrite(bytes, 2000);
        }

        #endregion

        #region private methods

        /// <summary>
        /// A key counts as present when its licenses can be read. A failed read has already shown a
        /// user message.
        /// </summary>
        private bool LicenseKeyIsPresent(LicenseUsbKey usbKey)
        {
            EasyDriveLicense[] licenses;
            return TryGetLicensesFromKey(out licenses, usbKey);
        }

        #endregion

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps it from becoming null between the check and the
            // call if a subscriber detaches on another thread.
            var handler = PropertyChanged;
            handler?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
