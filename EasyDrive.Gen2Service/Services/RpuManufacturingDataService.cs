/*
 * Polls the RPU manufacturing registers through its periodic base (constructed with 1500) and
 * publishes each good read as ManufacturingData, with change notifications on it and on
 * ConnectionActive. A successful read clears the failure count, and a changed PCB serial number
 * invalidates data through the shared invalidator. On repeated failures a run-mode read decides
 * the outcome: Boot mode leaves everything as is, otherwise data are invalidated and the
 * connection is marked inactive. Firmware newer than the known version triggers a user message
 * once, and invalidation re-arms it.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Reprogramming;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDrive.Gen2Service.Services
{
    public class RpuManufacturingDataService : RpuPeriodicService
    {
        private readonly UserMessageService _userMessageService;
        private readonly RpuOperationFactory _operationFactory;
        private RpuManufacturingData _manufacturingData;
        public RpuManufacturingData ManufacturingData
        {
            get { return _manufacturingData; }
            set
            {
                if (_manufacturingData == value)
                    return;
                _manufacturingData = value;
                OnPropertyChanged("ManufacturingData");
            }
        }

        private const int FailsBeforeInvalidation = 2;
        private readonly RpuDataInvalidator _dataInvalidator;
        private readonly IOperationWithReturn<object> _resetFactoryDefaultsOperation;
        private readonly IOperationWithReturn<RpuRunMode> _runModeOperation;
        private bool _checkForUnsupportedFirmwareVersion = true;
        /// <summary>
        /// Only the first two entries (major, minor) take part in the support check.
        /// </summary>
        private readonly uint[] _mostModernKnownFirmwareVersion = new uint[] { 1, 0, 0, 20 };
        private bool _connectionActive;
        private bool _wasPreviouslyConnected;
        private int _consecutiveFails;
        public bool ConnectionActive
        {
            get { return _connectionActive; }
            set
            {
                if (_connectionActive == value)
                    return;
                _connectionActive = value;
                OnPropertyChanged("ConnectionActive");
            }
        }

        public RpuManufacturingDataService(RpuOperationFactory operationFactory, RpuServicePauser pauser, RpuDataInvalidator dataInvalidator, UserMessageService userMessageService) 
            : base(dataInvalidator, pauser, 1500)
        {
            _operationFactory = operationFactory;
            _userMessageService = userMessageService;
            ManufacturingData = new RpuManufacturingData();
            _dataInvalidator = dataInvalidator;
            _resetFactoryDefaultsOperation = operationFactory.GetOperation<RpuResetFactoryDefaultsOperation, object>();
            _runModeOperation = operationFactory.GetOperation<RpuRunModeOperation, RpuRunMode>();
        }

        protected override void DoWork()
        {
            RpuManufacturingData result;
            var operation = _operationFactory.GetOperation<RpuReadManufacturingRegistersOperation, RpuManufacturingData>();

            if (operation.ExecuteRead(out result, 350) && result != null)
            { 
                _wasPreviouslyConnected = true;
                // A FlashBuildRevision of zero counts as no earlier read, so the first real read
                // after the constructor's empty data does not invalidate.
                if (ManufacturingData != null && ManufacturingData.PcbSerialNumber != result.PcbSerialNumber && ManufacturingData.FlashBuildRevision != 0)
                {
                    // _wasPreviouslyConnected was just set true, so this invalidation always
                    // passes true.
                    CallInvalidateData();
                }
                ManufacturingData = result;
                if (_checkForUnsupportedFirmwareVersion)
                {
                    if (!DoesApplicationSupportTheValvesFirmwareVersion())
                        NotifyForUnknownFirmwareVersion();
                }
                ConnectionActive = true;
                _consecutiveFails = 0;
            }
            else if (_consecutiveFails < FailsBeforeInvalidation)
            {
                _consecutiveFails++;
            }
            else if (_consecutiveFails == FailsBeforeInvalidation)
            {
                // verify communication is not failed before invalidating session
                RpuRunMode runMode;
                // In Boot mode the counter stays at two, so every later failing poll repeats this
                // check. A failed run-mode read falls through to invalidation.
                if (_runModeOperation.ExecuteRead(out runMode, 1000) && runMode == RpuRunMode.Boot)
                    return;
                // The count moves to three, so later failures match neither branch until a success
                // or OnDataInvalidated sets it back to zero.
                _consecutiveFails++;
                // The invalidator still sees the old flag here, because the flag is cleared only
                // after this call.
                CallInvalidateData();
                _wasPreviouslyConnected = false;
                ConnectionActive = false;
            }
        }

        private void NotifyForUnknownFirmwareVersion()
        {
            // Cleared before the message so it shows once until OnDataInvalidated re-arms the
            // check.
            _checkForUnsupportedFirmwareVersion = false;
            _userMessageService.ShowUserMessage("The firmware on the RPU-100 is newer than the configuration tool. An updated version of the configuration tool may be required.");
        }

        private bool DoesApplicationSupportTheValvesFirmwareVersion()
        {
            var isFirmwareVersionSupported = true;
            if (ManufacturingData != null)
            {
                var fwVersion = new[]
                {
                    ManufacturingData.FlashMajorRevision, ManufacturingData.FlashMinorRevision,
                    ManufacturingData.FlashModRevision, ManufacturingData.FlashBuildRevision
                };
                if (_mostModernKnownFirmwareVersion[0] < fwVersion[0] ||
                    (_mostModernKnownFirmwareVersion[0] == fwVersion[0] &&
                     _mostModernKnownFirmwareVersion[1] < fwVersion[1]))
                {
                    isFirmwareVersionSupported = false;
                }
            }
            return isFirmwareVersionSupported;
        }

        private void CallInvalidateData()
        {
            _dataInvalidator.Invalidate(_wasPreviouslyConnected);
        }

        public void ResetFactoryDefaults(int millisecondsTimeout)
        {
            // The operation is created once in the constructor and is sent a null payload.
            _resetFactoryDefaultsOperation.ExecuteWrite(null, millisecondsTimeout);
        }

        public void ReadManufacturingData()
        {
            // Runs one poll on the caller's thread, with the same effects on the failure count,
            // connection state and invalidation.
            DoWork();
        }

        /// <summary>
        /// Resets the per-session state so the firmware check and the failure counting start fresh.
        /// </summary>
        protected override void OnDataInvalidated()
        {
            _checkForUnsupportedFirmwareVersion = true;
            _consecutiveFails = 0;
            base.OnDataInvalidated();
        }
    }
}
