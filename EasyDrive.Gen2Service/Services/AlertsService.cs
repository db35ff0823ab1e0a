/*
 * Keeps a UI-bound collection of active device alerts in step with monitoring data, and shows or
 * dismisses user messages for a few alerts. Each PropertyChanged from the monitoring service feeds
 * the latest alert statuses into ProcessAlerts, which diffs them against ActiveAlerts, publishes
 * the new statuses, updates user messages, then applies the diff on the dispatcher captured at
 * construction. Inverted alerts get their message when absent from the active set rather than
 * present. A record of alerts already messaged prevents repeat messages and is emptied after each
 * valve connect; data invalidation empties the collection.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Utils;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDrive.Gen2Service.Services
{
    public class AlertsService : IDataInvalidatorClient, INotifyPropertyChanged, IAlertsService
    {
        #region Private Fields
        private readonly Dispatcher _dispatcher;
        private readonly IMonitoringDataService _monitoringDataService;
        private readonly IOperationWithReturn<object> _clearAlertsOperation;
        /// <summary>
        /// Known alerts flagged IsInverted; they are listed separately because an absent alert
        /// cannot be found by scanning the active set.
        /// </summary>
        private readonly List<Alert> _invertedAlerts;
        private readonly UserMessageService _userMessageService;
        /// <summary>
        /// Guards ActiveAlerts, which ProcessAlerts reads on the monitoring callback's thread while
        /// UpdateActiveAlerts and ClearAlertsObservableCollection change it on the dispatcher.
        /// </summary>
        private readonly object _collectionLock;
        /// <summary>
        /// Only these alerts ever produce user messages; the message text is also what is passed to
        /// dismiss it later.
        /// </summary>
        private readonly Dictionary<Alert, string> _alertsWithUserMessages;
        /// <summary>
        /// Used as a concurrent set of alerts whose message is currently shown; each value equals
        /// its key.
        /// </summary>
        private readonly ConcurrentDictionary<Alert, Alert> _alertsThatHaveBeenSentToUserMessageService;
        private AlertStatuses _alertStatuses;
        private ObservableCollection<Alert> _activeAlerts;
        #endregion


        #region Constructor
        public AlertsService(OperationFactory operationFactory,
                             IMonitoringDataService monitoringDataService, 
                             DataInvalidator dataInvalidator, UserMessageService userMessageService,
                             IValveConnectService valveConnectService)
        {
            _collectionLock = new object();
            _alertsWithUserMessages = new Dictionary<Alert, string>()
            {
                { Alert.AnalogSpanTooSmall, 
                    Gen2ServiceResources.AlertsService__alertsWithUserMessages__4_20mA_calibration_out_of_range__Close_and_Open_values_must_be_at_least_4mA_apart__Recalibrate_4_20mA_},
                { Alert.SystemCalibrated, 
                    Gen2ServiceResources.AlertsService__alertsWithUserMessages_Span_calibration_required__Valve_will_not_move_until_the_span_is_calibrated_},
                { Alert.UnrecoverableMemoryFault, 
                    Gen2ServiceResources.AlertsService__alertsWithUserMessages_System_Memory_Unrecoverable_Settings_no_longer_writable_ }
            };

            _alertsThatHaveBeenSentToUserMessageService = new ConcurrentDictionary<Alert, Alert>();

            dataInvalidator.Register(this);

            _userMessageService = userMessageService;

            _monitoringDataService = monitoringDataService;

            _clearAlertsOperation = operationFactory.GetOperation<ClearAlertsOperation, object>();
            valveConnectService.PostConnected += () => _alertsThatHaveBeenSentToUserMessageService.Clear();

            AlertStatuses = new AlertStatuses();
            ActiveAlerts = new ObservableCollection<Alert>();

            // Any property change, whatever its name, triggers a full re-evaluation of the current
            // alert statuses.
            monitoringDataService.PropertyChanged += (sender, args) =>
                                                     ProcessAlerts(monitoringDataService.MonitoringData.
                                                                       AlertStatuses);

            _invertedAlerts = Alert.KnownAlerts.Where(alert => alert.IsInverted).ToList();

            //We invoke commands on the dispatcher later on. At this point we assumme we are constructed on the UI thread.
            _dispatcher = Dispatcher.CurrentDispatcher;
        }
        #endregion


        #region Utils
        private void ProcessAlerts(AlertStatuses newAlertStatuses)
        {
            if (newAlertStatuses == null)
            {
                return;
            }

            //First snapshot the new and newly inactive alerts so they don't change while we use them
            List<Alert> newAlerts, newlyInactiveAlerts;
            lock (_collectionLock)
            {
                // Example: active {A,B} and new {B,C} give newAlerts {C} and newlyInactiveAlerts
                // {A}.
                newAlerts = newAlertStatuses.ActiveAlerts.Except(ActiveAlerts).ToList();
                newlyInactiveAlerts = ActiveAlerts.Except(newAlertStatuses.ActiveAlerts).ToList();
            }

            // Show runs before remove; both compare the full status set with the record of
            // messaged alerts, not with the diff.
            AlertStatuses = newAlertStatuses;
            ShowRequiredUserMessages(AlertStatuses);
            RemoveResolvedUserMessages(AlertStatuses);

            try
            {
                // Invoke blocks until the UI thread has applied the diff, since changes to the
                // ObservableCollection raise CollectionChanged to bound views.
                _dispatcher.Invoke(() => UpdateActiveAlerts(
                                             newAlerts,
                                             newlyInactiveAlerts));
            }
            catch
            {
                //Ignore errors.
            }
        }

        private void RemoveResolvedUserMessages(AlertStatuses alertStatuses)
        {
            // An alert counts as resolved when a non-inverted one is no longer active, or an
            // inverted one is active again.
            var resolvedNonInvertedAlerts = _alertsThatHaveBeenSentToUserMessageService.Keys.Where(alert => !alert.IsInverted).Where(
                                                    alert => !alertStatuses.ActiveAlerts.Contains(alert));

            var resolvedInvertedAlerts = _alertsThatHaveBeenSentToUserMessageService.Keys.Where(
                                                    alert => alert.IsInverted).Where(
                                                    alert => alertStatuses.ActiveAlerts.Contains(alert));

            var alertsToBeDismissed = resolvedNonInvertedAlerts.Union(resolvedInvertedAlerts);

            // The query lazily enumerates the concurrent dictionary's keys while TryRemove runs,
            // which ConcurrentDictionary enumeration tolerates.
            foreach (Alert alert in alertsToBeDismissed)
            {
                string userMessage = _alertsWithUserMessages[alert];
                _userMessageService.DismissUserMessage(userMessage);
                Alert outAlert;
                _alertsThatHaveBeenSentToUserMessageService.TryRemove(alert, out outAlert);
            }
        }

        private void ShowRequiredUserMessages(AlertStatuses alertStatuses)
        {
            // Non-inverted alerts need a message while active; inverted ones, taken from the known
            // list, need one while inactive.
            var nonInvertedAlertsToBeShown =
                alertStatuses.ActiveAlerts.Where(alert => !alert.IsInverted).Where(
                    alert => _alertsWithUserMessages.ContainsKey(alert));

            var invertedAlertsToBeShown =
                _invertedAlerts.Where(
                    alert => !alertStatuses.ActiveAlerts.Contains(alert)).Where(
                        alert => _alertsWithUserMessages.ContainsKey(alert));

            var alertsToBeShown = nonInvertedAlertsToBeShown.Union(invertedAlertsToBeShown);

            // Excluding recorded alerts means each message is shown once per trigger, until it is
            // dismissed or the record is emptied on reconnect.
            var newlyTriggeredAlerts = alertsToBeShown.Except(_alertsThatHaveBeenSentToUserMessageService.Keys);

            foreach (Alert alert in newlyTriggeredAlerts)
            {
                string userMessage = _alertsWithUserMessages[alert];
                _userMessageService.ShowUserMessage(userMessage);
                // Recording the alert lets RemoveResolvedUserMessages find and dismiss it later.
                _alertsThatHaveBeenSentToUserMessageService[alert] = alert;
            }
        }

        public void ReadAlertStatuses()
        {
            // Delegates with a 1000 ms value.
            this.ReadAlertStatuses(1000);
        }

        public void ReadAlertStatuses(int millisecondTimeout)
        {
            // Nothing is returned; this class picks up alert state only in the PropertyChanged
            // handler registered in the constructor.
            _monitoringDataService.ReadMonitoringData();
        }

        private void ClearAlertsObservableCollection()
        {
            if (ActiveAlerts == null) return;

            // InvalidateData sets the flag back to true after this runs, so the state after an
            // invalidation is true.
            DataInvalid = false;
            lock (_collectionLock)
            {
                // Removing item by item from a copy gives bound views one Remove notification per
                // alert, and the loop never changes the collection it enumerates.
                List<Alert> alertsCopy = ActiveAlerts.ToList();
                foreach (Alert alert in alertsCopy)
                {
                    ActiveAlerts.Remove(alert);
                }
            }
        }

        private void UpdateActiveAlerts(IEnumerable<Alert> newAlerts, IEnumerable<Alert> newlyInactiveAlerts)
        {
            lock (_collectionLock)
            {
                // Additions come before removals; the two lists are disjoint, so the order does
                // not change the result.
                foreach (Alert alert in newAlerts)
                {
                    ActiveAlerts.Add(alert);
                }

                foreach (Alert alert in newlyInactiveAlerts)
                {
                    ActiveAlerts.Remove(alert);
                }
            }
        }

        public bool ClearAlerts(int millisecondsTimeout)
        {
            // Writes the clear command with a null payload and returns the operation's success
            // flag.
            return _clearAlertsOperation.ExecuteWrite(null, millisecondsTimeout);
        }
        #endregion


        #region Public Properties
        public AlertStatuses AlertStatuses
        {
            get { return _alertStatuses; }
            private set
            {
                // Assigning the same instance again raises no notification.
                if (_alertStatuses == value) return;
                _alertStatuses = value;
                OnPropertyChanged("AlertStatuses");
            }
        }

        public ObservableCollection<Alert> ActiveAlerts
        {
            get { return _activeAlerts; }
            private set
            {
                if (_activeAlerts == value) return;
                _activeAlerts = value;
                OnPropertyChanged("ActiveAlerts");
            }
        }
        #endregion


        #region Implementation of IDataInvalidatorClient
        private bool _dataInvalid;

        public bool DataInvalid
        {
            get { return _dataInvalid; }
            private set
            {
                if (_dataInvalid == value) return;
                _dataInvalid = value;
                OnPropertyChanged("DataInvalid");
            }
        }

        public void InvalidateData()
        {
            // The check covers an invalidation before the dispatcher is captured, since
            // registration with the invalidator happens earlier in the constructor.
            if (_dispatcher != null)
            {
                // Runs synchronously on the UI thread so the collection is empty before
                // DataInvalid becomes true.
                _dispatcher.Invoke(new Action(ClearAlertsObservableCollection));
            }

            DataInvalid = true;
        }

        public void RefreshData()
        {
        }
        #endregion


        #region Implementation of INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local so an unsubscribe between the null check and the
            // call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }
}
