using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;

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

        /// <summary>
        /// The picked file goes into the path box and on to the view model's FirmwareFilePath,
        /// which loads the image.
        /// </summary>
        private void BrowseButton_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Title = "Select firmware image" };
            if (dialog.ShowDialog() != true) return;
            FirmwareFilePathBox.Text = dialog.FileName;
            FirmwareFilePathBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
        }
    }
}
