using System.Windows.Controls;

namespace EasyDriveCustomControlLibrary.CommonControls
{
    /// <summary>
    /// A text box that shows why its entry was refused: while its binding (set with
    /// NotifyOnValidationError) holds a validation error, the error text is its tool tip.
    /// </summary>
    public class TextBoxWithValidation : TextBox
    {
        public TextBoxWithValidation()
        {
            Validation.AddErrorHandler(this, (sender, e) =>
                ToolTip = Validation.GetHasError(this) ? Validation.GetErrors(this)[0].ErrorContent : null);
        }
    }
}
