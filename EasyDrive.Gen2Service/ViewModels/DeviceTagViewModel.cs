/*
 * Holds one editable device-tag string as a DiffableProperty and reads it from, or writes it to,
 * the connected device through a DeviceTagOperation for a diff-and-push screen. The constructor
 * empties the tag and registers with the data invalidator. InvalidateData empties the tag again
 * and raises the DataInvalid flag. RefreshData reads the device value and accepts it over any
 * unsaved edit. PushAction hands out WriteDeviceTag, which writes the working value and reads it
 * back, so a push counts as successful only when the device returns the same string.
 */
namespace EasyDrive.Gen2Service.ViewModels
{
    using EasyDrive.Gen2Service.Operations;
    using EasyDrive.Gen2Service.Services;
    using EasyDrive.Gen2Service.Properties;
    using System;
    using System.Collections.Concurrent;
    using System.ComponentModel;
    using System.Collections.Generic;


    public class DeviceTagViewModel : IDiffablePropertyContainer, INotifyPropertyChanged, IDataInvalidatorClient
    {
        private readonly OperationFactory _operationFactory;
        private readonly PreferencesViewModel _preferencesViewModel;


        /// <summary>
        /// Read from the preferences on every use, so a changed timeout applies to the next read or
        /// write.
        /// </summary>
        private int MillisecondsTimeout { get { return _preferencesViewModel.DefaultMillisecondsTimeout; } }

        private DiffableProperty<string> _DeviceTag;
        /// <summary>
        /// Assigning a different instance also raises DeviceTagToolTip and PushAction, so anything
        /// bound to them is re-read; assigning the same instance does nothing.
        /// </summary>
        public DiffableProperty<string> DeviceTag
        {
            get { return _DeviceTag; }
            set
            {
                if (_DeviceTag == value)
                {
                    return;
                }

                _DeviceTag = value;
                RaisePropertyChanged("DeviceTagToolTip");
                RaisePropertyChanged("PushAction");
                RaisePropertyChanged("DeviceTag");
            }
        }

        public string DeviceTagToolTip
        {
            // Built from OriginalValue, the value last accepted from the device, not from the
            // edit. "Default Tag Name" yields that text plus a new line and a hint; any other
            // value, including the empty string left after invalidation, is returned unchanged.
            get { if (DeviceTag.OriginalValue != "Default Tag Name" ) return DeviceTag.OriginalValue; else return DeviceTag.OriginalValue + Environment.NewLine + "Set the device tag in the Connection tab."; }
        }

        /// <summary>
        /// The key matches the DeviceTag property name.
        /// </summary>
        private readonly Dictionary<string, DisplayNameAndToolTip> _propertyDisplayNamesDictionary = new Dictionary<string, DisplayNameAndToolTip>
        {
            {"DeviceTag", new DisplayNameAndToolTip(Gen2ServiceResources.DeviceTagViewModel__propertyDisplayNamesDictionary_Device_Name, "") }
        };

        /// <summary>
        /// Constructor for DeviceTagViewModel
        /// </summary>
        /// <param name="operationFactory">The operation factory.</param>
        /// <param name="preferencesViewModel">The preferences supplying the timeout.</param>
        /// <param name="differencesService">The differences service.</param>
        /// <param name="dataInvalidator">The data invalidator.</param>
        public DeviceTagViewModel(OperationFactory operationFactory, PreferencesViewModel preferencesViewModel,
                                  DifferencesService differencesService, DataInvalidator dataInvalidator)
        {
            // DeviceTag is never assigned in this class, yet SetDeviceTagToEmpty dereferences it
            // two lines later, so this call must leave it non-null.
            this.SetupDiffableProperties(differencesService);
            dataInvalidator.Register(this);
            SetDeviceTagToEmpty();
            _preferencesViewModel = preferencesViewModel;
            // The factory and preferences are assigned after the tag is emptied, because only the
            // read and write paths use them.
            _operationFactory = operationFactory;
        }


        /// <summary>
        /// Wipe out the device tag so things don't try to write to a valve with an unknown device tag.
        /// </summary>
        private void SetDeviceTagToEmpty()
        {
            // Trace: WorkingValue becomes "", and the forced accept then copies "" into
            // OriginalValue, so HasChanged is false and DiffableProperty's first-call acceptance
            // is used up. Later unforced reads are accepted only when they equal the working
            // value.
            DeviceTag.WorkingValue = String.Empty;
            DeviceTag.AcceptIfValueMatchesWorkingValue(string.Empty, true);
            // Detached first, so each invalidation leaves the one handler.
            DeviceTag.PropertyChanged -= RaiseToolTipChanged;
            // Any change on DeviceTag, not just to OriginalValue, re-raises DeviceTagToolTip.
            DeviceTag.PropertyChanged += RaiseToolTipChanged;
        }

        private void RaiseToolTipChanged(object sender, PropertyChangedEventArgs args)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs("DeviceTagToolTip"));
        }

        private bool WriteDeviceTag()
        {            
            // A new operation is requested from the factory on each write.
            var op = _operationFactory.GetOperation<DeviceTagOperation, string>();
            // The write's own result is not checked; the read-back below decides success.
            op.ExecuteWrite(DeviceTag.WorkingValue, MillisecondsTimeout);
            // The read-back is not forced, so if the device returns a different string the edit is
            // kept, still shows as a difference, and false is returned.
            return ReadDeviceTag();
        }


        private bool ReadDeviceTag(bool ignoreExistingValues = false)
        {
            string response;
            var op = _operationFactory.GetOperation<DeviceTagOperation,string>();
            var success = op.ExecuteRead(out response, MillisecondsTimeout);
            // A failed read returns false and leaves DataInvalid and the tag as they were.
            if (!success) return false;

            // Cleared before the comparison, so any successful read marks the data valid even when
            // the value differs from the edit.
            DataInvalid = false;
            // With ignoreExistingValues true the device string overwrites both the working and
            // original values, dropping an unsaved edit. The return value still reports whether
            // the two matched.
            return DeviceTag.AcceptIfValueMatchesWorkingValue(response, ignoreExistingValues);
        }

        public void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #region Implementation of IDataInvalidatorClient

        public void InvalidateData()
        {
            DataInvalid = true;
            // Run after the flag is set, so the tooltip shows the empty string until the next
            // successful read.
            SetDeviceTagToEmpty();
        }

        public void RefreshData()
        {
            // Forced read with its result discarded; if it fails nothing changes and DataInvalid
            // stays true.
            ReadDeviceTag(true);
        }

        private bool _DataInvalid;
        public bool DataInvalid
        {
            get { return _DataInvalid; }
            private set
            {
                if (_DataInvalid == value)
                {
                    return;
                }

                _DataInvalid = value;
                RaisePropertyChanged("DataInvalid");
            }
        }

        #endregion

        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        public Func<bool> PushAction
        {
            // The method group is turned into a new Func each time this getter runs.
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
            // Uses reference comparison, so only a different bag raises the notice.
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
