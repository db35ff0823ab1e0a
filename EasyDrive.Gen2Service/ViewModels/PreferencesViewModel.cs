/*
 * Keeps an editable copy of user preferences for a WPF preferences panel. The constructor loads
 * the copy from PreferencesSettings.Default, and it is written back only when the save command
 * runs. Every property raises PropertyChanged for its own name, and every one except EnableRotary
 * also raises it for "SavePreferencesCommand". The three commands hand ShowPreferencesView,
 * SavePreferences or Cancel to WrapWithAsync.WrapAndStart, and these methods switch
 * PreferencesVisibility between Visible and Hidden. Cancel discards edits by reloading the stored
 * values, and EnableRotary is never loaded or saved.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class PreferencesViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// These fields hold the edited values, which can differ from PreferencesSettings.Default
        /// until SavePreferences copies them over or Cancel reloads them.
        /// </summary>
        private bool showToolTips;
        private bool scanForGen1Valves;
        private bool scanForRpus;
        private bool scanFor4800Baud;
        private bool enableRotary;
        private int defaultMillisecondsTimeout;
        private int maxGen1Address;
        private int[] availableTimeouts;
        private int[] availableAddresses;
        private Visibility preferencesVisibility;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ShowToolTips
        {
            get { return showToolTips; }
            set
            {
                // This equality guard stops notifications when a binding writes back an unchanged
                // value.
                if (showToolTips == value) return;
                showToolTips = value;
                // Raising a change for the command's name makes bindings read
                // SavePreferencesCommand again, and its getter builds a new DelegateCommand on
                // each read.
                OnPropertyChanged("SavePreferencesCommand");
                OnPropertyChanged("ShowToolTips");
            }
        }

        public bool ScanForGen1Valves
        {
            get { return scanForGen1Valves; }
            set
            {
                if (scanForGen1Valves == value) return;
                scanForGen1Valves = value;
                OnPropertyChanged("SavePreferencesCommand");
                OnPropertyChanged("ScanForGen1Valves");
            }
        }

        public bool ScanForRpus
        {
            get { return scanForRpus; }
            set
            {
                if (scanForRpus == value) return;
                scanForRpus = value;
                OnPropertyChanged("SavePreferencesCommand");
                OnPropertyChanged("ScanForRpus");
            }
        }

        public bool ScanFor4800Baud
        {
            get { return scanFor4800Baud; }
            set
            {
                if (scanFor4800Baud == value) return;
                scanFor4800Baud = value;
                OnPropertyChanged("SavePreferencesCommand");
                OnPropertyChanged("ScanFor4800Baud");
            }
        }

        /// <summary>
        /// EnableRotary is not set in the constructor, SavePreferences or Cancel, so it starts
        /// false and changes only through this setter.
        /// </summary>
        public bool EnableRotary
        {
            get { return enableRotary; }
            set
            {
                if (enableRotary == value) return;
                enableRotary = value;
                OnPropertyChanged("EnableRotary");
            }
        }

        public int DefaultMillisecondsTimeout
        {
            get { return defaultMillisecondsTimeout; }
            set
            {
                if (defaultMillisecondsTimeout == value) return;
                defaultMillisecondsTimeout = value;
                OnPropertyChanged("SavePreferencesCommand");
                // DefaultSecondsTimeout is computed from this field, so its bindings must also be
                // told to refresh.
                OnPropertyChanged("DefaultSecondsTimeout");
                OnPropertyChanged("DefaultMillisecondsTimeout");
            }
        }

        public int MaxGen1Address
        {
            get { return maxGen1Address; }
            set
            {
                if (maxGen1Address == value) return;
                maxGen1Address = value;
                OnPropertyChanged("SavePreferencesCommand");
                OnPropertyChanged("MaxGen1Address");
            }
        }

        public ICommand ShowPreferencesViewCommand
        {
            // Each read returns a new DelegateCommand, and no command state is kept between reads.
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(ShowPreferencesView)); }
        }

        public ICommand SavePreferencesCommand 
        {
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(SavePreferences)); }
        }

        public ICommand CancelSavePreferencesCommand 
        {
            get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(Cancel)); }
        }

        /// <summary>
        /// The setter is private, so the panel's visibility changes only through the three command
        /// methods and the constructor.
        /// </summary>
        public Visibility PreferencesVisibility 
        { 
            get { return preferencesVisibility; }
            private set
            {
                if (preferencesVisibility == value) return;
                preferencesVisibility = value;
                OnPropertyChanged("PreferencesVisibility");
            }
        }

        public int DefaultSecondsTimeout
        {
            // Integer division truncates, so 1500 ms reads as 1 and 999 ms reads as 0.
            get { return DefaultMillisecondsTimeout / 1000; }
            set
            {
                if (DefaultSecondsTimeout == value) return;
                // Setting 3 stores 3000 through DefaultMillisecondsTimeout, whose setter already
                // raises "DefaultSecondsTimeout", so the next line raises that name a second time.
                DefaultMillisecondsTimeout = value * 1000;
                OnPropertyChanged("DefaultSecondsTimeout");
            }
        }

        public int[] AvailableTimeouts
        {
            get { return availableTimeouts; }
            private set
            {
                availableTimeouts = value;
                OnPropertyChanged("AvailableTimeouts");
            }
        }

        public int[] AvailableAddresses
        {
            get { return availableAddresses; }
            private set
            {
                availableAddresses = value;
                OnPropertyChanged("AvailableAddresses");
            }
        }

        public PreferencesViewModel()
        {
            // The panel starts hidden and appears only when ShowPreferencesViewCommand runs.
            PreferencesVisibility = Visibility.Hidden;
            // The values go through the property setters rather than the fields, but no handler is
            // attached yet during construction, so OnPropertyChanged finds PropertyChanged null
            // and raises nothing.
            ShowToolTips = PreferencesSettings.Default.ShowToolTips;
            ScanForGen1Valves = PreferencesSettings.Default.ScanForGen1Valves;
            ScanForRpus = PreferencesSettings.Default.ScanForRpus;
            ScanFor4800Baud = PreferencesSettings.Default.ScanFor4800Baud;
            MaxGen1Address = PreferencesSettings.Default.MaxGen1Address;
            DefaultMillisecondsTimeout = PreferencesSettings.Default.ModbusCommandTimeoutMilliseconds;
            // The timeout choices are the integers 1 to 10, and the default of 1000 ms reads as 1
            // through DefaultSecondsTimeout.
            AvailableTimeouts = Enumerable.Range(1, 10).ToArray();
            // The address choices are the integers 1 to 247, which gives 247 entries.
            AvailableAddresses = Enumerable.Range(1, 247).ToArray();
        }

        private void ShowPreferencesView()
        {
            PreferencesVisibility = Visibility.Visible;
        }

        private void SavePreferences()
        {
            // Every edited value is copied into the shared settings instance first, and Save then
            // persists those user-scoped settings.
            PreferencesSettings.Default.ShowToolTips = ShowToolTips;
            PreferencesSettings.Default.ModbusCommandTimeoutMilliseconds = DefaultMillisecondsTimeout;
            PreferencesSettings.Default.MaxGen1Address = MaxGen1Address;
            PreferencesSettings.Default.ScanForGen1Valves = ScanForGen1Valves;
            PreferencesSettings.Default.ScanForRpus = ScanForRpus;
            PreferencesSettings.Default.ScanFor4800Baud = ScanFor4800Baud;
            PreferencesSettings.Default.Save();

            // The panel hides only after Save returns, so an exception from Save leaves it
            // visible.
            PreferencesVisibility = Visibility.Hidden;
        }

        private void Cancel()
        {
            // Reading back the stored values reverts any unsaved edits, and the setters notify
            // only for values that actually change.
            ShowToolTips = PreferencesSettings.Default.ShowToolTips;
            DefaultMillisecondsTimeout = PreferencesSettings.Default.ModbusCommandTimeoutMilliseconds;
            MaxGen1Address = PreferencesSettings.Default.MaxGen1Address;
            ScanForGen1Valves = PreferencesSettings.Default.ScanForGen1Valves;
            ScanForRpus = PreferencesSettings.Default.ScanForRpus;
            ScanFor4800Baud = PreferencesSettings.Default.ScanFor4800Baud;

            PreferencesVisibility = Visibility.Hidden;
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            // The delegate is copied to a local first, so a handler removed between the null check
            // and the call cannot make the call use null.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
