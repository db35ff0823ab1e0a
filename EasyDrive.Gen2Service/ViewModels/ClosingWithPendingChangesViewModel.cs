/*
 * Intercepts window closing while the differences service reports pending changes. The close is
 * cancelled and HandlingPendingChanges is raised for the view. A background wait then polls until
 * one of the two commands records the user's choice. Choosing discard calls Close on the injected
 * closable; choosing return leaves the window open.
 */
using System;
using System.ComponentModel;
using System.Windows;
using EasyDrive.Gen2Service.Services;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
	public class ClosingWithPendingChangesViewModel 
		: INotifyPropertyChanged
	{
		private readonly DifferencesService _differencesService;
		private ClosingOptions _selectedOption;
		private readonly IClosable _closable;

		public bool HandlingPendingChanges
		{
			get { return _handlingPendingChanges; }
			set
			{
				if (_handlingPendingChanges == value) return;
				_handlingPendingChanges = value;
				OnPropertyChanged("HandlingPendingChanges");
			}
		}
		private bool _handlingPendingChanges;

		public System.Windows.Input.ICommand CloseWithoutApplyingCommand
		{
			get { return new DelegateCommand(() => _selectedOption = ClosingOptions.DiscardAndClose); }
		}

		public System.Windows.Input.ICommand ReturnToAppCommand
		{
			get { return new DelegateCommand(() => _selectedOption = ClosingOptions.ReturnToApp); }
		}

		public ClosingWithPendingChangesViewModel(DifferencesService differencesService, IClosable closable)
		{
			_closable = closable;
			_differencesService = differencesService;
		}
		
		/// <summary>
		/// With no pending changes this returns without touching cancelEventArgs, so closing
		/// proceeds normally.
		/// </summary>
		public void OnClosing(object sender, CancelEventArgs cancelEventArgs)
		{
			if (!_differencesService.HasChanges) return;
			
			HandlingPendingChanges = true;
			cancelEventArgs.Cancel = true;
			HandlePendingChanges();
		}

		/// <summary>
		/// Because this is async void, OnClosing returns at the first await with the close still
		/// cancelled, and the user's choice is acted on later.
		/// </summary>
		private async void HandlePendingChanges()
		{
			var selectedOption = await WrapWithAsync<ClosingOptions>.WrapAndStart(WaitForUserSelection);
			if (selectedOption == ClosingOptions.DiscardAndClose) _closable.Close();
			HandlingPendingChanges = false;
		}

		private ClosingOptions WaitForUserSelection()
		{
			// Reset first so a choice from an earlier prompt is not reused; the loop then checks
			// every 50 ms until a command sets a new option.
			_selectedOption = ClosingOptions.NotYetSelected;
			while (_selectedOption == ClosingOptions.NotYetSelected) System.Threading.Thread.Sleep(50);
			HandlingPendingChanges = false;
			return _selectedOption;
		}

		#region IPropertyChangedInfrastructure

        [field:NonSerialized()]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		private enum ClosingOptions
		{
			NotYetSelected,
			DiscardAndClose,
			ReturnToApp,
		}

		#endregion
	}
}
