/*
 * Drives a confirmation dialog whose command resets the RPU configuration to factory defaults
 * through the manufacturing data service and then asks the valve connect service to reconnect. It
 * registers with the RPU data invalidator, but invalidation here only records a flag. The timeout
 * for the reset comes from preferences at the moment of the call.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.Utils;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
  public class RpuFactoryDefaultsViewModel : ConfirmationDialogViewModel, IRpuDataInvalidatorClient
  {
    private readonly RpuManufacturingDataService _manufacturingDataService;
    private readonly PreferencesViewModel _preferencesViewModel;
    private readonly ValveConnectService _valveConnectService;

    public int MillisecondsTimeout
    {
      get
      {
        return _preferencesViewModel.DefaultMillisecondsTimeout;
      }
    }

    public RpuFactoryDefaultsViewModel(RpuManufacturingDataService manufacturingDataService, RpuDataInvalidator dataInvalidator, PreferencesViewModel preferencesViewModel, ValveConnectService valveConnectService)
    {
      _valveConnectService = valveConnectService;
      _confirmationDialogTitle = Gen2ServiceResources.FactoryDefaultsViewModel_FactoryDefaultsViewModel_Reset_Factory_Defaults;
      _confirmationDialogText = Gen2ServiceResources.FactoryDefaultsViewModel_FactoryDefaultsViewModel_Are_you_sure_you_would_like_to_reset_all_configuration_settings_to_their_original_factory_defaults_;
      _manufacturingDataService = manufacturingDataService;
      dataInvalidator.Register(this);
      _preferencesViewModel = preferencesViewModel;
    }

    public override ICommand Command()
    {
      return new DelegateCommand(() => WrapWithAsync.WrapAndStart(() => ResetFactoryDefaults()));
    }

    /// <summary>
    /// The dialog is hidden before the reset starts. The reset must finish before AutoConnect is
    /// called, because the two calls run in sequence. The result is true on any normal return; an
    /// exception from either call passes to the caller.
    /// </summary>
    public bool ResetFactoryDefaults()
    {
      ConfirmationDialogVisibility = false;

      _manufacturingDataService.ResetFactoryDefaults(MillisecondsTimeout);
      _valveConnectService.AutoConnect();

      return true;
    }

    private bool _dataInvalid;
    public bool RpuDataInvalid
    {
      get { return _dataInvalid; }
    }

    public void InvalidateRpuData()
    {
      // Only sets the flag; nothing in this class sets it back to false.
      _dataInvalid = true;
    }

    public void RefreshRpuData()
    {

    }
  }
}
