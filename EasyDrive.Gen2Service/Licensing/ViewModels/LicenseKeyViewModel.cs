/*
 * Presents one dongle license for data binding. Expiry flags all derive from the license's
 * MinutesRemaining, while the display text and the transfer amount derive from ApplicationName and
 * QuantityAvailable, so each setter also raises PropertyChanged for the properties computed from
 * its value.
 */
using System;
using System.ComponentModel;
using EasyDrive.LicenseDongle;

namespace EasyDrive.Gen2Service.Licensing.ViewModels {
    public class LicenseKeyViewModel : INotifyPropertyChanged {
        private EasyDriveLicense _license;
        private string _applicationName;
        private int _quantityAvailable;
        private uint _quantityToMove;
        private bool _noMatchingLicenseOnValve;

        public EasyDriveLicense License {
            get { return _license; }
            private set {
                // An equal value raises nothing; otherwise every property read from the license is
                // re-announced.
                if(_license == value)
                    return;
                _license = value;
                OnPropertyChanged("MinutesRemaining");
                OnPropertyChanged("ExpiresSoon");
                OnPropertyChanged("Expired");
                OnPropertyChanged("NeverExpires");
                OnPropertyChanged("CanBeTransferred");
                OnPropertyChanged("License");
            }
        }

        public string ApplicationName {
            get { return _applicationName; }
            set {
                if(string.Equals(_applicationName, value, StringComparison.Ordinal))
                    return;
                _applicationName = value;
                OnPropertyChanged("AppNamePlusQuantity");
                OnPropertyChanged("ApplicationName");
            }
        }

        public int QuantityAvailable {
            get { return _quantityAvailable; }
            set {
                if(_quantityAvailable == value)
                    return;
                _quantityAvailable = value;
                OnPropertyChanged("AppNamePlusQuantity");
                OnPropertyChanged("QuantityAvailable");
            }
        }

        public string AppNamePlusQuantity {
            // For example, ApplicationName "Pro" with 3 available gives "Pro (3)".
            get { return string.Format("{0} ({1})", ApplicationName, QuantityAvailable); }
        }

        public uint MinutesRemaining {
            get { return License.MinutesRemaining; }
        }

        public bool NoMatchingLicenseOnValve {
            get { return _noMatchingLicenseOnValve; }
            private set {
                if(_noMatchingLicenseOnValve == value)
                    return;
                _noMatchingLicenseOnValve = value;
                OnPropertyChanged("NoMatchingLicenseOnValve");
            }
        }

        public bool ExpiresSoon {
            // Thirty days is 43200 minutes, so 43200 or fewer counts; this is also true once
            // expired, and false for the never-expires value uint.MaxValue.
            get { return (MinutesRemaining <= TimeSpan.FromDays(30).TotalMinutes); }
        }

        public bool Expired {
            get { return (MinutesRemaining == 0U); }
        }

        public bool NeverExpires {
            get { return (MinutesRemaining == uint.MaxValue); }
        }

        public bool CanBeTransferred {
            get { return !License.IsSoftwareLicense; }
        }

        public int QuantityToMove {
            get { return (int) _quantityToMove; }
            set {
                value = Math.Max(0, value);
                // Clamps into 0..QuantityAvailable: with 5 available, -2 becomes 0 and 9 becomes
                // 5. The event fires even if the value did not change.
                _quantityToMove = (uint) Math.Min(QuantityAvailable, value);
                OnPropertyChanged("QuantityToMove");
            }
        }

        public LicenseKeyViewModel(EasyDriveLicense license, bool noMatchingLicenseOnValve) {
            License = license;
            ApplicationName = license.ApplicationName;
            // QuantityAvailable is set before QuantityToMove, which is capped by it, so with zero
            // available the starting 1 becomes 0.
            QuantityAvailable = license.Quantity;
            QuantityToMove = 1;
            NoMatchingLicenseOnValve = noMatchingLicenseOnValve;
        }
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName) {
            // Copying the delegate first keeps a handler that unsubscribes between the check and
            // the call from causing a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if(handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
