/*
 * Runs a recurring job through the PeriodicService base, which is given the data invalidator, the
 * pauser and an interval value of 60000. The job asks the upgrade license view model to refresh
 * valve licenses, and it skips any run while that view model reports an upgrade in progress.
 */
using EasyDrive.Gen2Service.Licensing.ViewModels;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Gen2Service.ViewModels;
using Unity;

namespace EasyDrive.Gen2Service.Licensing.Services
{
    public class PeriodicReadValveLicensesService : PeriodicService
    {
        private readonly UpgradeLicenseViewModel _upgradeLicenseViewModel;

        public PeriodicReadValveLicensesService(UpgradeLicenseViewModel upgradeLicenseViewModel, DataInvalidator dataInvalidator, 
            ServicePauser pauser) : base(dataInvalidator, pauser, 60000)
        {
            _upgradeLicenseViewModel = upgradeLicenseViewModel;
        }

        protected override void DoWork()
        {
            // Skips the refresh while an upgrade is running, so periodic reads do not interleave
            // with it.
            if (!_upgradeLicenseViewModel.InProgress)
                _upgradeLicenseViewModel.UpdateValveLicenses(false);
        }
    }
}
