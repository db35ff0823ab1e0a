/*
 * Keeps the RPU's device tag as an editable string DiffableProperty, reading and writing it
 * through an RpuDeviceTagOperation from the RPU operation factory and following the RPU data
 * invalidator. Construction and every InvalidateRpuData empty both the working and original
 * values, and invalidation also sets RpuDataInvalid. RefreshRpuData reads the tag and takes the
 * device value over any edit. PushAction returns WriteDeviceTag, which writes the working tag,
 * reads it back and reports whether the two strings match, leaving a mismatch visible as a pending
 * difference.
 */
namespace EasyDrive.Gen2Service.ViewModels
{
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using EasyDrive.Gen2Service.Operations;
    using EasyDrive.Gen2Service.Services;
    using EasyDrive.Gen2Service.Properties;
    using AlsaVel.Utils.Wpf;
    using System.Collections.Generic;


    public class RpuDeviceTagViewModel : IDiffablePropertyContainer, INotifyPropertyChanged, IRpuDataInvalidatorClient
    {
        private readonly RpuOperationFactory _operationFactory;
        private readonly PreferencesViewModel _preferencesViewModel;


        /// <summary>
        /// Taken from the preferences on each call, so a timeout change applies to the next
        /// operation.
        /// </summary>
        private int MillisecondsTimeout { get { return _preferencesViewModel.DefaultMillisecondsTimeout; } }

        private DiffableProperty<string> _RpuDeviceTag;
        /// <summary>
        /// A different instance also raises RpuDeviceTagToolTip and PushAction; the same instance
        /// is ignored.
        /// </summary>
        public DiffableProperty<string> RpuDeviceTag
        {
            get { return _RpuDeviceTag; }
            set
            {
                if (_RpuDeviceTag == value)
                {
                    return;
                }

                _RpuDeviceTag = value;
                RaisePropertyChanged("RpuDeviceTagToolTip");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("RpuDeviceTag");
            }
        }

        public string RpuDeviceTagToolTip
        {
            // Depends on OriginalValue only. "Default Tag Name" gets a new line and a hint naming
            // the RPU-100 appended; every other value, including "" after invalidation, is shown
            // as is.
            get { if (RpuDeviceTag.OriginalValue != "Default Tag Name" ) return RpuDeviceTag.OriginalValue; else return RpuDeviceTag.OriginalValue + Environment.NewLine + "Set the RPU-100 device tag in the Connection tab."; }
        }

        /// <summary>
        /// The key matches the RpuDeviceTag property name.
        /// </summary>
        private readonly Dictionary<string, DisplayNameAndToolTip> _propertyDisplayNamesDictionary = new Dictionary<string, DisplayNameAndToolTip>
        {
            {"RpuDeviceTag", new DisplayNameAndToolTip(RpuServiceResources.RpuDeviceTagViewModel__propertyDisplayNamesDictionary_Device_Name, "") }
        };

        /// <summary>
        /// Constructor for RpuDeviceTagViewModel
        /// </summary>
        /// <param name="operationFactory">The RPU operation factory.</param>
        /// <param name="preferencesViewModel">The preferences supplying the timeout.</param>
        /// <param name="differencesService">The differences service.</param>
        /// <param name="dataInvalidator">The RPU data invalidator.</param>
        public RpuDeviceTagViewModel(RpuOperationFactory operationFactory, PreferencesViewModel preferencesViewModel,
                                  DifferencesService differencesService, RpuDataInvalidator dataInvalidator)
        {
            // RpuDeviceTag is never assigned in this class, yet SetDeviceTagToEmpty reads it next,
            // so this call has to leave it non-null.
            this.SetupDiffableProperties(differencesService);
            dataInvalidator.Register(this);
            SetDeviceTagToEmpty();
            _preferencesViewModel = preferencesViewModel;
            // These two fields are set after the tag is emptied, since only the read and write
            // paths need them.
            _operationFactory = operationFactory;
        }


        /// <summary>
        /// Wipe out the device tag so things don't try to write to a valve with an unknown device tag.
        /// </summary>
        private void SetDeviceTagToEmpty()
        {
            // Trace: the working value becomes "", and the forced accept copies it to
            // OriginalValue, so HasChanged is false. Because the first-call acceptance is used up,
            // later unforced reads are accepted only on a match.
            RpuDeviceTag.WorkingValue = String.Empty;
            RpuDeviceTag.AcceptIfValueMatchesWorkingValue(string.Empty, true);
            // Detached first, so each invalidation leaves the one handler.
            RpuDeviceTag.PropertyChanged -= RaiseToolTipChanged;
            // Fires on every RpuDeviceTag notice, whichever property changed.
            RpuDeviceTag.PropertyChanged += RaiseToolTipChanged;
        }

        private void RaiseToolTipChanged(object sender, PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("RpuDeviceTagToolTip"));
        }

        private bool WriteDeviceTag()
        {            
            // A fresh operation is obtained from the factory on each call.
            var op = _operationFactory.GetOperation<RpuDeviceTagOperation, string>();
            // The write's result is ignored; success depends only on the read-back.
            op.ExecuteWrite(RpuDeviceTag.WorkingValue, MillisecondsTimeout);
            // Unforced read-back: a differing device string keeps the edit as a difference and
            // yields false.
            return ReadDeviceTag();
        }


        private bool ReadDeviceTag(bool ignoreExistingValues = false)
        {
            string response;
            var op = _operationFactory.GetOperation<RpuDeviceTagOperation,string>();
            var success = op.ExecuteRead(out response, MillisecondsTimeout);
            // On failure the flag and tag stay unchanged and false is returned.
            if (!success) return false;

            // Cleared by any successful read, whether or not the value matches.
            RpuDataInvalid = false;
            // With ignoreExistingValues true, the device string replaces both the working and
            // original values; the return value still reports whether they were equal.
            return RpuDeviceTag.AcceptIfValueMatchesWorkingValue(response, ignoreExistingValues);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Implementation of IRpuDataInvalidatorClient

        public void InvalidateRpuData()
        {
            RpuDataInvalid = true;
            // Emptying after setting the flag leaves the tooltip blank until a later read
            // succeeds.
            SetDeviceTagToEmpty();
        }

        public void RefreshRpuData()
        {
            // Forced read whose result is dropped; on failure RpuDataInvalid stays true.
            ReadDeviceTag(true);
        }

        private bool _RpuDataInvalid;
        public bool RpuDataInvalid
        {
            get { return _RpuDataInvalid; }
            private set
            {
                if (_RpuDataInvalid == value)
                {
                    return;
                }

                _RpuDataInvalid = value;
                RaisePropertyChanged("RpuDataInvalid");
            }
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public Func<bool> PushAction
        {
            // Each get wraps WriteDeviceTag in a new Func.
            get { return WriteDeviceTag; }
        }

        public Dictionary<string, DisplayNameAndToolTip> PropertyDisplayNamesDictionary
        {
            get { return _propertyDisplayNamesDictionary; }
        }

        #region Implementation of IDiffablePropertyContainer

        private ConcurrentBag<IDiffableProperty> _DiffableProperties;
        public ConcurrentBag<IDiffableProperty> DiffableProperties
        {
            get { return _DiffableProperties; }
            // Reference comparison; only a different bag raises DiffableProperties.
            set
            {
                if (_DiffableProperties == value)
                {
                    return;
                }

                _DiffableProperties = value;
                RaisePropertyChanged("DiffableProperties");
            }
        }
        #endregion

    }

}
