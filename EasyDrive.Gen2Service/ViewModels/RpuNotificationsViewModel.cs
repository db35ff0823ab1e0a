using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Utils;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
  /// <summary>
  /// The RPU's twin of NotificationsViewModel: mirrors RpuAlertsService.ActiveAlerts into three
  /// lists, each kept in ascending Rank, and derives the severity and visibility state shown with
  /// them.
  /// </summary>
  public class RpuNotificationsViewModel : ConfirmationDialogViewModel, IRpuDataInvalidatorClient
  {
    private readonly RpuAlertsService _alertsService;
    private readonly PreferencesViewModel _preferencesViewModel;

    private ObservableCollection<Alert> _activeNonClearableNonInformationalAlerts;
    private ObservableCollection<Alert> _activeClearableAlerts;
    private ObservableCollection<Alert> _activeInformationals;
    private Alert.AlertLevelEnum _mostSevereAlertLevel;
    private Visibility _clearableAreaVisbility;
    private Visibility _noAlertsVisibility;
    private Visibility _informationalNoneVisibility;
    private int _alertCount;
    private int _warningCount;
    private int _cautionCount;
    private int _informationalCount;

    private readonly Dispatcher _dispatcher;

    public ObservableCollection<Alert> ActiveNonClearableNonInformationalAlerts
    {
      get { return _activeNonClearableNonInformationalAlerts; }
      set
      {
        if (_activeNonClearableNonInformationalAlerts == value)
          return;

        _activeNonClearableNonInformationalAlerts = value;
        OnPropertyChanged("ActiveNonClearableNonInformationalAlerts");
      }
    }

    public ObservableCollection<Alert> ActiveClearableAlerts
    {
      get { return _activeClearableAlerts; }
      set
      {
        if (_activeClearableAlerts == value)
          return;

        _activeClearableAlerts = value;
        OnPropertyChanged("ActiveClearableAlerts");
      }
    }

    public ObservableCollection<Alert> ActiveInformationals
    {
      get { return _activeInformationals; }
      set
      {
        if (_activeInformationals == value)
          return;

        _activeInformationals = value;
        OnPropertyChanged("ActiveInformationals");
      }
    }

    public Alert.AlertLevelEnum MostSevereAlertLevel
    {
      get { return _mostSevereAlertLevel; }
      private set
      {
        if (_mostSevereAlertLevel == value)
          return;

        _mostSevereAlertLevel = value;
        OnPropertyChanged("MostSevereAlertLevel");
      }
    }

    public Visibility ClearableAreaVisbility
    {
      get { return _clearableAreaVisbility; }
      private set
      {
        if (_clearableAreaVisbility == value)
          return;

        _clearableAreaVisbility = value;
        OnPropertyChanged("ClearableAreaVisbility");
      }
    }

    public Visibility NoAlertsVisibility
    {
      get { return _noAlertsVisibility; }
      private set
      {
        if (_noAlertsVisibility == value)
          return;
        _noAlertsVisibility = value;
        OnPropertyChanged("NoAlertsVisibility");
      }
    }

    public Visibility InformationalNoneVisibility
    {
      get { return _informationalNoneVisibility; }
      private set
      {
        if (_informationalNoneVisibility == value)
          return;

        _informationalNoneVisibility = value;
        OnPropertyChanged("InformationalNoneVisibility");
      }
    }

    public int AlertCount
    {
      get { return _alertCount; }
      set
      {
        if (_alertCount == value)
          return;

        _alertCount = value;
        OnPropertyChanged("AlertCount");
      }
    }

    public int WarningCount
    {
      get { return _warningCount; }
      set
      {
        if (_warningCount == value)
          return;

        _warningCount = value;
        OnPropertyChanged("WarningCount");
      }
    }

    public int CautionCount
    {
      get { return _cautionCount; }
      set
      {
        if (_cautionCount == value)
          return;

        _cautionCount = value;
        OnPropertyChanged("CautionCount");
      }
    }

    public int InformationalCount
    {
      get { return _informationalCount; }
      set
      {
        if (_informationalCount == value)
          return;

        _informationalCount = value;
        OnPropertyChanged("InformationalCount");
      }
    }

    public int MillisecondsTimeout
    {
      get
      {
        return _preferencesViewModel.DefaultMillisecondsTimeout;
      }
    }

    public RpuNotificationsViewModel(RpuAlertsService alertsService, RpuDataInvalidator dataInvalidator, PreferencesViewModel preferencesViewModel)
    {
      // Captures the dispatcher of the constructing thread, so InvalidateData can clear the
      // UI-bound lists when it is called from another thread.
      _dispatcher = Dispatcher.CurrentDispatcher;
      dataInvalidator.Register(this);

      _confirmationDialogTitle = Gen2ServiceResources.NotificationsViewModel_NotificationsViewModel_Clear_Alerts;
      _alertsService = alertsService;
      _preferencesViewModel = preferencesViewModel;
      _confirmationDialogText = Gen2ServiceResources.NotificationsViewModel_NotificationsViewModel_Are_you_sure_you_would_like_to_clear_the_user_clearable_alerts_;

      ActiveNonClearableNonInformationalAlerts = new ObservableCollection<Alert>();
      ActiveClearableAlerts = new ObservableCollection<Alert>();
      ActiveInformationals = new ObservableCollection<Alert>();
      // The other visibilities keep the default value Visible until the first change event.
      ClearableAreaVisbility = Visibility.Collapsed;
      // The lists fill only from change events raised after this subscription.
      _alertsService.ActiveAlerts.CollectionChanged += ActiveAlertsOnCollectionChanged;
    }

    public void InvalidateRpuData()
    {
      // Invoke blocks until the lists are cleared, so RpuDataInvalid is raised only after the view
      // has emptied.
      _dispatcher.Invoke(ClearCollections);
      RpuDataInvalid = true;
    }

    public void RefreshRpuData()
    {
    }

    private bool _rpuDataInvalid;

    public bool RpuDataInvalid
    {
      get { return _rpuDataInvalid; }
      private set
      {
        if (_rpuDataInvalid == value)
          return;
        _rpuDataInvalid = value;
        OnPropertyChanged("RpuDataInvalid");
      }
    }

    private void ActiveAlertsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
    {
      // Any change from the service marks the data valid again.
      RpuDataInvalid = false;

      // A Replace event carries both NewItems and OldItems; the old ones go first, so an alert
      // replaced by an equal one stays listed. A Reset event carries neither, so it leaves the
      // lists unchanged and only recomputes the state below.
      if (notifyCollectionChangedEventArgs.OldItems != null)
        RemoveOldAlerts(notifyCollectionChangedEventArgs.OldItems);

      if (notifyCollectionChangedEventArgs.NewItems != null)
        AddNewAlerts(notifyCollectionChangedEventArgs.NewItems);

      var activeAlerts = _alertsService.ActiveAlerts;

      InformationalNoneVisibility = ActiveInformationals.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
      ClearableAreaVisbility = ActiveClearableAlerts.Count != 0 ? Visibility.Visible : Visibility.Collapsed;
      // This counts non-informational alerts from the service's collection. For example, 3 active
      // alerts with 3 informational gives 0, which makes the view Visible.
      NoAlertsVisibility = activeAlerts.Count - ActiveInformationals.Count == 0 ? Visibility.Visible : Visibility.Collapsed;
      // Max throws on an empty sequence, hence the guard. Otherwise this takes the greatest
      // AlertLevel value.
      MostSevereAlertLevel = activeAlerts.Count == 0 ? Alert.AlertLevelEnum.None : activeAlerts.Max(alert => alert.AlertLevel);
    }

    /// <summary>
    /// Remove is a no-op for an alert that is not in its list.
    /// </summary>
    private void RemoveOldAlerts(IList expiredAlerts)
    {
      foreach (Alert alert in expiredAlerts)
      {
        var alertCollection = GetAlertCollection(alert);

        alertCollection.Remove(alert);
      }
    }

    /// <summary>
    /// This inserts each alert before the first alert of higher Rank, so alerts of equal rank keep
    /// their arrival order. For example, with ranks [2,5], a new rank 3 gives [2,3,5] and a new
    /// rank 5 gives [2,5,5].
    /// </summary>
    private void AddNewAlerts(IList newAlerts)
    {
      foreach (Alert alert in newAlerts)
      {
        var alertCollection = GetAlertCollection(alert);

        // The loop below never runs on an empty list, so the first alert is added here.
        if (alertCollection.Count == 0)
        {
          alertCollection.Add(alert);
          continue;
        }

        // The Contains test stops the loop right after Insert, which grows Count. It also keeps an
        // alert that is already listed from being added twice.
        for (var index = 0; index < alertCollection.Count && !alertCollection.Contains(alert); index++)
        {
          if (alert.Rank < alertCollection[index].Rank)
            alertCollection.Insert(index, alert);

          else if (index == alertCollection.Count - 1)
            alertCollection.Add(alert);
        }
      }
    }

    /// <summary>
    /// Clearable is tested first, so an alert that is both clearable and informational goes to the
    /// clearable list.
    /// </summary>
    private ObservableCollection<Alert> GetAlertCollection(Alert alert)
    {
      return alert.Clearable
        ? ActiveClearableAlerts
        : alert.Informational
          ? ActiveInformationals
          : ActiveNonClearableNonInformationalAlerts;
    }

    /// <summary>
    /// The guards skip Clear on empty lists, which would still raise a Reset notification.
    /// ClearableAreaVisbility is left unchanged here.
    /// </summary>
    private void ClearCollections()
    {
      if (ActiveNonClearableNonInformationalAlerts != null && ActiveNonClearableNonInformationalAlerts.Count > 0)
        ActiveNonClearableNonInformationalAlerts.Clear();

      if (ActiveClearableAlerts != null && ActiveClearableAlerts.Count > 0)
        ActiveClearableAlerts.Clear();

      if (ActiveInformationals != null && ActiveInformationals.Count > 0)
        ActiveInformationals.Clear();
      MostSevereAlertLevel = Alert.AlertLevelEnum.None;
      InformationalNoneVisibility = Visibility.Visible;
      NoAlertsVisibility = Visibility.Visible;
    }

    public override ICommand Command()
    {
      // Each call builds a new command.
      return new DelegateCommand(() => WrapWithAsync.WrapAndStart(() => ClearAlerts()));
    }

    public bool ClearAlerts()
    {
      // The dialog is hidden once the service call returns, whatever its result.
      var clearAlerts = _alertsService.ClearAlerts(MillisecondsTimeout);
      ConfirmationDialogVisibility = false;

      return clearAlerts;
    }

  }

}
