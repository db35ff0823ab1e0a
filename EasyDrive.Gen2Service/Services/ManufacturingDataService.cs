/*
 * Polls the device's manufacturing registers and publishes the result and the connection state
 * through change-notified properties. It also decides when cached data must be invalidated. Each
 * DoWork cycle either accepts a fresh read, invalidating when the PCB serial number changes, or
 * counts a failure. After repeated failures outside boot mode it invalidates and marks the
 * connection inactive. One-shot flags make the default-serial and newer-firmware messages appear
 * once, and OnDataInvalidated re-arms them and clears the failure count.
 */
using System.Diagnostics.CodeAnalysis;
using EasyDrive.Gen2Service.Gen1Reprogramming;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Reprogramming;
using EasyDrive.Gen2Service.ViewModels;
using EasyDrive.Modbus;

namespace EasyDrive.Gen2Service.Services
{
    public class ManufacturingDataService : PeriodicService
    {
        /// <summary>
        /// Counts 0 and 1 only increment, so the third consecutive failed read (count 2) is the one
        /// that may invalidate.
        /// </summary>
        private const int FailsBeforeInvalidation = 2;
        private readonly DataInvalidator _dataInvalidator;
        private readonly IOperationWithReturn<object> _resetFactoryDefaultsOperation;
        private readonly IOperationWithReturn<RunMode> _runModeOperation;
        /// <summary>
        /// Passed to the invalidator. It is set true on each good read and false after a
        /// failure-driven invalidation.
        /// </summary>
        private bool _wasPreviouslyConnected;
        private int _consecutiveFails;
        private readonly UserMessageService _userMessageService;
        private readonly OperationFactory _operationFactory;
        private readonly IGen1ReprogrammingService _gen1ReprogrammingService;
        private ManufacturingData _manufacturingData;

        public ManufacturingData ManufacturingData
        {
            get => _manufacturingData;
            set
            {
                // Notification fires only when a different object is assigned; changes inside the
                // same instance raise nothing.
                if (ReferenceEquals(_manufacturingData, value)) return;
                _manufacturingData = value;
                OnPropertyChanged("ManufacturingData");
            }
        }

        private bool _connectionActive;

        public bool ConnectionActive
        {
            get => _connectionActive;
            set
            {
                if (_connectionActive == value) return;
                _connectionActive = value;
                OnPropertyChanged("ConnectionActive");
            }
        }
        
        /// <summary>
        /// Cleared when the matching message is shown and set again by OnDataInvalidated.
        /// </summary>
        private bool _checkForDefaultSerialNumber = true;
        private bool _checkForUnsupportedFirmwareVersion = true;
        /// <summary>
        /// Newest known firmware as major, minor, mod, build; only the first two entries are
        /// compared.
        /// </summary>
        private readonly uint[] _mostModernKnownFirmwareVersion = { 1, 1, 0, 8 };

        public ManufacturingDataService(OperationFactory operationFactory, ServicePauser pauser, DataInvalidator dataInvalidator, UserMessageService userMessageService, IGen1ReprogrammingService gen1ReprogrammingService) : base(dataInvalidator, pauser, 1500)
        {
            _gen1ReprogrammingService = gen1ReprogrammingService;
            _operationFactory = operationFactory;
            _userMessageService = userMessageService;
            ManufacturingData = new ManufacturingData();
            _dataInvalidator = dataInvalidator;
            _resetFactoryDefaultsOperation = operationFactory.GetOperation<ResetFactoryDefaultsOperation, object>();
            _runModeOperation = operationFactory.GetOperation<RunModeOperation, RunMode>();
        }

