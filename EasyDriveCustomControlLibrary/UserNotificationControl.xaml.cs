/*
 * Code-behind for a user control whose constructor does nothing beyond loading the control's XAML
 * markup.
 */
using System.Windows;
using System.Windows.Controls;
using EasyDrive.Gen2Service.ViewModels;

namespace EasyDriveCustomControlLibrary
{
    public partial class UserNotificationControl : UserControl
    {
        public UserNotificationControl()
        {
            InitializeComponent();
        }
    }
}
