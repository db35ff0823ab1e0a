using System.ComponentModel;
using System.Windows.Input;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// Pairs the value last accepted from the device (OriginalValue) with the edited value
    /// (WorkingValue). HasChanged compares them with object.Equals, so strings compare by content
    /// and null is handled.
    /// </summary>
    public class DiffableProperty<T> : IDiffableProperty, INotifyPropertyChanged
    {
        private string _customTooltip;
        private T _OriginalValue;
        private T _WorkingValue;
        private string _PropertyName;
        private string _DisplayName;
        #region Implementation of IDiffableProperty

        public T OriginalValue
        {
            get { return _OriginalValue; }
            private set
            {
                if (Equals(_OriginalValue, value)) return;
                _OriginalValue = value;
                OnPropertyChanged("HasChanged");
                OnPropertyChanged("OriginalValue");
            }
        }

        public T WorkingValue
        {
            get { return _WorkingValue; }
            set
            {
                if (Equals(_WorkingValue, value)) return;
                _WorkingValue = value;
                OnPropertyChanged("HasChanged");
                OnPropertyChanged("WorkingValue");
            }
        }

        public string PropertyName
        {
            get { return _PropertyName; }
            set
            {
                if (string.Equals(_PropertyName, value)) return;
                _PropertyName = value;
                OnPropertyChanged("PropertyName");
            }
        }

        public string DisplayName
        {
            get { return _DisplayName; }
            set
            {
                if (string.Equals(_DisplayName, value)) return;
                _DisplayName = value;
                OnPropertyChanged("DisplayName");
            }
        }

        public bool HasChanged
        {
            get { return !Equals(WorkingValue, OriginalValue); }
        }

        /// <summary>
        /// A new command object is created on every get.
        /// </summary>
        public ICommand RevertDiffCommand { get { return new DelegateCommand(RevertDiff); } }

        public string ToolTip
        {
            // Empty and null both read as null. The setter compares through the getter, so
            // assigning null over "" is skipped with no notification.
            get { return _customTooltip == "" ? null : _customTooltip; }
            set
            {
                if (string.Equals(ToolTip, value)) return;
                _customTooltip = value;
                OnPropertyChanged("ToolTip");
            }
        }

        public void AcceptDiff()
        {
            OriginalValue = WorkingValue;
        }

        public void RevertDiff()
        {
            WorkingValue = OriginalValue;
            // Raised again so bindings refresh even when the values were already equal and the
            // setter returned early.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("WorkingValue"));
        }

        #endregion

        private bool _originalValueNotSet = true;

        /// <summary>
        /// This method does two things.  One is fairly obvious, but the other is potentially confusing.
        /// 
        /// First, it checks if our working value is equal to the given value: if so, we will display it as being
        /// in-sync with the device on the diff screen.
        /// 
        /// Second, we will treat the given value as our working value the FIRST time this method is called..  
        /// the assumption here is that AcceptIfValueMatchesWorkingValue is called in the constructor of a page
        /// to set the default value that is to be displayed when no read has taken place. 
        /// </summary>
        /// <param name="value">The value read from the device.</param>
        /// <param name="forceAcceptValue">True to accept the value even if it differs from the working value.</param>
        public bool AcceptIfValueMatchesWorkingValue(T value, bool forceAcceptValue = false)
        {
            // Computed before any assignment, so the return says whether the value matched, not
            // whether it was accepted. For example, a first call with working "A" and value "B"
            // accepts "B" as both values but returns false.
            var result = Equals(WorkingValue, value);
            if (result || _originalValueNotSet || forceAcceptValue)
            {
                WorkingValue = value;
                AcceptDiff();
                // After this, a mismatch without forceAcceptValue leaves both values untouched.
                _originalValueNotSet = false;
            }
            return result;
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
    }
}
