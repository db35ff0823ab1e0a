/*
 * Code-behind that loads the view's XAML on construction and lets callers raise PropertyChanged by
 * property name.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace EasyDriveCustomControlLibrary
{
    public partial class BootView : INotifyPropertyChanged
    {
        public BootView()
        {
            InitializeComponent();
        }

        public event PropertyChangedEventHandler PropertyChanged;
        
        public virtual void OnPropertyChanged(string propertyName)
        {
            // The local copy keeps the null check and the call on the same delegate, even if a
            // handler is removed in between.
            var handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
