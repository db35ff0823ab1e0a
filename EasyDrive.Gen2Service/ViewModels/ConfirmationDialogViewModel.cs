/*
 * Base for confirmation pop-ups. A derived class supplies the confirming command through Command()
 * and fills the protected title and text fields. The show and cancel commands toggle
 * ConfirmationDialogVisibility to open and close the dialog.
 */
using System;
using System.Windows.Input;
using AlsaVel.Utils;
using AlsaVel.Utils.Wpf;

namespace EasyDrive.Gen2Service.ViewModels
{
	public abstract class ConfirmationDialogViewModel : System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Derived classes assign these fields directly, which bypasses the private setters below
		/// and raises no change notification.
		/// </summary>
		protected string _confirmationDialogTitle;
		protected string _confirmationDialogText;

		public abstract System.Windows.Input.ICommand Command();

		public bool ConfirmationDialogVisibility
		{
			get { return _confirmationDialogVisibility; }
			set
			{
				if (_confirmationDialogVisibility == value) return;
				_confirmationDialogVisibility = value;
				OnPropertyChanged("ConfirmationDialogVisibility");
			}
		}
		private bool _confirmationDialogVisibility;

		public string ConfirmationDialogTitle
		{
			get { return _confirmationDialogTitle; }
			private set
			{
				if (String.Equals(_confirmationDialogTitle, value, StringComparison.Ordinal)) return;
				_confirmationDialogTitle = value;
				OnPropertyChanged("ConfirmationDialogTitle");
			}
		}
		public string ConfirmationDialogText
		{
			get { return _confirmationDialogText; }
			private set
			{
				if (String.Equals(_confirmationDialogText, value, StringComparison.Ordinal)) return;
				_confirmationDialogText = value;
				OnPropertyChanged("ConfirmationDialogText");
			}
		}

		public ICommand ShowConfirmationDialogCommand
		{
			// Each get builds a new DelegateCommand. ShowPopup and HidePopup return true
			// unconditionally.
			get { return new DelegateCommand(() => ShowPopup()); }
		}

		public ICommand OkCommand
		{
			// Calls the abstract Command() on every get, so the derived class decides whether a
			// new command is created each time.
			get { return Command(); }
		}

		public ICommand CancelCommand
		{
			get { return new DelegateCommand(() => HidePopup()); }
		}

		public bool ShowPopup()
		{
			ConfirmationDialogVisibility = true;

			return true;
		}
		public bool HidePopup()
		{
			ConfirmationDialogVisibility = false;

			return true;
		}

		protected ConfirmationDialogViewModel()
		{
		}

		#region IPropertyChangedInfrastructure

        [field: NonSerialized()]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		/// <summary>
		/// When propertyName is omitted, CallerMemberName fills in the calling member's name; the
		/// setters here pass names explicitly.
		/// </summary>
		public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
		{
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}

		#endregion
	}
}
