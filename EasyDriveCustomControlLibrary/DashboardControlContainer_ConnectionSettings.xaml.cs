using System.Windows.Controls;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDriveCustomControlLibrary
{
    /// <summary>
    /// The container of the connection settings view: the serial settings the program connects
    /// with and the test connection button. In XAML it takes its parent's DataContext; built by
    /// the container, it shows the given view model.
    /// </summary>
    public partial class DashboardControlContainer_ConnectionSettings : UserControl
    {
        public DashboardControlContainer_ConnectionSettings()
        {
            InitializeComponent();
        }

        public DashboardControlContainer_ConnectionSettings(ModbusCommunicationViewModel modbusCommunicationViewModel)
            : this()
        {
            DataContext = modbusCommunicationViewModel;
        }
    }
}
