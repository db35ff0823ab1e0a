/*
 * Keeps an observable list of active RPU alerts in step with the monitoring data, and turns chosen
 * alerts into user messages. Each change notification from the monitoring service runs
 * ProcessAlerts. ProcessAlerts compares the new alert statuses with ActiveAlerts, shows or
 * dismisses messages, then applies the changes on the dispatcher thread captured in the
 * constructor. A shared lock guards ActiveAlerts between that thread and the thread sending
 * notifications. Invalidation clears the list on the dispatcher and raises RpuDataInvalid.
 * Inverted alerts signal a problem when they are absent from the active list, so their message
 * logic runs the other way.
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
    public class RpuAlertsService : IRpuDataInvalidatorClient, INotifyPropertyChanged, IRpuAlertsService
    {
        private readonly Dispatcher _dispatcher;
        private readonly IRpuMonitoringDataService _monitoringDataService;
        private readonly IOperationWithReturn<object> _clearAlertsOperation;
        private readonly List<Alert> _invertedAlerts;
        private readonly UserMessageService _userMessageService;

        private readonly object _collectionLock = new object();

        /// <summary>
        /// Only alerts listed here ever get a user message, and the message text itself is the
        /// handle later passed to DismissUserMessage.
        /// </summary>
        private readonly Dictionary<Alert, string> _alertsWithUserMessages = new Dictionary<Alert, string>
        {
            {Alert.RpuOverCurrentProtectionActive, RpuServiceResources.RpuAlertsService__alertsWithUserMessages__Rpu_Over_Current_Protection_Active__Over_current_detected_and_ouput_disabled_ }
        };
        /// <summary>
        /// Used as a set of alerts whose message is currently shown; the value just repeats the
        /// key.
        /// </summary>
        private readonly ConcurrentDictionary<Alert, Alert> _alertsThatHaveBeenSentToUserMessageService = new ConcurrentDictionary<Alert, Alert>();

        public RpuAlertsService(RpuOperationFactory operationFactory, IRpuMonitoringDataService monitoringDataService,
            RpuDataInvalidator dataInvalidator, UserMessageService userMessageService, IValveConnectService valveConnectService)
        {
            dataInvalidator.Register(this);
            _userMessageService = userMessageService;
            _monitoringDataService = monitoringDataService;
            _clearAlertsOperation = operationFactory.GetOperation<RpuClearAlertsOperation, object>();
            // Forgetting what was sent on each connection lets every message be shown again after
            // a reconnect, even one shown before; messages still on screen are not dismissed here.
            valveConnectService.PostConnected += () => _alertsThatHaveBeenSentToUserMessageService.Clear();
            AlertStatuses = new RpuAlertStatuses();
            ActiveAlerts = new ObservableCollection<Alert>();
            // Any property change reprocesses the whole alert status, whatever property name the
            // event carries.
            monitoringDataService.PropertyChanged += (sender, args) => ProcessAlerts(monitoringDataService.MonitoringData.AlertStatuses);
            // Cached once so each pass only scans the inverted alerts for ones that have gone
            // missing.
            _invertedAlerts = Alert.KnownAlerts.Where(alert => alert.IsInverted).ToList();

            // Captured from the constructing thread, so that thread must own ActiveAlerts and keep
            // a running dispatcher.
            this._dispatcher = Dispatcher.CurrentDispatcher;
        }

        private void ProcessAlerts(RpuAlertStatuses newAlertStatuses)
        {
            if (newAlertStatuses == null) { return; }
            // Both differences are taken against the old list before AlertStatuses is replaced,
            // under the lock the dispatcher thread holds while it changes the list.
            List<Alert> newAlerts, newlyInactiveAlerts;
            lock (_collectionLock)
            {
                newAlerts = newAlertStatuses.ActiveAlerts.Except(ActiveAlerts).ToList();
                newlyInactiveAlerts = ActiveAlerts.Except(newAlertStatuses.ActiveAlerts).ToList();
            }
            AlertStatuses = newAlertStatuses;
            // Showing runs before removal, and both read the replaced AlertStatuses, so a message
            // shown and resolved in the same status cannot both happen.
            ShowRequiredUserMessages(AlertStatuses);
            RemoveResolvedUserMessages(AlertStatuses);
            try
            {
                // Invoke blocks until the list is updated, so notifications are applied to
                // ActiveAlerts one at a time in order.
                _dispatcher.Invoke(() => UpdateActiveAlerts(newAlerts, newlyInactiveAlerts));
            }
            catch
            {
                // Method above may get invoked after dispatcher is shut down. Ignore the exception.
            }
            
        }

        private void RemoveResolvedUserMessages(RpuAlertStatuses alertStatuses)
        {
            // An inverted alert is resolved once it appears in the active list again; a normal one
            // is resolved once it disappears.
            var invertedAlertsToRemoveDueToResolution = _alertsThatHaveBeenSentToUserMessageService.Keys.Where(alert => alert.IsInverted && alertStatuses.ActiveAlerts.Contains(alert));
            var nonInvertedAlertsToRemoveDueToResolution = _alertsThatHaveBeenSentToUserMessageService.Keys.Where(alert => !alert.IsInverted && !alertStatuses.ActiveAlerts.Contains(alert));

            var resolvedAlerts = nonInvertedAlertsToRemoveDueToResolution.Union(invertedAlertsToRemoveDueToResolution);
            foreach (var resolvedAlert in resolvedAlerts)
            {
                // Lookup cannot miss, because ShowRequiredUserMessages only records alerts that
                // have an entry in the message table.
                string userMessage = _alertsWithUserMessages[resolvedAlert];
                _userMessageService.DismissUserMessage(userMessage);
                _alertsThatHaveBeenSentToUserMessageService.TryRemove(resolvedAlert, out Alert dummy);
            }
        }

        private void ShowRequiredUserMessages(RpuAlertStatuses alertStatuses)
        {
            var activeAlertsWithUserMessages = alertStatuses.ActiveAlerts.Where(alert => !alert.IsInverted).Where(alert => _alertsWithUserMessages.ContainsKey(alert));
            var invertedAlertsWithUserMessages = _invertedAlerts.Where(alert => !alertStatuses.ActiveAlerts.Contains(alert)).Where(alert => _alertsWithUserMessages.ContainsKey(alert));
            // Excluding already-sent alerts shows each message once: if over-current protection
            // stays active across two reads, the first read shows the message and the second skips
            // it.
            var alertsWithUserMessagesToShow = activeAlertsWithUserMessages.Union(invertedAlertsWithUserMessages).Except(_alertsThatHaveBeenSentToUserMessageService.Keys);
            foreach (Alert alert in alertsWithUserMessagesToShow)
            {
                var userMessage = _alertsWithUserMessages[alert];
                _userMessageService.ShowUserMessage(userMessage);
                _alertsThatHaveBeenSentToUserMessageService[alert] = alert;
            }
        }

        public void ReadAlertStatuses()
        {
            ReadAlertStatuses(1000);
        }

        public void ReadAlertStatuses(int millisecondTimeout)
        {
            _monitoringDataService.ReadMonitoringData();
        }

        private void ClearAlertsObservableCollection()
        {
            if (ActiveAlerts == null) { return; }

            RpuDataInvalid = false;

            lock (_collectionLock)
            {
                // Copied first because removing items while enumerating the ObservableCollection
                // itself would throw.
                var alertsToRemove = ActiveAlerts.ToList();
                foreach (Alert alert in alertsToRemove)
                {
                    // Removing items one by one raises a change per alert.
                    ActiveAlerts.Remove(alert);
                }
            }
        }

        private void UpdateActiveAlerts(IEnumerable<Alert> newAlerts, IEnumerable<Alert> newlyInactiveAlerts)
        {
            lock (_collectionLock)
            {
                foreach (Alert alert in newAlerts)
                {
                    ActiveAlerts.Add(alert);
                }
                foreach (var newlyInactiveAlert in newlyInactiveAlerts)
                {
                    ActiveAlerts.Remove(newlyInactiveAlert);
                }
            }
        }

        public bool ClearAlerts(int millisecondsTimeout)
        {
            // The clear-alerts operation takes no payload; the result of the write is returned as
            // is.
            return _clearAlertsOperation.ExecuteWrite(null, millisecondsTimeout);
        }

        public bool RpuDataInvalid
        {
            get => _rpuDataInvalid;
            private set
            {
                // Setting the same value raises no event.
                if (_rpuDataInvalid == value) { return; }
                _rpuDataInvalid = value;
                OnPropertyChanged(nameof(RpuDataInvalid));
            }
        }

        public void InvalidateRpuData()
        {
            // Without a dispatcher the list is left as is and only the flag is set.
            if (_dispatcher != null)
            {
                // Invoke because we've got to access the _activeAlerts collection which isn't thread-safe.
                _dispatcher.Invoke(ClearAlertsObservableCollection);
            }
            // Set after the clear, which resets the flag to false, so the flag ends true once
            // invalidation is done.
            RpuDataInvalid = true;
        }

        public void RefreshRpuData() { }

        private RpuAlertStatuses _alertStatuses;
        public event PropertyChangedEventHandler PropertyChanged;

        public RpuAlertStatuses AlertStatuses
        {
            get => _alertStatuses;
            private set
            {
                // No event is raised when the new value equals the old one by ==.
                if (_alertStatuses == value) { return; }
                _alertStatuses = value;
                OnPropertyChanged(nameof(AlertStatuses));
            }
        }

        private ObservableCollection<Alert> _activeAlerts;
        private bool _rpuDataInvalid;

        public ObservableCollection<Alert> ActiveAlerts
        {
            get => _activeAlerts;
            private set
            {
                if (_activeAlerts == value) { return; }
                _activeAlerts = value;
                OnPropertyChanged(nameof(ActiveAlerts));
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                // The handler is copied to a local first so an unsubscribe on another thread
                // cannot null it between the check and the call.
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
