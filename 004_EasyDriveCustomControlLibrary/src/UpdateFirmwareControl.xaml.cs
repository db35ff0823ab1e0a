using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace EasyDriveCustomControlLibrary
{
    /// <summary>
    /// Interaction logic for UpdateFirmwareControl.xaml
    /// </summary>
    public partial class UpdateFirmwareControl : UserControl, INotifyPropertyChanged
    {
        public UpdateFirmwareControl()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for propertyName. Taking a local copy of the handler keeps the
        /// null check and the invocation on the same delegate.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
