using System.Collections.ObjectModel;
using System.Linq;

namespace EasyDrive.Gen2Service.ViewModels {
	public class UserMessageViewModel : System.ComponentModel.INotifyPropertyChanged {
		const int MaxNotifications = 9;
		readonly AlsaVel.Utils.Wpf.IDispatcher _dispatcher;
		private ObservableCollection<string> _userMessages;

		/// <summary>
		/// Command invoked when the button on a user notification is clicked.
		/// </summary>
		public System.Windows.Input.ICommand DismissNotificationCommand {
			// A new command is built on each read.
			get { return new AlsaVel.Utils.Wpf.DelegateCommand(DismissNotification); }
		}

		public ObservableCollection<string> UserMessages {
			get => _userMessages;
			set {
				if (Equals(_userMessages, value))
					return;
				_userMessages = value;
				OnPropertyChanged("UserMessages");
			}
		}

		public UserMessageViewModel() {
			UserMessages = new ObservableCollection<string>();
			_dispatcher = AlsaVel.Utils.Wpf.DispatcherFactory.GetDispatcher();
		}

		// add new notification on top of stack
		public void AddNotification(object notification) {
			_dispatcher.Invoke(() => {
				// Trims to eight before the insert below, so the list never holds more than nine;
				// Last() is the oldest entry. A message already listed trims nothing.
				while (!UserMessages.Contains(notification) && UserMessages.Count >= MaxNotifications) {
					// No message is listed twice, so removing the last value removes that very
					// item.
					UserMessages.Remove(UserMessages.Last());
				}
				// Compares by string value, so a repeated message is neither added again nor moved
				// to the top.
				if (!UserMessages.Contains(notification)) {
					UserMessages.Insert(0, (string)notification);
				}
			});
		}

		// called when the button on user notification is clicked
		public void DismissNotification(object notification) {
			_dispatcher.Invoke(() => {
				UserMessages.Remove((string)notification);
			});
		}
		public void DismissAllNotifications() {
			_dispatcher.Invoke(() => {
				UserMessages.Clear();
			});
		}
		[field: System.NonSerialized]
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		public virtual void OnPropertyChanged(string propertyName) {
			// The local copy keeps a concurrent unsubscribe from nulling the handler between the
			// check and the call.
			System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null) handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
		}
	}
}
