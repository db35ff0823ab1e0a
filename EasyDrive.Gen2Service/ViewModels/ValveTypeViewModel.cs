/*
 * Presents a valve's type and generation to a bound view and lets the user read or write the type
 * through an operation on the valve. The type is kept in a DiffableProperty, whose working value
 * holds the user's pending choice and whose original value holds the last type accepted from the
 * valve. Reads and writes share one timeout. A successful write is followed by a read-back that
 * decides success. The view model registers with a DataInvalidator and implements InvalidateData,
 * which resets everything to Unknown, and RefreshData, which reads the type again.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class ValveTypeViewModel : IDataInvalidatorClient, INotifyPropertyChanged, IValveTypeViewModel
    {
        /// <summary>
        /// Holds the pending (working) and accepted (original) valve type. Two handlers on it keep
        /// DataInvalid and ValveTypeIsStandalone in step.
        /// </summary>
        private DiffableProperty<Operations.ValveType> mValveTypeProperty;
        /// <summary>
        /// Passed to every ExecuteRead and ExecuteWrite. The constructor sets it to 500.
        /// </summary>
        private int mMillisecondsTimeout;
        
        private readonly Services.ValveConnectService mValveConnectService;
        private readonly Operations.OperationFactory mOperationFactory;

        /// <summary>
        /// Assigning a new property object also raises ValveTypeString and DataInvalid, because
        /// both are computed from this object.
        /// </summary>
        public virtual DiffableProperty<Operations.ValveType> ValveTypeProp
        {
            get
            {
                return mValveTypeProperty;
            }
            
            set 
            {
                if (mValveTypeProperty == value)
                    return;

                mValveTypeProperty = value;
                OnPropertyChanged("ValveTypeString");
                OnPropertyChanged("DataInvalid");
                OnPropertyChanged("ValveTypeProp");
            }
        }

        public int MillisecondsTimeout
        {
            get { return mMillisecondsTimeout; }
            set
            {
                if (mMillisecondsTimeout == value)
                    return;

                mMillisecondsTimeout = value;
                OnPropertyChanged("MillisecondsTimeout");
            }
        }

        /// <summary>
        /// Display label taken from GenDictionary. It is set only by ReadValveType and
        /// InvalidateData.
        /// </summary>
        private string mValveGen;

        public string ValveGen
        {
            get { return mValveGen; }
            private set
            {
                // string.Equals accepts nulls, so the first assignment from null compares without
                // throwing.
                if (string.Equals(mValveGen, value))
                    return;

                mValveGen = value;
                OnPropertyChanged("ValveGen");
            }
        }

        /// <summary>
        /// Recomputed from the original value whenever ValveTypeProp raises PropertyChanged, so the
        /// public setter's value lasts only until the next change.
        /// </summary>
        private bool mValveTypeIsStandalone;

        public bool ValveTypeIsStandalone
        {
            get { return mValveTypeIsStandalone; }
            set
            {
                if (mValveTypeIsStandalone == value)
                    return;

                mValveTypeIsStandalone = value;
                OnPropertyChanged("ValveTypeIsStandalone");
            }
        }

        /// <summary>
        /// Shows the accepted value, not the pending edit, so the label changes only after a read
        /// or an invalidation. A type that is missing from ValveTypeDictionary makes this getter
        /// throw KeyNotFoundException.
        /// </summary>
        public string ValveTypeString
        {
            get
            {
                return ValveTypeDictionary[ValveTypeProp.OriginalValue];
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A static map shared by all instances. The Rotary label comes from the resource file so
        /// it can be localized; the other labels are literals.
        /// </summary>
        public static Dictionary<Operations.ValveType, string> ValveTypeDictionary = new Dictionary<Operations.ValveType, string>
                                                                                         {
                                                                                             {Operations.ValveType.Unknown, "---"},
                                                                                             {Operations.ValveType.D3, "D3"},
                                                                                             {Operations.ValveType.D4, "D4"},
                                                                                             {Operations.ValveType.Rotary, Properties.Gen2ServiceResources.ValveTypeViewModel_ValveTypeDictionary_Rotary},
                                                                                             {Operations.ValveType.RotaryClockwise, "Rotary: CW"},
                                                                                             {
                                                                                                 Operations.ValveType.RotaryCounterClockwise
                                                                                                 ,
                                                                                                 "Rotary: CCW"
                                                                                             },
                                                                                             {
                                                                                                 Operations.ValveType.
                                                                                                 StandaloneFixed050,
                                                                                                 "0.50\" Fixed"
                                                                                             },
                                                                                             {
                                                                                                 Operations.ValveType.
                                                                                                 StandaloneFixed062,
                                                                                                 "0.62\" Fixed"
                                                                                             },
                                                                                             {
                                                                                                 Operations.ValveType.
                                                                                                 StandaloneFixed075,
                                                                                                 "0.75\" Fixed"
                                                                                             },
                                                                                             {
                                                                                                 Operations.ValveType.
                                                                                                 StandaloneStopToStop,
                                                                                                 "Stop-to-Stop"
                                                                                             }
                                                                                         };

        /// <summary>
        /// Maps the generation reported by ValveConnectService to the text shown in ValveGen.
        /// </summary>
        public static Dictionary<Services.Gen, string> GenDictionary = new Dictionary<Services.Gen, string>()
                                                                           {
                                                                               {Services.Gen.Unknown, "---"},
                                                                               {Services.Gen.Gen1, "Gen1"},
                                                                               {Services.Gen.Gen2, "Gen2"}
                                                                           };

        public ValveTypeViewModel(Operations.OperationFactory operationFactory, DataInvalidator dataInvalidator, Services.ValveConnectService valveConnectService)
        {
            mOperationFactory = operationFactory;
            mValveConnectService = valveConnectService;
            // Set before the handlers below are attached, so this assignment reaches only
            // PropertyChanged subscribers of the view model itself.
            ValveTypeProp = new DiffableProperty<Operations.ValveType>();
            MillisecondsTimeout = 500;
            // Registers this instance as a client of the data invalidator.
            dataInvalidator.Register(this);
            ValveTypeProp.PropertyChanged += ValidateDataOnValveTypePropChanged;
            ValveTypeProp.PropertyChanged += UpdateStandaloneStatusOnValveTypePropChanged;
        }

        /// <summary>
        /// Any change on the diffable property can change whether the working value is Unknown, so
        /// DataInvalid is raised on every change.
        /// </summary>
        void ValidateDataOnValveTypePropChanged(object o, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("DataInvalid"));
        }

        /// <summary>
        /// True when the original value is one of the three fixed sizes or Stop-to-Stop. For
        /// example, StandaloneFixed062 gives true, and Rotary or Unknown gives false.
        /// </summary>
        void UpdateStandaloneStatusOnValveTypePropChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {          
            ValveTypeIsStandalone =
                !(ValveTypeProp.OriginalValue != Operations.ValveType.StandaloneFixed050 &&
              ValveTypeProp.OriginalValue != Operations.ValveType.StandaloneFixed062 &&
              ValveTypeProp.OriginalValue != Operations.ValveType.StandaloneFixed075) ||
              ValveTypeProp.OriginalValue == Operations.ValveType.StandaloneStopToStop;
        }

        public void ReadValveType()
        {
            Operations.ValveType valveType;
            var op = mOperationFactory.GetOperation<Operations.ValveTypeOperation, Operations.ValveType>();
            // On a failed read neither the working nor the original value changes.
            if (op.ExecuteRead(out valveType, MillisecondsTimeout))
            {
                // The working value is set to the value read first, so the accept call that
                // follows compares against that same value.
                ValveTypeProp.WorkingValue = valveType;
                ValveTypeProp.AcceptIfValueMatchesWorkingValue(valveType, false);
                // The raise is explicit because ValveTypeString reads the original value, which no
                // setter in this class reports.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("ValveTypeString"));
            }
            // Runs whether or not the read succeeded, so the generation label is refreshed even
            // after a timeout.
            ValveGen = GenDictionary[mValveConnectService.ConnectedValveGen];
        }

        /// <summary>
        /// True when the pending choice is Unknown, for example right after InvalidateData.
        /// </summary>
        public bool DataInvalid
        {
            get
            {
                return ValveTypeProp.WorkingValue == Operations.ValveType.Unknown; 
            }
        }

        public bool WriteValveType()
        {
            var op = mOperationFactory.GetOperation<Operations.ValveTypeOperation, Operations.ValveType>();
            // Captured before the write because ReadValveType overwrites WorkingValue with the
            // value read back, and the check below must compare against what was sent.
            var valveTypeToWrite = ValveTypeProp.WorkingValue;
            if (op.ExecuteWrite(valveTypeToWrite, MillisecondsTimeout))
            {
                ReadValveType();
            }
            // Success is judged by whether the valve reads back the type written, not by the write
            // result alone. If the write fails, no read happens and the pending edit stays, so this
            // returns false.
            return !ValveTypeProp.HasChanged && ValveTypeProp.OriginalValue == valveTypeToWrite;
        }

        /// <summary>
        /// Resets the type, both pending and accepted, to Unknown and the generation label to
        /// "---".
        /// </summary>
        public void InvalidateData()
        {
            ValveTypeProp.WorkingValue = Operations.ValveType.Unknown;
            // Accepts the reset so that Unknown becomes the accepted state rather than a pending
            // edit.
            ValveTypeProp.AcceptDiff();
            ValveGen = GenDictionary[Services.Gen.Unknown];
            // Raised explicitly for the same reason as in ReadValveType: the change to the
            // original value is not reported by any setter here.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("ValveTypeString"));
        }

        /// <summary>
        /// Delegates to ReadValveType, so a refresh also updates ValveGen.
        /// </summary>
        public void RefreshData()
        {
            ReadValveType();
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The handler is copied to a local first so that a subscriber removed between the null
            // check and the call cannot cause a NullReferenceException.
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