        protected override void DoWork()
        {
            ManufacturingData manufacturingData;
            // A null result is treated the same as a failed read.
            var readManufacturingRegistersOperation = _operationFactory.GetOperation<ReadManufacturingRegistersOperation, ManufacturingData>();
            if (readManufacturingRegistersOperation.ExecuteRead(out manufacturingData, 250) && manufacturingData != null)
            {
                _wasPreviouslyConnected = true;

                // A different PCB serial number means the connected board changed, so old data is
                // invalidated before the new read replaces it. This is skipped while the held
                // data's FlashBuildRevision is 0.
                if (ManufacturingData != null && ManufacturingData.PcbSerialNumber != manufacturingData.PcbSerialNumber && ManufacturingData.FlashBuildRevision != 0)
                {
                    CallInvalidateData();
                }

                ManufacturingData = manufacturingData;

                if (_checkForDefaultSerialNumber)
                {
                    if (ManufacturingData.ValveSerialNumber == 0)
                        NotifyForDefaultSerialNumber();
                }

                if (_checkForUnsupportedFirmwareVersion)
                {
                    if (!DoesApplicationSupportTheValvesFirmwareVersion())
                        NotifyForUnknownFirmwareVersion();
                }

                ConnectionActive = true;
                _consecutiveFails = 0;
            }
            else
            {
                // Once the count is past the threshold (3), neither branch matches. Later failures
                // then do nothing until a success or OnDataInvalidated resets the count.
                if (_consecutiveFails < FailsBeforeInvalidation)
                {
                    _consecutiveFails++;
                }
                else if (_consecutiveFails == FailsBeforeInvalidation)
                {
                    RunMode runMode;
                    // A device in boot mode, or a Gen1 device in boot, is not treated as lost.
                    // Returning leaves the count at 2, so these checks repeat on every later
                    // failure.
                    if (_runModeOperation.ExecuteRead(out runMode, 1000) && runMode == RunMode.Boot)
                        return;

                    if (_gen1ReprogrammingService.ConnectedToGen1InBoot())
                        return;

                    // Incrementing first moves the count past the threshold, so this runs once per
                    // outage. The invalidation still sees the connected flag as true, because it
                    // is cleared only afterwards.
                    _consecutiveFails++;
                    CallInvalidateData();

                    _wasPreviouslyConnected = false;
                    ConnectionActive = false;
                }
            }
        }
        
        private void NotifyForUnknownFirmwareVersion()
        {
            _checkForUnsupportedFirmwareVersion = false;
            _userMessageService.ShowUserMessage("The firmware on the actuator is newer than the configuration tool. An updated version of the configuration tool may be required.");
        }

        private bool DoesApplicationSupportTheValvesFirmwareVersion()
        {
            var isValveFirmwareVersionSupported = true;

            // Only Gen2 valves are checked; any other generation, or missing data, counts as
            // supported.
            if (_operationFactory.ConnectedValveGen == Gen.Gen2 && ManufacturingData != null)
            {
                var currFirmwareVersion = new uint[] { ManufacturingData.FlashMajorRevision, ManufacturingData.FlashMinorRevision, ManufacturingData.FlashModRevision, ManufacturingData.FlashBuildRevision };

                if (_mostModernKnownFirmwareVersion[0] < currFirmwareVersion[0] || (_mostModernKnownFirmwareVersion[0] == currFirmwareVersion[0] && _mostModernKnownFirmwareVersion[1] < currFirmwareVersion[1]))
                {
                    isValveFirmwareVersionSupported = false;
                }
            }

            return isValveFirmwareVersionSupported;
        }

        private void NotifyForDefaultSerialNumber()
        {
            // The flag is cleared for every generation, but only Gen2 valves get the message.
            _checkForDefaultSerialNumber = false;

            if (_operationFactory.ConnectedValveGen == Gen.Gen2)
                _userMessageService.ShowUserMessage(Gen2ServiceResources.ManufacturingDataService_NotifyForDefaultSerialNumber_The_valve_serial_number_has_not_been_set__To_set_the_serial_number__use_the_Advanced_button_in_the_System_tab_);
        }

        private void CallInvalidateData()
        {
            _dataInvalidator.Invalidate(_wasPreviouslyConnected);
        }
        

        public void ResetFactoryDefaults(int millisecondsTimeout)
        {
            _resetFactoryDefaultsOperation.ExecuteWrite(null, millisecondsTimeout);
        }

        //helper function to manually read manufacturing data for cases where access is needed outside the polling interval of the service.
        public void ReadManufacturingData()
        {
            // Runs on the caller's thread and updates the same state as a periodic cycle,
            // including the failure count.
            DoWork();
        }

        protected override void OnDataInvalidated()
        {
            // Re-arms both one-shot checks and restarts failure counting, so the next connection
            // is handled as new.
            _checkForUnsupportedFirmwareVersion = true;
            _checkForDefaultSerialNumber = true;
            _consecutiveFails = 0;
            base.OnDataInvalidated();
        }
    }
}
