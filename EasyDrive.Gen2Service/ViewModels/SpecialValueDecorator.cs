/*
 * Presents a DiffableProperty's WorkingValue as a boolean that is true while it equals a chosen
 * special value, and relays WorkingValue changes as SpecialValueActive notifications.
 */
using System.ComponentModel;
namespace EasyDrive.Gen2Service.ViewModels
{
	public class SpecialValueDecorator<T> : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;
		private readonly DiffableProperty<T> _prop;
		private readonly T _specialValue;
		private readonly T _defaultValue;

		public SpecialValueDecorator(DiffableProperty<T> prop, T specialValue, T defaultValue)
		{
			_prop = prop;
			_specialValue = specialValue;
			_defaultValue = defaultValue;

			_prop.PropertyChanged += (sender, args) =>
			{
				if (PropertyChanged != null && args.PropertyName == "WorkingValue")
					PropertyChanged(this, new PropertyChangedEventArgs("SpecialValueActive"));
			};
		}

		public bool SpecialValueActive
		{
			get { return _prop.WorkingValue.Equals(_specialValue); }
			set
			{
				// Returning early skips the write and the notification when the state would not
				// change.
				if (SpecialValueActive == value)
					return;
				if (value)
					_prop.WorkingValue = _specialValue;
				else
				{
					// Clearing first reverts the diff, and writes the default only if the reverted
					// value is still the special one, so the flag really turns off.
					_prop.RevertDiff();
					if (_prop.WorkingValue.Equals(_specialValue))
						_prop.WorkingValue = _defaultValue;
				}
				OnPropertyChanged("SpecialValueActive");
			}
		}

		public virtual void OnPropertyChanged(string propertyName)
		{
			var handler = PropertyChanged;
			if (handler != null)
				handler(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}
