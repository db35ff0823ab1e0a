/*
 * WPF multi-value converter that folds several bound values into one Boolean, true only when every
 * input is true; converting back is not supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace EasyDrive.Gen2Service.Licensing.ViewModels
{
    public class AllBoolsAreTrueConverter : System.Windows.Data.IMultiValueConverter
    {
        #region IMultiValueConverter Methods

        /// <summary>
        /// Returns true if all values are true
        /// </summary>
        public Object Convert(Object[] values, Type targetType, Object parameter, CultureInfo culture)
        {
            // Any non-Boolean input, including null, throws rather than yielding false.
            if (!values.All(o => o is Boolean))
                throw new InvalidCastException("Arguments must be bool");

            var bools = values.Select(value => (Boolean)value);
            // For example, {true, false, true} stops at the second value and returns false, while
            // an empty array returns true.
            return bools.All(b => b);
        }

        /// <summary>
        /// Method not supported
        /// </summary>
        public Object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
        {
            // A binding that tries to write back through this converter throws here.
            throw new NotSupportedException();
        }

        #endregion
    }
}
