using System.Windows;
using System.Windows.Controls;

namespace EasyDrive.App.Views
{
    /// <summary>
    /// Interaction logic for AppDisabledWindow.xaml
    /// </summary>
    public partial class AppDisabledWindow : Window
    {
        public AppDisabledWindow()
        {
            // Loads the XAML tree; the named border is null until this runs.
            InitializeComponent();
        }
    }
}
