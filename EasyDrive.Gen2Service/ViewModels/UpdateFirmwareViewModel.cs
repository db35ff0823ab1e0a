using System;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using EasyDrive.Gen2Service.Operations;
using EasyDrive.Gen2Service.Properties;
using EasyDrive.Gen2Service.Reprogramming;
using EasyDrive.Gen2Service.Services;
using AlsaVel.Utils;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
	/// <summary>
	/// View model for the valve's firmware update screen. It runs enter boot, erase, program and
	/// exit boot in that order, and keeps the valve's run mode and boot version up to date for the
	/// view.
	/// </summary>
	public class UpdateFirmwareViewModel : INotifyPropertyChanged, IDataInvalidatorClient
	{
		/// <summary>
		/// The pause between run-mode retries in WaitForRunMode. With 9 retries, the default adds
		/// at least 4.5 s.
		/// </summary>
		public int SleepInterval = 500;
		private readonly IOperationWithReturn<FirmwareImage> _enterBootOperation;
		private readonly IOperationWithReturn<FirmwareImage> _exitBootOperation;
		private readonly IOperationWithReturn<FirmwareImage> _eraseFlashOperation;
		private readonly IProgramFlashOperation _sendImageOperation;
		private readonly IOperationWithReturn<RunMode> _runModeOperation;
		private readonly Func<bool>[] _updateFirmwareSteps;
		private readonly DataInvalidator _dataInvalidator;
		private FirmwareImage _image;
		/// <summary>
		/// Read by the step loop, WaitForRunMode and ExitBoot. Only ResetUpdateState clears it.
		/// </summary>
		private bool _cancelRequested;
		/// <summary>
		/// The token source of the auto-connect under way. It is null when none is running or after
		/// a cancel.
		/// </summary>
		private CancellationTokenSource _cts;
		private readonly OperationFactory _operationFactory;

		public event PropertyChangedEventHandler PropertyChanged;

		public ICommand UpdateFirmwareCommand
		{
			// Each get builds a new command. Raising a change for UpdateFirmwareCommand makes
			// bindings fetch it again.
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
				// ManageFirmwareUpdateVisible is derived from this, so its change is raised too.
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
				// ShowFailureMessage depends on the path as well as on the message.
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

				// Clearing the message logs nothing. A non-empty one is logged with the loaded
				// image's version, or an empty version if no image is loaded.
				if( string.IsNullOrEmpty(value) )
					return;

				string message = String.Format(Gen2ServiceResources.UpdateFirmwareViewModel_FailureMessage_Firmware_update_failed__Firmware_version___0___Failure___1_, _image != null ? _image.Version : "", value);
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
			// A failure shows only while a file path is set. Clearing the path hides it without
			// clearing the message.
			get { return !string.IsNullOrEmpty(FirmwareFilePath) && !string.IsNullOrEmpty(FailureMessage); }
		}

		public bool ShowFirmwareFileInvalidMessage
		{
			get { return !string.IsNullOrEmpty(FirmwareFileInvalidMessage); }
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

		private RunMode _currentRunMode;

		public RunMode CurrentRunMode
		{
			get { return _currentRunMode; }
			set
			{
				if (_currentRunMode == value)
					return;
				_currentRunMode = value;
				// DataInvalid is derived from CurrentRunMode.
				OnPropertyChanged("DataInvalid");
				OnPropertyChanged("CurrentRunMode");
			}
		}

		private RunMode _lastKnownRunMode;

		public RunMode LastKnownRunMode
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
			get { return LastKnownRunMode == RunMode.Boot; }
		}

		public UpdateFirmwareViewModel(OperationFactory operationFactory, DataInvalidator dataInvalidator, IValveConnectService valveConnectService)
		{
			_operationFactory = operationFactory;
			_valveConnectService = valveConnectService;
			// Every new connection rereads the run mode and may resume refreshes.
			_valveConnectService.PreviewConnected += ReadRunModeResumeRefreshesIfConnected;
			_dataInvalidator = dataInvalidator;
			dataInvalidator.Register(this);
			// Starts Unknown, so DataInvalid stays true until a run-mode read succeeds.
			CurrentRunMode = RunMode.Unknown;
			LastKnownRunMode = RunMode.Unknown;
			_enterBootOperation = operationFactory.GetOperation<EnterBootOperation, FirmwareImage>();
			_exitBootOperation = operationFactory.GetOperation<ExitBootOperation, FirmwareImage>();
			_eraseFlashOperation = operationFactory.GetOperation<EraseApplicationFlashOperation, FirmwareImage>();
			// The factory must return an IProgramFlashOperation for ProgramFlashOperation, or this
			// cast throws InvalidCastException.
			_sendImageOperation = (IProgramFlashOperation)operationFactory.GetOperation<ProgramFlashOperation, FirmwareImage>();
			_runModeOperation = operationFactory.GetOperation<RunModeOperation, RunMode>();
			// Programming fills 0-90% of the bar; ExitBoot adds the rest while reconnecting.
			_sendImageOperation.ProgressUpdate += progress => UpdateProgress = progress * 0.9;

			// EraseFlash and SendImage return false unless CurrentRunMode is boot, so EnterBoot
			// must run first. ExitBoot is last because it is the only step that sets
			// UpdateSucceeded.
			_updateFirmwareSteps = new Func<bool>[]
			{
				EnterBoot,
				EraseFlash,
				SendImage,
				ExitBoot
			};
			// Hidden until ShowFirmwareUpdateView opens the screen.
			UpdateFirmwareVisibility = Visibility.Hidden;
			// Empty rather than null from the start. An empty message is never logged.
			FailureMessage = "";
			// Any path change, including to empty, reloads the file.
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

		public void UpdateFirmware()
		{
			try
			{
				// Sets ProgrammingInProgress, which makes a cancel abort the run instead of
				// closing the screen.
				ResetUpdateState();

				foreach (Func<bool> step in _updateFirmwareSteps)
				{
					bool stepSuccessful = step();

					// Cancel is checked before the step's result, so a step that failed because of
					// the cancel counts as cancelled, not failed.
					if (_cancelRequested)
					{
						UpdateCancelled = true;
						break;
					}

					// FailureMessage comes from the step, where it sets one.
					if (stepSuccessful == false)
					{
						UpdateFailed = true;
						UpdateProgress = 0;
						break;
					}
				}
			}
			finally
			{
				// Runs even if a step throws. Refreshes resume after any outcome, but
				// AttemptRefreshes runs only after success.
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
			_cancelRequested = false;
		}

		/// <summary>
		/// During programming this only flags and aborts the running transfer and connect; the step
		/// loop then stops. Otherwise it closes the screen, drops the loaded image, resumes
		/// refreshes and reconnects if needed.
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
					// Cleared, so the next CallAutoConnect does not cancel this source again.
					_cts = null;
				}
			}
			else
			{
				_image = null;
				FirmwareFilePath = "";
				_dataInvalidator.ResumeRefreshRequests();
				UpdateFirmwareVisibility = Visibility.Hidden;
				// Reconnects only when no controller is connected.
				if (!_valveConnectService.IsControllerConnected)
					_valveConnectService.AutoConnect();
				// During programming the step loop clears this once it has stopped.
				ProgrammingInProgress = false;
			}
		}

		private void ShowFirmwareUpdateView()
		{
			// Clears the previous run's results and file before the screen opens.
			UpdateFailed = false;
			UpdateSucceeded = false;
			UpdateCancelled = false;
			FirmwareFilePath = "";
			FailureMessage = "";
			_image = null;
			HaveValidFile = false;
			UpdateFirmwareVisibility = Visibility.Visible;
			// Background refreshes stay suspended while the screen is open, so they do not talk to
			// the valve during the update.
			_dataInvalidator.SuspendRefreshRequests();
			_dataInvalidator.Invalidate(false);
		}

		/// <summary>
		/// Only one auto-connect token source is live at a time, so CancelFirmwareUpdate can abort
		/// the one in progress.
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

		public bool EnterBoot()
		{
			// A valve already in boot mode is not asked to enter it again.
			if (CurrentRunMode.IsBoot())
				return true;

			// The result is not checked here. CurrentRunMode is judged afterwards.
			WaitForRunMode(RunMode.Boot, _enterBootOperation);

			bool enteredBootSuccessfully = CurrentRunMode.IsBoot();

			if (!enteredBootSuccessfully)
				FailureMessage = Gen2ServiceResources.UpdateFirmwareViewModel_EnterBoot_Could_not_enter_boot_;

			return enteredBootSuccessfully;
		}

		/// <summary>
		/// Sends the enter or exit request once and reads the mode, then retries up to 9 times,
		/// SleepInterval apart, each time after a successful reconnect. The caller judges success
		/// from CurrentRunMode.
		/// </summary>
		private void WaitForRunMode(RunMode expectedRunMode, IOperationWithReturn<FirmwareImage> enterOrExitOp)
		{
			int count = 0;
			// Each attempt makes a 1000 ms request, a 1000 ms run-mode read and a 1000 ms
			// boot-version read. If each call keeps to its timeout, ten attempts plus nine 500 ms
			// pauses come to about 34.5 s, plus auto-connect time.
			enterOrExitOp.ExecuteWrite(null, 1000);
			ReadRunMode();
			// After a failed reconnect, no request is sent, but the try still counts. A cancel
			// stops the retries at the next check.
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

		public bool ExitBoot()
		{
			// A valve not in boot is not asked to exit.
			if (CurrentRunMode.IsNotBoot())
				return true;

			bool reconnected = false;
			int count = 0;

			// Up to 10 reconnects, each adding 0.5. From 90 after programming, the bar reaches at
			// most 95. It is then set to 95 whether or not a reconnect succeeded.
			while (!reconnected && count < 10)
			{
				reconnected = CallAutoConnect();
				count++;
				UpdateProgress += 0.5;
				if (_cancelRequested)
					return false;
			}
			UpdateProgress = 95;

			WaitForRunMode(RunMode.Application, _exitBootOperation);

			// Success only when the valve reports Application.
			UpdateSucceeded = CurrentRunMode == RunMode.Application;
			if (UpdateSucceeded)
			{
				UpdateProgress = 100;
				FailureMessage = "";
				UpdateFailed = false;
				Thread.Sleep(1000);
			}
			else
			{
				FailureMessage = Gen2ServiceResources.UpdateFirmwareViewModel_ExitBoot_Valve_did_not_load_new_firmware_;
			}

			return UpdateSucceeded;
		}

		public bool EraseFlash()
		{
			// When the valve is not in boot, this returns false without setting a FailureMessage.
			if (CurrentRunMode.IsNotBoot())
				return false;

			bool flashErasedSuccessfully = _eraseFlashOperation.ExecuteWrite(null, 1000);

			if (!flashErasedSuccessfully)
				FailureMessage = Gen2ServiceResources.UpdateFirmwareViewModel_EraseFlash_Could_not_erase_application_flash_;

			return flashErasedSuccessfully;
		}

		public bool SendImage()
		{
			if (CurrentRunMode.IsNotBoot())
				return false;

			if (_image == null)
			{
				FailureMessage = Gen2ServiceResources.UpdateFirmwareViewModel_SendImage_Firmware_image_was_not_valid_;
				return false;
			}

			// A single 90 s timeout covers the whole image transfer.
			bool sendImageSuccessful = _sendImageOperation.ExecuteWrite(_image, 90000);

			if (!sendImageSuccessful)
				FailureMessage = String.Format(Gen2ServiceResources.UpdateFirmwareViewModel_SendImage_Update_failed_at_line__0__, _sendImageOperation.FailedLine);

			return sendImageSuccessful;
		}

		private void LoadFirmwareFile()
		{
			// The image of an earlier file is dropped.
			FirmwareFileInvalidMessage = null;
			_image = null;

			// A missing, null or empty path is not an error. It clears UpdateFailed and
			// HaveValidFile without showing a message.
			if (!System.IO.File.Exists(FirmwareFilePath))
			{
				UpdateFailed = false;
				HaveValidFile = false;
				return;
			}

			string firmwareFileInvalidMessage;

			// The invalid-file message is set only when the build fails.
			HaveValidFile = ReadFile(out firmwareFileInvalidMessage);
			if (!HaveValidFile)
				FirmwareFileInvalidMessage = firmwareFileInvalidMessage;
		}

		private bool ReadFile(out string firmwareFileInvalidMessage)
		{
			FirmwareImage image;
			bool fileIsValid = FirmwareImageBuilder.TryBuildImage(FirmwareFilePath, out image, out firmwareFileInvalidMessage);
			if (fileIsValid)
			{
				// The image and its displayed details are replaced only by a file that builds
				// successfully.
				_image = image;
				ImageDescription = _image.Description;
				ImageVersion = _image.Version;
				ImageBuildDate = _image.BuildDate.ToString();
			}
			return fileIsValid;
		}

		private void ReadRunMode()
		{
			RunMode runMode;
			bool success = _runModeOperation.ExecuteRead(out runMode, 1000);

			// A failed read makes the current mode Unknown but keeps the last known mode.
			CurrentRunMode = success ? runMode : RunMode.Unknown;
			LastKnownRunMode = success ? CurrentRunMode : LastKnownRunMode;
			// The boot version is reread after every run-mode read, successful or not.
			UpdateBootVersion();
		}

		private void ReadRunModeResumeRefreshesIfConnected()
		{
			ReadRunMode();
			// Refreshes resume only when the valve answers in application mode. A valve found in
			// boot keeps them suspended.
			if (CurrentRunMode == RunMode.Application)
				_dataInvalidator.ResumeRefreshRequests();
		}

		private void UpdateBootVersion()
		{
			string bootVersion;
			IOperationWithReturn<String> operation = _operationFactory.GetOperation<ReadBootVersionOperation, String>();
			// The previous BootVersion stays when the read fails.
			if (operation.ExecuteRead(out bootVersion, 1000))
				BootVersion = bootVersion;
		}

		/// <summary>
		/// Both modes become Unknown, so DataInvalid turns true and LastKnownRunModeWasBoot false.
		/// </summary>
		public void InvalidateData()
		{
			CurrentRunMode = RunMode.Unknown;
			LastKnownRunMode = RunMode.Unknown;
		}

		public void RefreshData()
		{
			ReadRunMode();
		}

		public bool DataInvalid
		{
			get { return CurrentRunMode == RunMode.Unknown; }
		}

		public virtual void OnPropertyChanged(string propertyName)
		{
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
