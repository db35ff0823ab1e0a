/*
 * Drives the firmware update screen for the connected valve unit. It shows the screen, loads and
 * checks a firmware file chosen by path, and runs a fixed sequence of device operations one after
 * another: enter boot, erase flash, program image, exit boot. Progress, status and failure text
 * are published through property change notifications. Commands start work through WrapWithAsync,
 * and a cancel command sets a flag that the step loop and retry loops check between device calls.
 * Opening the screen suspends the data invalidator's refresh requests, and finishing or closing
 * the update resumes them.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using EasyDrive.Gen2ModeService;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Reprogramming;
using EasyDrive.Gen2Service.Services;
using AlsaVel.Utils;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
	public class RpuUpdateFirmwareViewModel : INotifyPropertyChanged, IRpuDataInvalidatorClient
	{
		private const int _millisecondsTimeout = 750;
		/// <summary>
		/// Pause in milliseconds between run-mode retries in WaitForRunMode; with the default 500
		/// and up to 9 retries, a wait that never sees the expected mode sleeps at least 4.5
		/// seconds in total.
		/// </summary>
		public int SleepInterval = 500;
		private readonly IOperationWithReturn<FirmwareImage> _enterBootOperation;
		private readonly IOperationWithReturn<FirmwareImage> _exitBootOperation;
		private readonly IOperationWithReturn<FirmwareImage> _eraseFlashOperation;
		private readonly IProgramFlashOperation _sendImageOperation;
		private readonly IOperationWithReturn<RpuRunMode> _runModeOperation;
		private readonly IOperationWithReturn<Byte[]> _enterConfigModeOperation;
		private readonly IOperationWithReturn<Object> _exitConfigModeOperation;
		private readonly IOperationWithReturn<uint> _readValueModeOperation;
		private readonly IOperationWithReturn<RegisterValueBlockList> _readAllRegistersOperation;
		/// <summary>
		/// Ordered steps run by UpdateFirmware, each returning false on failure; the order matters
		/// because erase and program refuse to run unless the unit reports boot mode.
		/// </summary>
		private readonly Func<bool>[] _updateFirmwareStepsRpu;        
		private readonly RpuDataInvalidator _dataInvalidator;
		private FirmwareImage _image;
		/// <summary>
		/// Set by CancelFirmwareUpdate and cleared by ResetUpdateState; it is polled between device
		/// calls and does not interrupt a call already running.
		/// </summary>
		private bool _cancelRequested;
		/// <summary>
		/// Source for the latest auto-connect attempt; replaced on each CallAutoConnect, and
		/// cancelled and cleared by a cancel during programming.
		/// </summary>
		private CancellationTokenSource _cts;
		private RegisterValueBlockList _registers;
		private readonly RpuOperationFactory _operationFactory;
		private readonly ModbusCommunicationViewModel _modbusCommunicationViewModel;

		public event PropertyChangedEventHandler PropertyChanged;

		public ICommand UpdateFirmwareCommand
		{
			// A new command is built on each read, so raising a change for this property makes
			// bindings fetch a fresh command.
			get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(UpdateFirmware)); }
		}
		public ICommand CancelFirmwareUpdateCommand
		{
			get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(CancelFirmwareUpdate)); }
		}
		public ICommand ShowFirmwareUpdateViewCommand
		{
			get { return new DelegateCommand(() => WrapWithAsync.WrapAndStart(ShowFirmwareUpdateView)); }
		}

		private Visibility _updateFirmwareVisibility;
		private readonly IValveConnectService _valveConnectService;

		public Visibility UpdateFirmwareVisibility
		{
			get { return _updateFirmwareVisibility; }
			private set
			{
				if (_updateFirmwareVisibility == value)
					return;
				_updateFirmwareVisibility = value;
				// ManageFirmwareUpdateVisible is derived from this value, so it is notified too.
				OnPropertyChanged("ManageFirmwareUpdateVisible");
				OnPropertyChanged("UpdateFirmwareVisibility");
			}
		}

		private string _imageDescription;

		public string ImageDescription
		{
			get { return _imageDescription; }
			private set
			{
				if (string.Equals(_imageDescription, value, StringComparison.Ordinal))
					return;
				_imageDescription = value;
				OnPropertyChanged("ImageDescription");
			}
		}

		private string _imageVersion;

		public string ImageVersion
		{
			get { return _imageVersion; }
			private set
			{
				if (string.Equals(_imageVersion, value, StringComparison.Ordinal))
					return;
				_imageVersion = value;
				OnPropertyChanged("ImageVersion");
			}
		}

		private string _imageBuildDate;

		public string ImageBuildDate
		{
			get { return _imageBuildDate; }
			private set
			{
				if (string.Equals(_imageBuildDate, value, StringComparison.Ordinal))
					return;
				_imageBuildDate = value;
				OnPropertyChanged("ImageBuildDate");
			}
		}

		private string _bootStatus;

		public string BootStatus
		{
			get { return _bootStatus; }
			private set
			{
				if (string.Equals(_bootStatus, value, StringComparison.Ordinal))
					return;
				_bootStatus = value;
				OnPropertyChanged("BootStatus");
			}
		}

		private string _bootVersion;

		public string BootVersion
		{
			get { return _bootVersion; }
			private set
			{
				if (string.Equals(_bootVersion, value, StringComparison.Ordinal))
					return;
				_bootVersion = value;
				OnPropertyChanged("BootVersion");
			}
		}

		private string _firmwareFilePath;

		public string FirmwareFilePath
		{
			get { return _firmwareFilePath; }
			set
			{
				if (string.Equals(_firmwareFilePath, value, StringComparison.Ordinal))
					return;
				_firmwareFilePath = value;
				// ShowFailureMessage also depends on the path, so it is notified along with the
				// path.
				OnPropertyChanged("ShowFailureMessage");
				OnPropertyChanged("FirmwareFilePath");
			}
		}

		private string _firmwareFileInvalidMessage;

		public string FirmwareFileInvalidMessage
		{
			get { return _firmwareFileInvalidMessage; }
			set
			{
				if (string.Equals(_firmwareFileInvalidMessage, value, StringComparison.Ordinal))
					return;
				_firmwareFileInvalidMessage = value;
				OnPropertyChanged("ShowFirmwareFileInvalidMessage");
				OnPropertyChanged("FirmwareFileInvalidMessage");
			}
		}

		private string _prompt;

		public string Prompt
		{
			get { return _prompt; }
			private set
			{
				if (string.Equals(_prompt, value, StringComparison.Ordinal))
					return;
				_prompt = value;
				OnPropertyChanged("ShowPrompt");
				OnPropertyChanged("Prompt");
			}
		}

		private string _failureMessage;

		public string FailureMessage
		{
			get { return _failureMessage; }
			set
			{
				if (string.Equals(_failureMessage, value, StringComparison.Ordinal))
					return;
				_failureMessage = value;
				OnPropertyChanged("ShowFailureMessage");
				OnPropertyChanged("FailureMessage");

				// An empty or null message only clears the display; any other message is also
				// logged as an error with the loaded image's version, or an empty version when no
				// image is loaded.
				if( string.IsNullOrEmpty(value) )
					return;

				string message = String.Format(RpuServiceResources.RpuUpdateFirmwareViewModel_FailureMessage_Firmware_update_failed__Firmware_version___0___Failure___1_, _image != null ? _image.Version : "", value);
				Logger.Error(message);
			}
		}

		private bool _updateFailed;

		public bool UpdateFailed
		{
			get { return _updateFailed; }
			set
			{
				if (_updateFailed == value)
					return;
				_updateFailed = value;
				OnPropertyChanged("UpdateFailed");
			}
		}

		private bool _updateSucceeded;

		public bool UpdateSucceeded
		{
			get { return _updateSucceeded; }
			set
			{
				if (_updateSucceeded == value)
					return;
				_updateSucceeded = value;
				// UpdateFirmwareCommand is notified too, so bindings fetch the command again once
				// the outcome changes.
				OnPropertyChanged("UpdateFirmwareCommand");
				OnPropertyChanged("UpdateSucceeded");
			}
		}

		private bool _updateCancelled;

		public bool UpdateCancelled
		{
			get { return _updateCancelled; }
			set
			{
				if (_updateCancelled == value)
					return;
				_updateCancelled = value;
				OnPropertyChanged("UpdateCancelled");
			}
		}
		private bool _haveValidFile;

		public bool HaveValidFile
		{
			get { return _haveValidFile; }
			set
			{
				if (_haveValidFile == value)
					return;
				_haveValidFile = value;
				OnPropertyChanged("HaveValidFile");
			}
		}

		private bool _programmingInProgress;

		public bool ProgrammingInProgress
		{
			get { return _programmingInProgress; }
			set
			{
				if (_programmingInProgress == value)
					return;
				_programmingInProgress = value;
				OnPropertyChanged("CancelFirmwareUpdateCommand");
				OnPropertyChanged("ProgrammingInProgress");
			}
		}

		public bool ShowFailureMessage
		{
			// A failure is shown only while a firmware path is set, so clearing the path hides the
			// message without clearing it.
			get { return !string.IsNullOrEmpty(FirmwareFilePath) && !string.IsNullOrEmpty(FailureMessage); }
		}

		public bool ShowFirmwareFileInvalidMessage
		{
			get { return !string.IsNullOrEmpty(FirmwareFileInvalidMessage); }
		}

		public bool ShowPrompt
		{
			get { return !string.IsNullOrEmpty(Prompt); }
		}

		private double _updateProgress;

		public double UpdateProgress
		{
			get { return _updateProgress; }
			private set
			{
				if (_updateProgress == value)
					return;
				_updateProgress = value;
				OnPropertyChanged("UpdateProgress");
			}
		}

		private RpuRunMode _currentRunMode;

		public RpuRunMode CurrentRunMode
		{
			get { return _currentRunMode; }
			set
			{
				if (_currentRunMode == value)
					return;
				_currentRunMode = value;
				// RpuDataInvalid is derived from the current run mode.
				OnPropertyChanged("RpuDataInvalid");
				OnPropertyChanged("CurrentRunMode");
			}
		}

		private RpuRunMode _lastKnownRunMode;

		/// <summary>
		/// Unlike CurrentRunMode, a failed read does not reset this, so it keeps the last mode
		/// actually read (see ReadRunMode).
		/// </summary>
		public RpuRunMode LastKnownRunMode
		{
			get { return _lastKnownRunMode; }
			set
			{
				if (_lastKnownRunMode == value)
					return;
				_lastKnownRunMode = value;
				OnPropertyChanged("LastKnownRunModeWasBoot");
				OnPropertyChanged("LastKnownRunMode");
			}
		}

		public bool LastKnownRunModeWasBoot
		{
			get { return LastKnownRunMode == RpuRunMode.Boot; }
		}

		/// <summary>
		/// Fetches each device operation once from the factory, subscribes to connect and
		/// invalidation notices, and starts with both run modes Unknown and the update screen
		/// hidden.
		/// </summary>
		public RpuUpdateFirmwareViewModel(RpuOperationFactory operationFactory, RpuDataInvalidator dataInvalidator, ModbusCommunicationViewModel modbusCommunicationViewModel, IValveConnectService valveConnectService  )
		{
			_modbusCommunicationViewModel = modbusCommunicationViewModel;
			_operationFactory = operationFactory;
			_valveConnectService = valveConnectService;
			_valveConnectService.PreviewConnected += ReadRunModeResumeRefreshesIfConnected;
			_dataInvalidator = dataInvalidator;
			dataInvalidator.Register(this);
			CurrentRunMode = RpuRunMode.Unknown;
			LastKnownRunMode = RpuRunMode.Unknown;
			_enterBootOperation = operationFactory.GetOperation<RpuEnterBootOperation, FirmwareImage>();
			_exitBootOperation = operationFactory.GetOperation<RpuExitBootOperation, FirmwareImage>();
			_eraseFlashOperation = operationFactory.GetOperation<RpuEraseApplicationFlashOperation, FirmwareImage>();
			// The cast requires the factory to return an operation that also implements
			// IProgramFlashOperation, whose progress event, Cancel and FailedLine members are used
			// below.
			_sendImageOperation = (IProgramFlashOperation)operationFactory.GetOperation<RpuProgramFlashOperation, FirmwareImage>();
			_runModeOperation = operationFactory.GetOperation<RpuRunModeOperation, RpuRunMode>();
		    _enterConfigModeOperation = operationFactory.GetOperation<RpuEnterConfigurationModeOperation, Byte[]>();
            _exitConfigModeOperation = operationFactory.GetOperation<RpuExitConfigurationModeOperation, Object>();
            _readValueModeOperation = operationFactory.GetOperation<RpuGetNumberOperation, UInt32>();
            _readAllRegistersOperation = operationFactory.GetOperation<ExportAllDataOperation, RegisterValueBlockList>();
			// Programming reports fill 90 percent of the bar and ExitBoot adds the rest; for
			// example, a report of 50 shows 45.
			_sendImageOperation.ProgressUpdate += progress => UpdateProgress = progress * 0.9;

			_updateFirmwareStepsRpu = new Func<bool>[]
			{
				EnterBoot,
				EraseFlash,
				SendImage,
				ExitBoot
			};
			UpdateFirmwareVisibility = Visibility.Hidden;
			// This is set before the PropertyChanged handler below is attached, and an empty
			// message is never logged.
			FailureMessage = "";
			// Reloads the file only when FirmwareFilePath actually changes, because its setter
			// returns early on an equal value.
			PropertyChanged += (sender, args) =>
			{
				if (args.PropertyName == "FirmwareFilePath")
					LoadFirmwareFile();
			};
		}

		public bool ManageFirmwareUpdateVisible
		{
			get { return UpdateFirmwareVisibility == Visibility.Visible; }
		}

		/// <summary>
		/// Runs the steps in order and stops at the first failure or after any step during which
		/// cancel was requested. Cancel is checked first, so a step that failed because of a cancel
		/// is reported as cancelled rather than failed. The finally block always clears
		/// ProgrammingInProgress and resumes the refreshes that ShowFirmwareUpdateView suspended.
		/// It asks for refreshes only if ExitBoot set UpdateSucceeded.
		/// </summary>
		public void UpdateFirmware()
		{
			try
			{
				// This sets ProgrammingInProgress, so a cancel arriving while the steps run stops
				// programming instead of closing the screen.
				ResetUpdateState();

				foreach (Func<bool> step in _updateFirmwareStepsRpu)
				{
					bool stepSuccessful = step();

					if (_cancelRequested)
					{
						UpdateCancelled = true;
						break;
					}

					if (stepSuccessful == false)
					{
						UpdateFailed = true;
						// A failed step resets the bar so that partial progress is not left
						// showing.
						UpdateProgress = 0;
						break;
					}
				}
			}
			finally
			{
				ProgrammingInProgress = false;
				_dataInvalidator.ResumeRefreshRequests();
				if (UpdateSucceeded)
					_dataInvalidator.AttemptRefreshes();
			}
		}

		private void ResetUpdateState()
		{
			UpdateFailed = false;
			UpdateSucceeded = false;
			UpdateCancelled = false;
			ProgrammingInProgress = true;
			UpdateProgress = 0;
			Prompt = "";
			_cancelRequested = false;
		}

		/// <summary>
		/// Has two meanings. While programming, it only requests a stop by cancelling the flash
		/// transfer and any pending auto-connect, and leaves cleanup to UpdateFirmware. Otherwise
		/// it closes the screen, drops the image and path, resumes refreshes and starts
		/// auto-connect if the unit is not connected.
		/// </summary>
		private void CancelFirmwareUpdate()
		{
			if (ProgrammingInProgress)
			{
				_cancelRequested = true;
				_sendImageOperation.Cancel();
				if (_cts != null)
				{
					_cts.Cancel();
					// Clearing the field keeps the next CallAutoConnect from cancelling this
					// source a second time.
					_cts = null;
				}
			}
			else
			{
				_image = null;
				FirmwareFilePath = "";
				_dataInvalidator.ResumeRefreshRequests();
				UpdateFirmwareVisibility = Visibility.Hidden;
				if (!_valveConnectService.IsRpuConnected)
					_valveConnectService.AutoConnect();
				// During programming the step loop clears this once it has stopped.
				ProgrammingInProgress = false;
			}
		}

	    /// <summary>
	    /// Resets every outcome and file value before showing the screen, then suspends refreshes
	    /// and invalidates data. Setting the path to empty runs LoadFirmwareFile only if the path
	    /// was not already empty.
	    /// </summary>
	    private void ShowFirmwareUpdateView()
		{
			UpdateFailed = false;
			UpdateSucceeded = false;
			UpdateCancelled = false;
			FirmwareFilePath = "";
			FailureMessage = "";
			Prompt = "";
			_image = null;
			HaveValidFile = false;
			UpdateFirmwareVisibility = Visibility.Visible;
			_dataInvalidator.SuspendRefreshRequests();
			_dataInvalidator.Invalidate(false);
		}

		/// <summary>
		/// Cancels any earlier attempt before starting a new one and returns the connect result.
		/// </summary>
		private bool CallAutoConnect()
		{
			if (_cts != null)
				_cts.Cancel();
			// The new source is kept in a local too, since a cancel may clear the field meanwhile.
			var cts = new CancellationTokenSource();
			_cts = cts;
			return _valveConnectService.AutoConnect(cts.Token);
		}

		/// <summary>
		/// Reads a number from the unit, derives a digest from it and the key bytes through
		/// ModeService.GetDigest, and writes that digest to enter configuration mode. A failed read
		/// returns false without writing, and both calls use a 9000 ms timeout.
		/// </summary>
		public bool EnterConfigMode()
		{
			// Configuration key placeholder.
			Byte[] cdl = new byte[16];

			uint spin_value;
			if (_readValueModeOperation.ExecuteRead(out spin_value, 9000) == false)
			{
				return false;
			}

			Byte[] digest = ModeService.GetDigest(spin_value, cdl);

			return _enterConfigModeOperation.ExecuteWrite(digest, 9000);
		}

		public bool ExitConfigMode()
		{
			return _exitConfigModeOperation.ExecuteWrite(null, 9000);
		}

		private bool ReadRegisters()
		{
			_registers = null;
			return _readAllRegistersOperation.ExecuteRead(out _registers, 9000);
		}

		private bool WriteRegisters()
		{
			// Writes back whatever ReadRegisters last stored in _registers, so it depends on that
			// read having run first.
			return _readAllRegistersOperation.ExecuteWrite(_registers, 9000);
		}

		/// <summary>
		/// Skips the command when the unit already reports boot mode, so a unit left in boot can be
		/// reprogrammed directly. Otherwise success is judged only by the run mode read back after
		/// WaitForRunMode, not by the result of the write.
		/// </summary>
		public bool EnterBoot()
		{
			if (CurrentRunMode.IsBoot())
				return true;

			WaitForRunMode(RpuRunMode.Boot, _enterBootOperation);

			bool enteredBootSuccessfully = CurrentRunMode.IsBoot();

			if (!enteredBootSuccessfully)
				FailureMessage = RpuServiceResources.RpuUpdateFirmwareViewModel_EnterBoot_Could_not_enter_boot_;

			return enteredBootSuccessfully;
		}

		/// <summary>
		/// Sends the command once and reads the mode, then retries up to 9 times, sleeping
		/// SleepInterval before each retry. A retry resends and rereads only when auto-connect
		/// reports success. The loop stops early on the expected mode or a cancel and returns
		/// nothing, so callers check CurrentRunMode.
		/// </summary>
		private void WaitForRunMode(RpuRunMode expectedRunMode, IOperationWithReturn<FirmwareImage> enterOrExitOp)
		{
			int count = 0;
			enterOrExitOp.ExecuteWrite(null, 1000);
			ReadRunMode();
			while (CurrentRunMode != expectedRunMode && count < 9 && !_cancelRequested)
			{
				Thread.Sleep(SleepInterval);
				if (CallAutoConnect())
				{
					enterOrExitOp.ExecuteWrite(null, 1000);
					ReadRunMode();
				}

				count++;
			}
		}

		/// <summary>
		/// Treats a unit that is not in boot mode as done. Otherwise it tries auto-connect up to 10
		/// times and adds 0.5 to the bar per try, so from 90 the bar climbs to at most 95 before it
		/// is set to 95 anyway. It then leaves boot and judges success by reading Application mode.
		/// </summary>
		public bool ExitBoot()
		{
			if (CurrentRunMode.IsNotBoot())
				return true;

			bool reconnected = false;
			int count = 0;

			while (!reconnected && count < 10)
			{
				reconnected = CallAutoConnect();
				count++;
				UpdateProgress += 0.5;
				if (_cancelRequested)
					return false;
			}
			UpdateProgress = 95;

			WaitForRunMode(RpuRunMode.Application, _exitBootOperation);

			// This is the only place UpdateSucceeded becomes true, and UpdateFirmware relies on it
			// to request refreshes.
			UpdateSucceeded = CurrentRunMode == RpuRunMode.Application;
			if (UpdateSucceeded)
			{
				UpdateProgress = 100;
				FailureMessage = "";
				UpdateFailed = false;
				Thread.Sleep(1000);
			}
			else
			{
				FailureMessage = RpuServiceResources.RpuUpdateFirmwareViewModel_ExitBoot_Valve_did_not_load_new_firmware_;
			}

			return UpdateSucceeded;
		}

		/// <summary>
		/// Refuses to erase unless the current run mode is boot, which the EnterBoot step before it
		/// established.
		/// </summary>
		public bool EraseFlash()
		{
			if (CurrentRunMode.IsNotBoot())
				return false;

			bool flashErasedSuccessfully = _eraseFlashOperation.ExecuteWrite(null, 1000);

			if (!flashErasedSuccessfully)
				FailureMessage = RpuServiceResources.RpuUpdateFirmwareViewModel_EraseFlash_Could_not_erase_application_flash_;

			return flashErasedSuccessfully;
		}

		/// <summary>
		/// Needs boot mode and a loaded image. The transfer has a 90000 ms timeout, and on failure
		/// the message includes the line the operation reports as failed.
		/// </summary>
		public bool SendImage()
		{
			if (CurrentRunMode.IsNotBoot())
				return false;

			if (_image == null)
			{
				FailureMessage = RpuServiceResources.RpuUpdateFirmwareViewModel_SendImage_Firmware_image_was_not_valid_;
				return false;
			} 

			bool sendImageSuccessful = _sendImageOperation.ExecuteWrite(_image, 90000);

			if (!sendImageSuccessful)
				FailureMessage = String.Format(RpuServiceResources.RpuUpdateFirmwareViewModel_SendImage_Update_failed_at_line__0__, _sendImageOperation.FailedLine);

			return sendImageSuccessful;
		}

		private void LoadFirmwareFile()
		{
			// A path that does not exist, including the "" set when the screen opens or closes,
			// leaves the invalid-file message cleared. The image of an earlier file is dropped.
			FirmwareFileInvalidMessage = null;
			_image = null;

			// When no file exists at the path, any earlier failure flag is also cleared and the
			// file is marked not valid.
			if (!System.IO.File.Exists(FirmwareFilePath))
			{
				UpdateFailed = false;
				HaveValidFile = false;
				return;
			}

			string firmwareFileInvalidMessage;

			// For a bad file the builder's message is shown, and the description, version and
			// build date keep their earlier values because ReadRpuFile sets them only on success.
			HaveValidFile = ReadRpuFile(out firmwareFileInvalidMessage);
			if (!HaveValidFile)
				FirmwareFileInvalidMessage = firmwareFileInvalidMessage;
		}

		private uint _fileStartAddress;

		public uint FileStartAddress
		{
			get { return _fileStartAddress; }
			set
			{
				if (_fileStartAddress == value)
					return;
				_fileStartAddress = value;
				OnPropertyChanged("FileStartAddress");
			}
		}



		/// <summary>
		/// Builds the image through FirmwareImageBuilder and, only on success, stores it and copies
		/// its description, version and build date for display.
		/// </summary>
		private bool ReadRpuFile(out string firmwareFileInvalidMessage )
		{
            FirmwareImage image;
            bool fileIsValid = FirmwareImageBuilder.TryBuildRpuImage(FirmwareFilePath, out image, out firmwareFileInvalidMessage);
			if (fileIsValid)
			{
				_image = image;
				ImageDescription = _image.Description;
				ImageVersion = _image.Version;
				ImageBuildDate = _image.BuildDate.ToString();
			}
			return fileIsValid;
		}

		/// <summary>
		/// A failed read sets the current mode to Unknown, which makes RpuDataInvalid true, but
		/// keeps LastKnownRunMode. For example, a unit read as Boot that then stops answering
		/// leaves LastKnownRunModeWasBoot true. The boot version is read after every attempt.
		/// </summary>
		private void ReadRunMode()
		{
			RpuRunMode runMode;
			bool success = _runModeOperation.ExecuteRead(out runMode, 1000);

			CurrentRunMode = success ? runMode : RpuRunMode.Unknown;
			LastKnownRunMode = success ? CurrentRunMode : LastKnownRunMode;
			UpdateBootVersion();
		}

		/// <summary>
		/// Handles PreviewConnected. Refreshes resume only when the unit reports Application mode,
		/// so a unit in boot stays without refreshes.
		/// </summary>
		private void ReadRunModeResumeRefreshesIfConnected()
		{
			ReadRunMode();
			if (CurrentRunMode == RpuRunMode.Application)
				_dataInvalidator.ResumeRefreshRequests();
			UpdateBootVersion();
		}

		private void UpdateBootVersion()
		{
			string bootVersion;
			// The operation is fetched from the factory on each call, and a failed read keeps the
			// previous BootVersion.
			IOperationWithReturn<String> operation = _operationFactory.GetOperation<RpuReadBootVersionOperation, String>();
			if (operation.ExecuteRead(out bootVersion, 1000))
				BootVersion = bootVersion;
		}

		/// <summary>
		/// Both modes go to Unknown, so unlike a failed read this also forgets the last known mode.
		/// </summary>
		public void InvalidateRpuData()
		{
			CurrentRunMode = RpuRunMode.Unknown;
			LastKnownRunMode = RpuRunMode.Unknown;
		}

		public void RefreshRpuData()
		{
			ReadRunMode();
		}

		public bool RpuDataInvalid
		{
			get { return CurrentRunMode == RpuRunMode.Unknown; }
		}

		/// <summary>
		/// The delegate is copied first, so a handler removed between the null check and the call
		/// cannot cause a call on null.
		/// </summary>
		public virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
