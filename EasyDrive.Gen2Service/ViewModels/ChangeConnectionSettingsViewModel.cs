/*
 * Edits the Modbus serial settings of a connected controller and RPU: baud rate, byte order,
 * parity, address and stop bits. The view binds to the working values of five diffable properties.
 * At construction and on every Connected event, those working values are loaded from the settings
 * service and accepted wherever they match. PushSettings writes the working values to the
 * controller and then to the RPU, and ReadSettings reads each device back so AcceptDiffsIfMatching
 * can accept what the device confirms. The invalidator callbacks at the end mark the data stale or
 * force a fresh read.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Services;
using EasyDrive.Modbus;
using AlsaVel.Network;
using AlsaVel.Protocol.Modbus;

namespace EasyDrive.Gen2Service.ViewModels
{
	public class ChangeConnectionSettingsViewModel : IDiffablePropertyContainer, INotifyPropertyChanged, IDataInvalidatorClient, IRpuDataInvalidatorClient
	{
		/// <summary>
		/// Convenience structure for storing the display name and tool tip.
		/// </summary>
		private readonly Dictionary<string, DisplayNameAndToolTip> _propertyDisplayNamesDictionary = new Dictionary<string, DisplayNameAndToolTip>
			{
				{"BaudRateDiffable", new DisplayNameAndToolTip(Gen2ServiceResources.ChangeConnectionSettingsViewModel__propertyDisplayNamesDictionary_Baud_Rate, "")},
				{"ByteOrderDiffable", new DisplayNameAndToolTip(Gen2ServiceResources.ChangeConnectionSettingsViewModel__propertyDisplayNamesDictionary_Byte_Order, "")},
				{"ParityDiffable", new DisplayNameAndToolTip(Gen2ServiceResources.ChangeConnectionSettingsViewModel__propertyDisplayNamesDictionary_Parity, "")},
				{"AddressDiffable", new DisplayNameAndToolTip(Gen2ServiceResources.ChangeConnectionSettingsViewModel__propertyDisplayNamesDictionary_Address, "")},
				{"StopBitsDiffable", new DisplayNameAndToolTip(Gen2ServiceResources.ChangeConnectionSettingsViewModel__propertyDisplayNamesDictionary_Stop_Bits, "")}
			};

		private readonly ValveConnectService _valveConnectService;
		private readonly ModbusSerialSettingsService _modbusSerialSettingsService;
		private readonly PreferencesViewModel _preferencesViewModel;
		private readonly OperationFactory _operationFactory;
		private readonly RpuOperationFactory _rpuOperationFactory;

		// Properties backing fields
		#region
		private DiffableProperty<int> _baudRateDiffable;
		private DiffableProperty<Endian> _byteOrderDiffable;
		private DiffableProperty<System.IO.Ports.Parity> _parityDiffable;
		private DiffableProperty<int> _addressDiffable;
		private DiffableProperty<System.IO.Ports.StopBits> _stopBitsDiffable;
		private List<int> _availableBaudRates;
		private ConcurrentBag<IDiffableProperty> _diffableProperties;
		/// <summary>
		/// Both flags start true, so the data counts as stale until the first successful
		/// ReadSettings clears them.
		/// </summary>
		private bool _dataInvalid = true;
		private bool _rpuDataInvalid = true;
		#endregion

		public ChangeConnectionSettingsViewModel(DifferencesService differencesService, OperationFactory operationFactory,
			RpuOperationFactory rpuOperationFactory, ModbusSerialSettingsService modbusSerialSettingsService,
			ValveConnectService valveConnectService, DataInvalidator dataInvalidator, RpuDataInvalidator rpuDataInvalidator,
			PreferencesViewModel preferencesViewModel, ModbusSerialConnectionService modbusSerialConnectionService)
		{
			_operationFactory = operationFactory;
			_rpuOperationFactory = rpuOperationFactory;
			_modbusSerialSettingsService = modbusSerialSettingsService;
			_valveConnectService = valveConnectService;
			_preferencesViewModel = preferencesViewModel;
			// The value properties below read and write through the *Diffable properties, so those
			// must be assigned by this call before SetSettingsToAppSettings runs below.
			this.SetupDiffableProperties(differencesService);
			dataInvalidator.Register(this);
			rpuDataInvalidator.Register(this);
			// Copied once into a list, so later changes to the connection service's baud rates are
			// not picked up here.
			AvailableBaudRates = modbusSerialConnectionService.AvailableBaudRates.ToList();
			SetSettingsToAppSettings(modbusSerialSettingsService.GetConnectionSettings());
			// Each new connection reloads the stored settings into the working values. The second
			// handler re-announces ShowGen2AndRpuProperties because the connected generation or
			// RPU state may have changed.
			valveConnectService.Connected += () => SetSettingsToAppSettings(modbusSerialSettingsService.GetConnectionSettings());
			valveConnectService.Connected += () => RaisePropertyChanged("ShowGen2AndRpuProperties");
		}

		/// <summary>
		/// Show the user the connection settings that were stored last time they were connected.
		/// </summary>
		private void SetSettingsToAppSettings(ModbusConnectionSettings settings)
		{
			//in settings panel, show the user their current pending changes
			Parity = settings.Parity;
			StopBits = settings.StopBits;
			ByteOrder = settings.ByteOrder;
			Address = settings.Address;
			BaudRate = settings.BaudRate;
			//if no pending changes exist, make the settings immediately available for read
			AcceptDiffsIfMatching(settings);
		}

		/// <summary>
		/// Offers the given settings to all five diffable properties and returns true only if every
		/// one accepted. For example, a read baud rate of 9600 against a working value of 19200
		/// leaves that property pending and returns false. ignoreExistingValues is passed unchanged
		/// to each property.
		/// </summary>
		private bool AcceptDiffsIfMatching(ModbusConnectionSettings settings, bool ignoreExistingValues = false)
		{
			var success = true;
			// &= does not short-circuit, so every property is still offered its value after an
			// earlier one fails.
			success &= BaudRateDiffable.AcceptIfValueMatchesWorkingValue(settings.BaudRate, ignoreExistingValues);
			success &= ByteOrderDiffable.AcceptIfValueMatchesWorkingValue(settings.ByteOrder, ignoreExistingValues);
			success &= ParityDiffable.AcceptIfValueMatchesWorkingValue(settings.Parity, ignoreExistingValues);
			success &= AddressDiffable.AcceptIfValueMatchesWorkingValue(settings.Address, ignoreExistingValues);
			success &= StopBitsDiffable.AcceptIfValueMatchesWorkingValue(settings.StopBits, ignoreExistingValues);
			return success;
		}

		/// <summary>
		/// Writes to each connected device, the controller first and the RPU only if the controller
		/// write succeeded, then reads both back. With neither device connected nothing is written,
		/// but ReadSettings still runs and clears both invalid flags.
		/// </summary>
		public bool PushSettings()
		{
			var connectionSettings = new ModbusConnectionSettings { Parity = Parity, StopBits = StopBits, ByteOrder = ByteOrder, Address = (ushort)Address, BaudRate = BaudRate };
			// Cloned before the controller write so the settings in effect before this push can be
			// saved back to the service ahead of the RPU write.
			var previousConnectionSettings = _modbusSerialSettingsService.GetConnectionSettings().Clone();
			var success = true;
			if (_valveConnectService.IsControllerConnected)
			{
				var operation = _operationFactory.GetOperation<ModbusConnectionSettingsOperation, ModbusConnectionSettings, ModbusSerialSettingsService>(_modbusSerialSettingsService);
				success = operation.ExecuteWrite(connectionSettings, MillisecondsTimeout);
			}
			if (success && _valveConnectService.IsRpuConnected)
			{
				_modbusSerialSettingsService.SaveConnectionSettings(previousConnectionSettings); //RPU doesn't reply until RS485 interface is powered off (gen2 valve must be powered off)
				var operation = _rpuOperationFactory.GetOperation<RpuModbusConnectionSettingsOperation, ModbusConnectionSettings, ModbusSerialSettingsService>(_modbusSerialSettingsService);
				success = operation.ExecuteWrite(connectionSettings, MillisecondsTimeout);
			}
			if (success)
			{
				// The read-back confirms the devices took the new values: a device that kept an
				// old value fails AcceptDiffsIfMatching and the push reports false.
				success &= ReadSettings();
			}

			return success;
		}

		/// <summary>
		/// Reads the controller first and then the RPU, offering each result to
		/// AcceptDiffsIfMatching. A failed controller read or a mismatch skips the RPU entirely.
		/// ignoreExistingValues is true only from the two Refresh methods.
		/// </summary>
		private bool ReadSettings(bool ignoreExistingValues = false)
		{
			ModbusConnectionSettings settings;
			var success = true;
			if (_valveConnectService.IsControllerConnected)
			{
				var operation = _operationFactory.GetOperation<ModbusConnectionSettingsOperation, ModbusConnectionSettings, ModbusSerialSettingsService>(_modbusSerialSettingsService);
				success = operation.ExecuteRead(out settings, MillisecondsTimeout);
				if (success)
				{
					success = AcceptDiffsIfMatching(settings, ignoreExistingValues);
				}
			}
			if (success && _valveConnectService.IsRpuConnected)
			{
				var operation = _rpuOperationFactory.GetOperation<RpuModbusConnectionSettingsOperation, ModbusConnectionSettings, ModbusSerialSettingsService>(_modbusSerialSettingsService);
				success = operation.ExecuteRead(out settings, MillisecondsTimeout);
				if (success)
				{
					success = AcceptDiffsIfMatching(settings, ignoreExistingValues);
				}
			}
			// Both flags clear together after full success, even when only one device or none is
			// connected. On failure they keep their previous state.
			if (success)
			{
				DataInvalid = false;
				RpuDataInvalid = false;
			}
			return success;
		}

		/// <summary>
		/// Read from preferences on every access, so a changed default timeout applies to the next
		/// read or write.
		/// </summary>
		public int MillisecondsTimeout
		{
			get { return _preferencesViewModel.DefaultMillisecondsTimeout; }
		}

		/// <summary>
		/// Each value property exposes its diffable property's working value. An equal value
		/// returns early with no notifications. Otherwise PushAction is raised too, so bindings
		/// re-fetch that delegate after every edit.
		/// </summary>
		public int BaudRate
		{
			get { return BaudRateDiffable.WorkingValue; }
			set
			{
				if (BaudRate == value)
				{
					return;
				}
				BaudRateDiffable.WorkingValue = value;
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("BaudRate");
            }
		}

		public Endian ByteOrder
		{
			get { return ByteOrderDiffable.WorkingValue; }
			set
			{
				if (ByteOrder == value)
				{
					return;
				}
				ByteOrderDiffable.WorkingValue = value;
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("ByteOrder");
            }
		}

		public System.IO.Ports.Parity Parity
		{
			get { return ParityDiffable.WorkingValue; }
			set
			{
				if (Parity == value)
				{
					return;
				}
				ParityDiffable.WorkingValue = value;
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("Parity");
            }
		}

		public int Address
		{
			get { return AddressDiffable.WorkingValue; }
			set
			{
				if (Address == value)
				{
					return;
				}
				AddressDiffable.WorkingValue = value;
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("Address");
            }
		}

		public System.IO.Ports.StopBits StopBits
		{
			get { return StopBitsDiffable.WorkingValue; }
			set
			{
				if (StopBits == value)
				{
					return;
				}
				StopBitsDiffable.WorkingValue = value;
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("StopBits");
            }
		}

		public string Gen1ChangeSettingsMessage
		{
			get { return Gen2ServiceResources.ChangeConnectionSettingsViewModel_Gen1ChangeSettingsMessage_After_sending_new_settings_to_a_Gen1_valve__you_must_cycle_power_to_the_valve_to_use_the_new_settings_; }
		}

		/// <summary>
		/// False for a Gen1-only connection. It is computed on every get and re-announced by the
		/// constructor's Connected handler.
		/// </summary>
		public bool ShowGen2AndRpuProperties
		{
			get { return (_valveConnectService.ConnectedValveGen == Gen.Gen2) || _valveConnectService.IsRpuConnected; }
		}

		/// <summary>
		/// Replacing a diffable property also raises its value property and PushAction, because
		/// those read through it. The four setters below follow the same pattern.
		/// </summary>
		public DiffableProperty<int> BaudRateDiffable
		{
			get { return _baudRateDiffable; }
			set
			{
				if (_baudRateDiffable == value)
				{
					return;
				}
				_baudRateDiffable = value;
				RaisePropertyChanged("BaudRate");
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("BaudRateDiffable");
			}
		}

		public DiffableProperty<Endian> ByteOrderDiffable
		{
			get { return _byteOrderDiffable; }
			set
			{
				if (_byteOrderDiffable == value)
				{
					return;
				}
				_byteOrderDiffable = value;
				RaisePropertyChanged("ByteOrder");
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("ByteOrderDiffable");
			}
		}

		public DiffableProperty<System.IO.Ports.Parity> ParityDiffable
		{
			get { return _parityDiffable; }
			set
			{
				if (_parityDiffable == value)
				{
					return;
				}
				_parityDiffable = value;
				RaisePropertyChanged("Parity");
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("ParityDiffable");
			}
		}

		public DiffableProperty<int> AddressDiffable
		{
			get { return _addressDiffable; }
			set
			{
				if (_addressDiffable == value)
				{
					return;
				}
				_addressDiffable = value;
				RaisePropertyChanged("Address");
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("AddressDiffable");
			}
		}

		public DiffableProperty<System.IO.Ports.StopBits> StopBitsDiffable
		{
			get { return _stopBitsDiffable; }
			set
			{
				if (_stopBitsDiffable == value)
				{
					return;
				}
				_stopBitsDiffable = value;
				RaisePropertyChanged("StopBits");
				RaisePropertyChanged("PushAction");
				RaisePropertyChanged("StopBitsDiffable");
			}
		}

		/// <summary>
		/// Returns the shared static dictionaries, so every instance sees the same objects.
		/// </summary>
		public Dictionary<System.IO.Ports.Parity, string> ParityDictionary
		{
			get { return ConnectionStringDictionaries.ParityDictionary; }
		}

		public Dictionary<Endian, string> ByteOrderDictionary
		{
			get { return ConnectionStringDictionaries.ByteOrderDictionary; }
		}

		public Dictionary<System.IO.Ports.StopBits, string> StopBitsDictionary
		{
			get { return ConnectionStringDictionaries.StopBitsDictionary; }
		}

		public IEnumerable<int> AvailableAddresses
		{
			get { return ModbusProtocolSettings.AvailableAddresses; }
		}

		public List<int> AvailableBaudRates
		{
			get { return _availableBaudRates; }
			set
			{
				if (_availableBaudRates == value)
				{
					return;
				}
				_availableBaudRates = value;
				RaisePropertyChanged("AvailableBaudRates");
			}
		}

		/// <summary>
		/// Builds a new delegate bound to PushSettings on every get.
		/// </summary>
		public Func<bool> PushAction
		{
			get { return PushSettings; }
		}

		public ConcurrentBag<IDiffableProperty> DiffableProperties
		{
			get { return _diffableProperties; }
			set
			{
				if (_diffableProperties == value)
				{
					return;
				}
				_diffableProperties = value;
				RaisePropertyChanged("DiffableProperties");
			}
		}

		#region IPropertyChangedInfrastructure

		public event PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// The handler is copied to a local so an unsubscribe between the null check and the call
		/// cannot produce a null invocation.
		/// </summary>
		public void RaisePropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion

		public Dictionary<string, DisplayNameAndToolTip> PropertyDisplayNamesDictionary
		{
			get { return _propertyDisplayNamesDictionary; }
		}

		/// <summary>
		/// Only InvalidateData sets this and only a successful ReadSettings clears it; an event is
		/// raised only on an actual change.
		/// </summary>
		public bool DataInvalid
		{
			get { return _dataInvalid; }
			private set
			{
				if (_dataInvalid == value)
				{
					return;
				}
				_dataInvalid = value;
				RaisePropertyChanged("DataInvalid");
			}
		}

		public void InvalidateData()
		{
			DataInvalid = true;
		}
		/// <summary>
		/// Forces a read of both devices with ignoreExistingValues true. On success it also clears
		/// RpuDataInvalid, because ReadSettings covers the controller and the RPU together.
		/// </summary>
		public void RefreshData()
		{
			ReadSettings(true);
		}

		public bool RpuDataInvalid
		{
			get { return _rpuDataInvalid; }
			private set
			{
				if (_rpuDataInvalid == value)
				{
					return;
				}
				_rpuDataInvalid = value;
				RaisePropertyChanged("RpuDataInvalid");
			}
		}

		public void InvalidateRpuData()
		{
			RpuDataInvalid = true;
		}
		/// <summary>
		/// Same read as RefreshData, so a successful refresh of either kind clears both flags.
		/// </summary>
		public void RefreshRpuData()
		{
			ReadSettings(true);
		}
	}
}
