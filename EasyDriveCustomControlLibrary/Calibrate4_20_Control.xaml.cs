using System.Windows;
using System.Windows.Input;

namespace EasyDriveCustomControlLibrary
{
    public partial class Calibrate4_20_Control
    {
        public Calibrate4_20_Control()
        {
            InitializeComponent();
            // Wired here rather than in the XAML: set on these two boxes in the XAML, the events
            // are not hooked up in the generated Calibrate4_20_Control.g.cs (their handler names
            // go only into the BAML), while the root's IsVisibleChanged is.
            CloseBox.Loaded += TextBox_OnLoaded;
            CloseBox.IsVisibleChanged += TextBox_OnIsVisibleChanged;
            OpenBox.Loaded += TextBox_OnLoaded;
            OpenBox.IsVisibleChanged += TextBox_OnIsVisibleChanged;
        }

        private void Calibrate4_20_Control_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Hiding the screen cancels the calibration. DataContext must be an
            // Analog420CalibrationViewModel here, or this line throws.
            if (!this.IsVisible)
                (DataContext as EasyDrive.Gen2Service.ViewModels.Analog420CalibrationViewModel).CancelCommand.Execute(null);
        }

        /// <summary>
        /// A box that is hidden when it loads can only take focus once it becomes visible, so focus
        /// is tried on both events.
        /// </summary>
        private void TextBox_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            FocusTextBox(sender); 
        }

        private void TextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            FocusTextBox(sender); 
        }

        /// <summary>
        /// Gives a visible text box the keyboard focus.
        /// </summary>
        private static void FocusTextBox(object sender)
        {
            var textBox = sender as CommonControls.TextBoxWithValidation;
            if (textBox != null && textBox.IsVisible)
            {
                textBox.Focus();
                Keyboard.Focus(textBox);
            }
        }
    }
}
