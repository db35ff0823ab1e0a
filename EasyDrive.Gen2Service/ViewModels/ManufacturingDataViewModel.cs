/*
 * Turns the manufacturing record held by ManufacturingDataService into display strings for the
 * view: valve, motor and PCB serial numbers, and flash and boot versions. When the service reports
 * a new ManufacturingData, the view model clears its invalid flag and queues the new record on the
 * dispatcher; the setter then raises change notices for every derived string. A registered
 * DataInvalidator can call InvalidateData, which blanks all those strings until the service next
 * reports a record. The flash version shows four parts or two depending on the valve generation,
 * which is read live from the connect service on each get.
 */
using System;
using System.ComponentModel;
using System.Windows.Input;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Services;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// Exposes the <see cref="ManufacturingDataService"/> to the ManufacturingData view.
    /// </summary>
    public class ManufacturingDataViewModel : IDataInvalidatorClient, INotifyPropertyChanged
    {
        private readonly ExportDataService _exportDataService;
        private readonly PreferencesViewModel _preferencesViewModel;
        /// <summary>
        /// Obtained from DispatcherFactory in the constructor, so the ManufacturingData assignment
        /// and the notices it raises go through BeginInvoke instead of running inside the service's
        /// event handler.
        /// </summary>
        private readonly IDispatcher _dispatcher;
        private readonly IValveConnectService _valveConnectService;

        /// <summary>
        /// Raised when any of the properties in this viewmodel change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        private ManufacturingData _manufacturingData;
        public ManufacturingData ManufacturingData
        {
            get { return _manufacturingData; }
            // The five display strings all read this field, so their names are raised before its
            // own; the comparison is by reference, so assigning the same instance raises nothing.
            set
            {
                if (_manufacturingData == value) return;
                _manufacturingData = value;
                OnPropertyChanged("ValveSerialNumber");
                OnPropertyChanged("MotorSerialNumber");
                OnPropertyChanged("PcbSerialNumber");
                OnPropertyChanged("FlashVersion");
                OnPropertyChanged("BootVersion");
                OnPropertyChanged("ManufacturingData");
            }
        }

        public string ValveSerialNumber
        {
            get
            {
                // Blank while the data is marked invalid, like the other serial numbers.
                if (DataInvalid) return "";
                // Worked example: 1234 gives "F000001234", because D9 pads to at least nine digits
                // and longer numbers are not cut; 0 gives the dash placeholder.
                var serialNumber = ManufacturingData.ValveSerialNumber;
                return serialNumber == 0 ? "-----------" : String.Format("F{0}", serialNumber.ToString("D9")); 
            }
        }

        public string MotorSerialNumber
        {
            get
            {
                return FormatSerialNumber(ManufacturingData.MotorSerialNumber); 
            }
        }

        public string PcbSerialNumber
        {
            get
            {
                return FormatSerialNumber(ManufacturingData.PcbSerialNumber);
            }
        }

        /// <summary>
        /// Shared by the motor and PCB serials: same rules as the valve number but with no F
        /// prefix, so 42 gives "000000042". It checks DataInvalid itself, so those getters need no
        /// check of their own.
        /// </summary>
        private string FormatSerialNumber(UInt32 serialNumber)
        {
            if(DataInvalid) return "";
            return serialNumber == 0 ? "-----------" : String.Format("{0}", serialNumber.ToString("D9"));
        }

        public bool ShowGen2OnlyFields
        {
            // True for any generation other than Gen1; nothing is stored, and the constructor
            // raises this name on each Connected event.
            get { return _valveConnectService.ConnectedValveGen != Gen.Gen1; }
        }

        private ManufacturingDataService _manufacturingDataService;
        public ManufacturingDataService ManufacturingDataService
        {
            get { return _manufacturingDataService; }
            set
            {
                if (_manufacturingDataService == value) return;
                _manufacturingDataService = value;
                OnPropertyChanged("ManufacturingDataService");
            }
        }

        public int MillisecondsTimeout
        {
            // Read through to the preferences each time, and no change notice is raised from here.
            get { return _preferencesViewModel.DefaultMillisecondsTimeout; }
            
        }

        public ManufacturingDataViewModel(ManufacturingDataService manufacturingDataService, 
            ExportDataService exportDataService, DataInvalidator dataInvalidator, 
            PreferencesViewModel preferencesViewModel, IValveConnectService valveConnectService)
        {
            // Registering lets the invalidator call InvalidateData and RefreshData on this
            // instance.
            dataInvalidator.Register(this);
            _dispatcher = DispatcherFactory.GetDispatcher();
            _valveConnectService = valveConnectService;
            // Generation is read live in ShowGen2OnlyFields, so on connect this handler raises
            // only that name.
            _valveConnectService.Connected += () => { if(PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("ShowGen2OnlyFields")); };
            _exportDataService = exportDataService;
            _preferencesViewModel = preferencesViewModel;
            ManufacturingDataService = manufacturingDataService;
            // Gives the string getters a record to read before the service first reports one;
            // DataInvalid starts false, so they format this instance's values.
            ManufacturingData = new ManufacturingData();
            ManufacturingDataService.PropertyChanged += (sender, args) =>
            {
                // Only a ManufacturingData change is acted on; any other property name from the
                // service is ignored.
                if (args.PropertyName == "ManufacturingData")
                {
                    // The flag is cleared at once in the handler, while the record itself is
                    // assigned later through the dispatcher.
                    DataInvalid = false;
                    _dispatcher.BeginInvoke(() => ManufacturingData = ManufacturingDataService.ManufacturingData);
                }
            };
        }

        public string FlashVersion
        {
            get
            {
                if (DataInvalid)
                {
                    return "";
                }
                else
                {
                    var mfgData = ManufacturingData;
                    return ShowGen2OnlyFields ?
                        String.Format("{0}.{1}.{2}.{3}",
                        mfgData.FlashMajorRevision,
                        mfgData.FlashMinorRevision,
                        mfgData.FlashModRevision,
                        mfgData.FlashBuildRevision) :
                        String.Format("{0}.{1}", mfgData.FlashMajorRevision, mfgData.FlashMinorRevision);
                }
            }
        }

        public string BootVersion
        {
            get
            {
                if (DataInvalid)
                {
                    return "";
                }
                else
                {
                    // Always four parts, whatever the valve generation.
                    return String.Format("{0}.{1}.{2}.{3}",
                        ManufacturingData.BootMajorRevision,
                        ManufacturingData.BootMinorRevision,
                        ManufacturingData.BootModRevision,
                        ManufacturingData.BootBuildRevision);
                }
            }
        }

        public virtual void OnPropertyChanged(String propertyName)
        {
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        public void InvalidateData()
        {
            // Stays set until the service next reports ManufacturingData; the setter raises the
            // blanked strings.
            DataInvalid = true;
        }

        public void RefreshData()
        {
            
        }

        private bool _dataInvalid;
        public bool DataInvalid
        {
            get { return _dataInvalid; }
            private set
            {
                if (_dataInvalid == value) return;
                _dataInvalid = value;
                OnPropertyChanged("ValveSerialNumber");
                OnPropertyChanged("MotorSerialNumber");
                OnPropertyChanged("PcbSerialNumber");
                OnPropertyChanged("FlashVersion");
                OnPropertyChanged("BootVersion");
                OnPropertyChanged("DataInvalid");
            }
        }

        public ICommand SystemSnapshotCommand
        {
            // A new command is built on every read of the property.
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(() => SystemSnapshot())); }
        }

        public bool SystemSnapshot()
        {
            // The result is not checked, so this method returns true whenever the export call
            // returns.
            _exportDataService.ExportAllRegisters(true);
            return true;
        }
    }
}
