/*
 * A WPF view model that exposes RPU manufacturing data (PCB serial number, flash and boot
 * versions) as formatted strings for binding, and blanks them while the data is marked invalid.
 * The constructor registers with the invalidator, which sets RpuDataInvalid through
 * InvalidateRpuData. It also subscribes to the service's ManufacturingData change, which clears
 * the flag and marshals the new data onto the dispatcher. Setting either ManufacturingData or
 * RpuDataInvalid raises change notifications for all three derived strings, so bindings re-read
 * them. A command exports all registers through WrapWithAsync.
 */
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Services;
using AlsaVel.Utils.Wpf;
using System;
using System.ComponentModel;
using System.Windows.Input;

namespace EasyDrive.Gen2Service.ViewModels
{
	/// <summary>
	/// View model behind RpuManufacturingDataControl; displaying Manufacturing data such as hardware and firmware versions about the Rpu
	/// </summary>
	public class RpuManufacturingDataViewModel : IRpuDataInvalidatorClient, INotifyPropertyChanged
	{
        private readonly ExportDataService _exportDataService;
        private readonly PreferencesViewModel _preferencesViewModel;
		private readonly IDispatcher _dispatcher;
		private readonly IValveConnectService _valveConnectService;

        #region Properties

		private RpuManufacturingData manufacturingData;
	    public RpuManufacturingData ManufacturingData {
		    get { return manufacturingData; }
		    set {
			    // Reference comparison, so assigning the same instance again raises no
			    // notifications.
			    if (manufacturingData == value) return;
			    manufacturingData = value;
                OnPropertyChanged("PcbSerialNumber");
				OnPropertyChanged("FlashVersion");
				OnPropertyChanged("BootVersion");
                OnPropertyChanged("ManufacturingData");
		    }
		}


		public string PcbSerialNumber {
            get {
				// The constructor assigns a fresh instance before any binding reads this, so
				// ManufacturingData is non-null here unless the service later supplies null.
				return FormatSerialNumber(ManufacturingData.PcbSerialNumber);
			}
		}

		/// <summary>
		/// Given a serial number, returns it as a zero-padded nine-digit string.
		/// For cases where the firmware hasn't written back any serial numbers, returns string 
		/// of dashes.
		/// </summary>
		/// <param name="serialNumber"></param>
		/// <returns></returns>
		private string FormatSerialNumber(uint serialNumber)
		{
            // The invalid check comes first, so stale data shows as empty rather than as dashes.
            if (RpuDataInvalid) return "";
			// For example, 12345 becomes "000012345"; zero is treated as never written back and
			// shows the dash string.
			return serialNumber == 0 ? "-----------" : serialNumber.ToString("D9");
		}

		private RpuManufacturingDataService manufacturingDataService;
		public RpuManufacturingDataService ManufacturingDataService {
		    get { return manufacturingDataService; }
		    set {
			    if (manufacturingDataService == value) return;
			    manufacturingDataService = value;
			    OnPropertyChanged("ManufacturingDataService");
		    }
		}

        public int MillisecondsTimeout
        {
            get { return _preferencesViewModel.DefaultMillisecondsTimeout; }
        }

        #endregion

        public RpuManufacturingDataViewModel(RpuManufacturingDataService manufacturingDataService, ExportDataService exportDataService, RpuDataInvalidator dataInvalidator, PreferencesViewModel preferencesViewModel, IValveConnectService valveConnectService)
		{
			dataInvalidator.Register(this);
			_dispatcher = DispatcherFactory.GetDispatcher();
			_valveConnectService = valveConnectService;
			_valveConnectService.Connected += () => {
				// Raises a change for ShowGen2OnlyFields, a name not declared in this class, each
				// time the valve connects.
				if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("ShowGen2OnlyFields"));
			};
			_exportDataService = exportDataService;
            _preferencesViewModel = preferencesViewModel;

			ManufacturingDataService = manufacturingDataService;
			// A default instance, so the getters have something to format before the first service
			// update arrives.
			ManufacturingData = new RpuManufacturingData();

			ManufacturingDataService.PropertyChanged += (sender, args) => {
				if (args.PropertyName != "ManufacturingData") return;
				// This runs on the event's thread before the dispatched swap, so the notifications
				// raised here may briefly format the previous data.
				RpuDataInvalid = false;
				_dispatcher.BeginInvoke(() => ManufacturingData = ManufacturingDataService.ManufacturingData);
			};
		}

		public string FlashVersion
		{
			get
			{
				if (RpuDataInvalid) { return ""; }
				var rpu = ManufacturingData;
				return string.Format("{0}.{1}.{2}.{3}", rpu.FlashMajorRevision, rpu.FlashMinorRevision, rpu.FlashModRevision, rpu.FlashBuildRevision);
			}
		}

		public string BootVersion
		{
			get
			{
				if (RpuDataInvalid) { return ""; }
				return string.Format("{0}.{1}.{2}.{3}", ManufacturingData.BootMajorRevision, ManufacturingData.BootMinorRevision, ManufacturingData.BootModRevision, ManufacturingData.BootBuildRevision);
			}
		}

		private bool rpuDataInvalid;
		public bool RpuDataInvalid
		{
			get { return rpuDataInvalid; }
			private set 
			{
				if (rpuDataInvalid == value) return;
				rpuDataInvalid = value;
				OnPropertyChanged("PcbSerialNumber");
				OnPropertyChanged("FlashVersion");
				OnPropertyChanged("BootVersion");
				OnPropertyChanged("RpuDataInvalid");
			} 
		}

        public ICommand SystemSnapshotCommand {
            // Each read of the property builds a new DelegateCommand.
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(() => SystemSnapshot())); }
        }

        public bool SystemSnapshot() {
            // To perform a system snapshot, we want to dump all of the registers
            this._exportDataService.ExportAllRegisters(true);
       
            // Returns true regardless of how the export went.
            return true;
        }

		public void InvalidateRpuData() {
			RpuDataInvalid = true;
		}

		/// <summary>
		/// Intentionally empty here; fresh data arrives only through the service's
		/// ManufacturingData event.
		/// </summary>
		public void RefreshRpuData() { }

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			// The local copy keeps the null check and the call on the same delegate, even if a
			// handler unsubscribes in between.
			var eventHandler = PropertyChanged;
			if (eventHandler != null)
				eventHandler(this, new PropertyChangedEventArgs(propertyName));
		}
		#endregion

	}
}
