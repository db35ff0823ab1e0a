/*
 * Tracks which registered diffable properties have unapplied user changes and exposes them as a
 * list of display names, plus push and discard commands for the UI. Property change events may
 * arrive on another thread, so they are re-posted to the dispatcher captured at construction, and
 * Differences is only mutated there. A push pauses whichever of the two pausers were running,
 * calls PushAction on every container that has at least one changed property, shows a message if
 * any push fails, then restarts those pausers. Invalidation or refresh from either invalidator
 * empties the list and reverts every registered property.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using EasyDrive.Gen2Service.ViewModels;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.Services
{
    /// <summary>
    /// This service keeps track of user-selected changes and whether or not to offer them to the user.
    /// </summary>
    public class DifferencesService : IDataInvalidatorClient, IRpuDataInvalidatorClient, INotifyPropertyChanged
    {
        /// <summary>
        /// The same text is passed to both ShowUserMessage and DismissUserMessage, so showing and
        /// dismissing the message depends on this one constant.
        /// </summary>
        private const string SomeChangesDidNotApplyMessage = "Unable to apply some pending changes.";
        private readonly UserMessageService _userMessageService;
        private readonly Dispatcher _dispatcher;

        private bool _dataInvalid;

        private readonly ServicePauser _pauser;

        private bool _rpuDataInvalid;

        private readonly RpuServicePauser _rpuPauser;

        #region Properties

        /// <summary>
        /// Holds every property ever registered, and nothing here removes entries. DiscardAll
        /// reverts each of them.
        /// </summary>
        private readonly ConcurrentBag<IDiffableProperty> _properties = new ConcurrentBag<IDiffableProperty>();

        /// <summary>
        /// A container is added once per RegisterProperties call, so registering the same container
        /// twice makes it appear, and be pushed, twice.
        /// </summary>
        private readonly ConcurrentBag<IDiffablePropertyContainer> _diffContainers =
            new ConcurrentBag<IDiffablePropertyContainer>();

        private ObservableCollection<string> _differences;

        public ObservableCollection<string> Differences
        {
            get { return _differences; }

            // HasChanges is derived from this collection, so replacing it also raises HasChanges.
            private set
            {
                if (_differences == value) return;
                _differences = value;
                OnPropertyChanged("HasChanges");
                OnPropertyChanged("Differences");
            }
        }

        private DelegateCommand _pushCommand;

        public DelegateCommand PushCommand
        {
            get { return _pushCommand; }

            private set
            {
                if (_pushCommand == value) return;
                _pushCommand = value;
                OnPropertyChanged("PushCommand");
            }
        }

        private DelegateCommand _discardCommand;

        public DelegateCommand DiscardCommand
        {
            get { return _discardCommand; }

            private set
            {
                if (_discardCommand == value) return;
                _discardCommand = value;
                OnPropertyChanged("DiscardCommand");
            }
        }

        private Visibility _pendingChangesVisibility;

        public Visibility PendingChangesVisibility
        {
            get { return _pendingChangesVisibility; }

            private set
            {
                if (_pendingChangesVisibility == value) return;
                _pendingChangesVisibility = value;
                OnPropertyChanged("PendingChangesVisibility");
            }
        }

        #endregion

        #region Constructor

        public DifferencesService(DataInvalidator dataInvalidator, RpuDataInvalidator rpuDataInvalidator, 
            UserMessageService userMessageService, ServicePauser pauser, RpuServicePauser rpuPauser)
        {
            // Dispatcher.CurrentDispatcher belongs to the constructing thread, so the service must
            // be created on the UI thread for the CheckAccess marshalling below to reach it.
            _dispatcher = Dispatcher.CurrentDispatcher;
            // The command bodies go through WrapWithAsync.WrapAndStart. CallPushCommands routes
            // its command enable and disable calls through _dispatcher rather than touching them
            // directly.
            PushCommand = new DelegateCommand(() => WrapWithAsync.WrapAndStart(CallPushCommands));
            DiscardCommand = new DelegateCommand(() => WrapWithAsync.WrapAndStart(DiscardAll));
            _userMessageService = userMessageService;
            _pauser = pauser;
            _rpuPauser = rpuPauser;
            dataInvalidator.Register(this);
            rpuDataInvalidator.Register(this);
            Differences = new ObservableCollection<string>();
            // Differences was just created empty, so this always starts out Hidden.
            PendingChangesVisibility = Differences.Count == 0 ? Visibility.Hidden:Visibility.Visible;
        }

        /// <summary>
        /// Each property gets a PropertyChanged handler that is never removed here. The container
        /// is what CallPushCommands later asks to push.
        /// </summary>
        public void RegisterProperties(IEnumerable<IDiffableProperty> properties, IDiffablePropertyContainer container)
        {
            foreach (var prop in properties)
            {
                _properties.Add(prop);
                prop.PropertyChanged += PropertyOnPropertyChanged;
            }

            _diffContainers.Add(container);
        }

        #endregion

        #region Property Change Events

        private void PropertyOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Any property change resets DataInvalid, so a later InvalidateData flips it to true
            // again and clears pending changes once more. This runs on the calling thread before
            // marshalling, and again as a no-op on the re-posted call.
            DataInvalid = false;
            if (!_dispatcher.CheckAccess())
            {
                // this event comes from the monitoring thread, we want to bounce off to the UI thread
                _dispatcher.InvokeAsync(() => PropertyOnPropertyChanged(sender, propertyChangedEventArgs));
                // Returning here means the list update runs only once, in the re-posted call on
                // the dispatcher thread.
                return;
            }

            // We're on the UI thread, so it's ok to manipulate the observable collection
            if (propertyChangedEventArgs.PropertyName == "HasChanged")
            {
                var idProp = (IDiffableProperty)sender;

                // Entries are keyed by DisplayName. Two properties sharing a name share one entry,
                // and either one reverting removes it.
                var propName = idProp.DisplayName;

                if (idProp.HasChanged)
                {
                    // need to add this to the diff list, unless it's already there
                    if (!Differences.Contains(propName)) Differences.Add(propName);
                }
                else
                {
                    // need to remove it if it's there
                    if (Differences.Contains(propName))
                    {
                        // remove it, and if we just removed the last one we dismiss the pending change warning
                        Differences.Remove(propName);
                        // For example, with entries A and B, A reverting leaves one entry. Then B
                        // reverting empties the list, and the "unable to apply" message is
                        // dismissed.
                        if (Differences.Count == 0) _userMessageService.DismissUserMessage(SomeChangesDidNotApplyMessage);
                    }
                }

                // update the pending changes visibility based
                PendingChangesVisibility = Differences.Count == 0 ? Visibility.Hidden:Visibility.Visible;
                // Add and Remove do not pass through the Differences setter, so HasChanges has to
                // be raised here explicitly.
                OnPropertyChanged("HasChanges");
            }
        }



        #endregion

        #region Push & Discard

        private void CallPushCommands()
        {
            // These flags are captured before pausing so that only pausers that were running get
            // restarted afterwards.
            var monitoringStarted = _pauser.IsStarted;
            var rpuMonitoringStarted = _rpuPauser.IsStarted;
            if (monitoringStarted)
            {
                _pauser.Pause();
            }
            if (rpuMonitoringStarted)
            {
                _rpuPauser.Pause();
            }

            var success = true;
            // InvokeAsync only posts the work and does not wait for it, so the pushes below can
            // start before the commands are disabled.
            _dispatcher.InvokeAsync(() =>
            {
                DiscardCommand.DisableExecution();
                PushCommand.DisableExecution();
            });

            // Where is lazy, so HasChanged is checked while the foreach runs, container by
            // container.
            var validContainers =
                _diffContainers.Where(container => container.DiffableProperties.Any(prop => prop.HasChanged));

            // The non-short-circuit &= pushes every container even after a failure. For example,
            // results true, false, true leave success false.
            foreach (var container in validContainers) success &= container.PushAction(); 

            // One message is shown however many containers failed.
            if (!success) _userMessageService.ShowUserMessage(SomeChangesDidNotApplyMessage);

            _dispatcher.InvokeAsync(() =>
            {
                DiscardCommand.EnableExecution();
                PushCommand.EnableExecution();
            });

            if (monitoringStarted)
            {
                _pauser.Start();
            }
            if (rpuMonitoringStarted)
            {
                _rpuPauser.Start();
            }
        }

        private void DiscardAll()
        {
            foreach (var prop in _properties)
            {
                prop.RevertDiff();
            }
            // The null-conditional call skips the dismissal if the constructor was given a null
            // UserMessageService.
            _userMessageService?.DismissUserMessage(SomeChangesDidNotApplyMessage);
        }

        #endregion

        public bool DataInvalid
        {
            get { return _dataInvalid; }

            set
            {
                if (_dataInvalid == value) return;
                _dataInvalid = value;
                OnPropertyChanged("DataInvalid");

                // This clears only on a false-to-true transition. A second InvalidateData without
                // an intervening property change does nothing, and Invoke blocks until the clear
                // has finished on the dispatcher.
                if (value) _dispatcher.Invoke(ClearPendingChanges);
            }
        }

        public bool HasChanges
        {
            // Change notification for this is raised when Differences is replaced, added to,
            // removed from or cleared.
            get { return Differences.Count > 0; }
        }

        public void InvalidateData()
        {
            DataInvalid = true;
        }

        public void RefreshData()
        {
            // This clears unconditionally and leaves DataInvalid as it is. Only a property change
            // resets it.
            _dispatcher.Invoke(ClearPendingChanges);
        }

        public bool RpuDataInvalid
        {
            get { return _rpuDataInvalid; }

            set
            {
                if (_rpuDataInvalid == value) return;
                _rpuDataInvalid = value;
                OnPropertyChanged("RpuDataInvalid");

                if (value)
                {
                    _dispatcher.Invoke(ClearPendingChanges);
                }
            }
        }

        public void InvalidateRpuData()
        {
            RpuDataInvalid = true;
        }

        public void RefreshRpuData()
        {
            // Valid again, so the next invalidation clears pending changes once more.
            RpuDataInvalid = false;
            // The flag is reset first, then the changes are cleared synchronously on the
            // dispatcher thread.
            _dispatcher.Invoke(ClearPendingChanges);
        }

        /// <summary>
        /// The list is emptied before DiscardAll reverts the properties. This method touches the
        /// ObservableCollection, so direct callers must already be on the dispatcher thread, which
        /// is why the other members call it through _dispatcher.Invoke.
        /// </summary>
        public void ClearPendingChanges()
        {
            Differences?.Clear();
            DiscardAll();
            PendingChangesVisibility = Visibility.Hidden;
            OnPropertyChanged("HasChanges");
        }

        #region INotifyPropertyChanged pattern support

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied into a local so that a concurrent unsubscribe between the null
            // check and the call cannot leave a null delegate to invoke.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
