/*
 * Edits one RPU setting, the loss-detect timeout held as a ushort DiffableProperty, and shows the
 * RPU's DO status as an on/off value. The constructor seeds the timeout with 250, gets a
 * loss-detect operation from the RPU operation factory, and subscribes to the monitoring data
 * service. Every change on that service becomes a new status value. Pushing writes the working
 * timeout and reads it back; the read converts the device's decimal reply to ushort and compares
 * it with the edit. Invalidation only sets a flag, while a refresh accepts the device value over
 * any edit. ShowRpu follows the connected valve generation and is re-raised on each
 * PreviewConnected.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Properties;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class RpuConfigViewModel : IDiffablePropertyContainer, INotifyPropertyChanged, IRpuDataInvalidatorClient
    {
        /// <summary>
        /// Initial value for LossDetect, accepted in the constructor before any read from the
        /// device.
        /// </summary>
        private const ushort DefaultLossDetectTimeout = 250;
        private readonly PreferencesViewModel _preferencesViewModel;
        private readonly IOperationWithReturn<RpuMonitoringData> _rpuStatusOp;
        private readonly IOperationWithReturn<decimal> _rpuLossDetectOp;
        private readonly Dictionary<string, DisplayNameAndToolTip> _propertyDisplayNamesDictionary;
        private IValveConnectService _valveConnectService;

        private DiffableProperty<ushort> _LossDetect;
        /// <summary>
        /// Assigning a different instance also raises PushAction; assigning the same instance does
        /// nothing.
        /// </summary>
        public DiffableProperty<ushort> LossDetect
        {
            get { return _LossDetect; }
            set
            {
                if (_LossDetect == value)
                {
                    return;
                }

                _LossDetect = value;
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("LossDetect");
            }
        }

        /// <summary>
        /// Always Visible, so no change notice is ever raised for it.
        /// </summary>
        public Visibility RpuStatusVisibility
        {
            get { return Visibility.Visible; }
        }

        public Visibility RpuLossDetectVisibility
        {
            get { return Visibility.Visible; }
        }


        private string _RpuTitle;
        /// <summary>
        /// Compared ordinally; the constructor sets it to "RPU" and nothing shown changes it
        /// afterwards.
        /// </summary>
        public string RpuTitle
        {
            get { return _RpuTitle; }
            private set
            {
                if (string.Equals(_RpuTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                _RpuTitle = value;
                RaisePropertyChanged("RpuTitle");
            }
        }


        /// <summary>
        /// The Dictionary indexer throws KeyNotFoundException if OnOffDict has no entry for the
        /// current value. That value is 0 before any status change and afterwards 0 or 1.
        /// </summary>
        public string RpuStatusValueString { get { return OnOffDict[RpuStatusValue]; } }

        /// <summary>
        /// True if the RPU should be shown
        /// </summary>
        public bool ShowRpu
        {
            // False only when the connected valve is Gen1; any other generation shows the RPU.
            get { return ! (_valveConnectService.ConnectedValveGen == Gen.Gen1); }
        }


        /// <summary>
        /// Function to be called by the Push button
        /// </summary>
        public Func<bool> PushAction
        {
            get { return PushLossDetectConfiguration; }
        }

        /// <summary>
        /// Called by the Push button
        /// </summary>
        /// <returns>True if the value read back matches the working value.</returns>
        public bool PushLossDetectConfiguration()
        {
            // The ushort working value widens implicitly to decimal for the operation, and the
            // write result is not checked.
            _rpuLossDetectOp.ExecuteWrite(LossDetect.WorkingValue, MillisecondsTimeout);
            // Returns true only when the read-back value, cast to ushort, equals the working
            // value; otherwise the edit stays as a pending difference.
            return ReadRpuConfiguration();
        }

        private int _RpuStatusValue;
        public int RpuStatusValue
        {
            get { return _RpuStatusValue; }
            // Also raises RpuStatusValueString, because that string is looked up from this value.
            set
            {
                if (_RpuStatusValue == value)
                {
                    return;
                }

                _RpuStatusValue = value;
                RaisePropertyChanged("RpuStatusValueString");
                RaisePropertyChanged("RpuStatusValue");
            }
        }

        /// <summary>
        /// Read from the preferences on every call, so a changed timeout applies to the next
        /// operation.
        /// </summary>
        public int MillisecondsTimeout { get { return _preferencesViewModel.DefaultMillisecondsTimeout; } }

        /// <summary>
        /// Constructor for RpuConfigViewModel class.
        /// </summary>
        /// <param name="differencesService">The differences service.</param>
        /// <param name="monitoringDataService">The RPU monitoring data service.</param>
        /// <param name="operationFactory">The RPU operation factory.</param>
        /// <param name="dataInvalidator">The RPU data invalidator.</param>
        /// <param name="preferencesViewModel">The preferences supplying the timeout.</param>
        /// <param name="valveConnectService">The valve connection service.</param>
        public RpuConfigViewModel(DifferencesService differencesService,
            RpuMonitoringDataService monitoringDataService,
            RpuOperationFactory operationFactory,
            RpuDataInvalidator dataInvalidator,
            PreferencesViewModel preferencesViewModel,
            IValveConnectService valveConnectService)
        {
            _preferencesViewModel = preferencesViewModel;
            // The key matches the LossDetect property. The display name joins two resource strings
            // with ", ", and the tooltip comes from ToolTips.NotificationsView.
            _propertyDisplayNamesDictionary = new Dictionary<string, DisplayNameAndToolTip>
            {
                    {"LossDetect", new DisplayNameAndToolTip(RpuServiceResources.RpuConfigViewModel_RpuConfigViewModel_LossDetect + ", " + RpuServiceResources.RpuConfigViewModel_RpuConfigViewModel__s, ToolTips.NotificationsView)},
            };

            this.SetupDiffableProperties(differencesService);
            dataInvalidator.Register(this);

            _valveConnectService = valveConnectService;
            // Each PreviewConnected raises ShowRpu, so bindings re-read ConnectedValveGen for the
            // newly connecting valve.
            _valveConnectService.PreviewConnected += () => RaisePropertyChanged("ShowRpu");

            RpuTitle = "RPU";
            // Trace: WorkingValue starts at the ushort default 0, which is not 250, but the forced
            // accept sets both the working and original values to 250, leaving HasChanged false.
            // The false return is ignored.
            LossDetect.AcceptIfValueMatchesWorkingValue(DefaultLossDetectTimeout, true);

            _rpuStatusOp = operationFactory.GetOperation<RpuReadMonitoringRegistersOperation, RpuMonitoringData>();

            // This operation is typed decimal, so reads are cast to ushort in ReadConfig and
            // writes widen the ushort.
            _rpuLossDetectOp = operationFactory.GetOperation<LossDetectOperation, decimal>();
            // Runs for every PropertyChanged on the service, whatever the property name, and reads
            // MonitoringData.DOStatus afresh each time.
            monitoringDataService.PropertyChanged += (sender, args) => ProcessDoStatusChange(monitoringDataService.MonitoringData.DOStatus);
        }

        #region Private Methods

        private void ProcessDoStatusChange(bool newDoStatus)
        {
            // Trace: true gives 1 and false gives 0; the setter ignores a value equal to the
            // current one.
            RpuStatusValue = newDoStatus ? 1 : 0;
        }

        #endregion

        #region IDataInvalidatorClient Interface Implementation

        private bool _RpuDataInvalid;
        public bool RpuDataInvalid
        {
            get { return _RpuDataInvalid; }
            private set
            {
                if (_RpuDataInvalid == value)
                {
                    return;
                }

                _RpuDataInvalid = value;
                RaisePropertyChanged("RpuDataInvalid");
            }
        }

        public void InvalidateRpuData()
        {
            // Only sets the flag; LossDetect keeps its values, unlike the device-tag view models,
            // which also empty their tag here.
            RpuDataInvalid = true;
        }

        public void RefreshRpuData()
        {
            // Forced read, so the device value replaces any edit; the result is discarded.
            ReadConfig(true);
        }

        #endregion

        #region Read/Write Methods

        public bool ReadRpuConfiguration()
        {
            // Unforced, so a differing device value leaves the edit in place and returns false.
            return ReadConfig();
        }

        private bool ReadConfig(bool ignoreExistingValues = false)
        {
            decimal value;
            // A failed read returns false and leaves RpuDataInvalid and LossDetect untouched.
            bool result = _rpuLossDetectOp.ExecuteRead(out value, MillisecondsTimeout);

            if (result)
            {
                // Cleared on any successful read, before the value is compared.
                RpuDataInvalid = false;
                // The decimal-to-ushort cast truncates toward zero, so 250.9 becomes 250. It
                // throws OverflowException for values below 0 or above 65535, which is not caught
                // here. With ignoreExistingValues true, the value replaces both the working and
                // original values.
                result = LossDetect.AcceptIfValueMatchesWorkingValue((ushort)value, ignoreExistingValues);
            }
            return result;
        }


        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public Dictionary<string, DisplayNameAndToolTip> PropertyDisplayNamesDictionary { get { return _propertyDisplayNamesDictionary; } }

        /// <summary>
        /// Returns the dictionary shared through ValveConfigStrings rather than a per-instance one.
        /// </summary>
        public Dictionary<int, string> OnOffDict { get { return ValveConfigStrings.OnOffDict; } }
        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region Implementation of IDiffablePropertyContainer

        private ConcurrentBag<IDiffableProperty> _DiffableProperties;
        public ConcurrentBag<IDiffableProperty> DiffableProperties
        {
            get { return _DiffableProperties; }
            // Uses reference comparison, so only a different bag raises the notice.
            set
            {
                if (_DiffableProperties == value)
                {
                    return;
                }

                _DiffableProperties = value;
                RaisePropertyChanged("DiffableProperties");
            }
        }
        #endregion
    }
}
