/*
 * WPF converter that turns a license's remaining time, boxed as a uint count of minutes, into
 * text: 0 shows "Expired", uint.MaxValue shows "Never", and other values become days, hours and
 * minutes. Converting back is not supported.
 */
namespace EasyDrive.Gen2Service.Licensing.ViewModels
{
    using System.Globalization;
    using System;
    using System.Windows.Data;

    public class ExpirationDateToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unboxing throws unless the bound value is really a uint.
            var uintValue = (uint)value;
            if (uintValue == 0)
                return "Expired";
            if (uintValue == uint.MaxValue)
                return "Never";
            // Parts that are zero are left out, so 1500 minutes gives "1 days, 1 hours, " with a
            // trailing comma.
            var timeSpan = TimeSpan.FromMinutes(uintValue);
            var days = timeSpan.Days;
            var hours = timeSpan.Hours;
            var minutes = timeSpan.Minutes;
            var stringValue = "";
            if (days > 0)
                stringValue += $"{days} days, ";
            if (hours > 0)
                stringValue += $"{hours} hours, ";
            if (minutes > 0)
                stringValue += $"{minutes} minutes";
            return stringValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
