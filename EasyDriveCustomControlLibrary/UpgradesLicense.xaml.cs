/*
 * Code-behind whose constructor only loads the view's XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace EasyDriveCustomControlLibrary
{
	public partial class UpgradesLicense
	{
		public UpgradesLicense()
		{
			this.InitializeComponent();
		}
	}
}
