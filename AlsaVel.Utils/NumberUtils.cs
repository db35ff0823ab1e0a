/*
 * Formats a float for display, with precision chosen by magnitude: "0.0" near zero, three decimals
 * below 10, two below 100, one below 1000, whole numbers below 10000, and scientific notation
 * above that.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

namespace AlsaVel.Utils
{
    [SuppressMessage("ReSharper", "SpecifyACultureInStringConversionExplicitly")]
    public class NumberUtils
    {
        // numbers above 9999 are rounded to the nearest 10000, e.g. 3366550 => 3370000
        public static string FormatNumber(float numberToFormat)
        {
            string returnString;
            // The '.' and 'E' checks below search this string, whose decimal separator comes from
            // the current culture.
            string numberAsString = numberToFormat.ToString(CultureInfo.CurrentCulture);
            // Values below 0.001 in magnitude, including negatives near zero, all print as "0.0".
            if (Math.Abs(numberToFormat) < 0.001f) {
                returnString = "0.0";
            }
            else if (Math.Abs(numberToFormat) > 0f && Math.Abs(numberToFormat) < 10f) {
                // Applies only to magnitudes from 0.001 up to but not including 10. A value such
                // as 5 prints as "5.000", and 1.23456 rounds to 1.235.
                if (numberAsString.IndexOf(".", StringComparison.Ordinal) == -1 && numberAsString.IndexOf("E", StringComparison.Ordinal) == -1 || "NaN".Equals(numberAsString)) {
                    returnString = numberToFormat.ToString("0.000", CultureInfo.CurrentCulture);
                }
                else {
                    returnString = Math.Round(numberToFormat, 3).ToString("0.000", CultureInfo.CurrentCulture);
                }
            }
            else if (Math.Abs(numberToFormat) > 9f && Math.Abs(numberToFormat) < 100f) {
                if (numberAsString.IndexOf(".", StringComparison.Ordinal) == -1 && numberAsString.IndexOf("E", StringComparison.Ordinal) == -1) {
                    returnString = numberToFormat.ToString("00.00", CultureInfo.CurrentCulture);
                }
                else {
                    returnString = Math.Round(numberToFormat, 2).ToString("00.00", CultureInfo.CurrentCulture);
                }
            }
            else if (Math.Abs(numberToFormat) > 99f && Math.Abs(numberToFormat) < 1000f) {
                // First rounds to two places, then the "000.0" format rounds to one. 123.456
                // becomes 123.46 and then "123.5", always with a '.' separator because the culture
                // is invariant.
                var roundedValue = Math.Round(numberToFormat, 2, MidpointRounding.AwayFromZero);
                returnString = roundedValue.ToString("000.0", CultureInfo.InvariantCulture);
            }
            else if (Math.Abs(numberToFormat) > 999f && Math.Abs(numberToFormat) < 10000f) {
                // Midpoints round away from zero, so 1234.5 prints as "1235".
                var roundedValue = Math.Round(numberToFormat, 0, MidpointRounding.AwayFromZero);
                returnString = roundedValue.ToString(CultureInfo.InvariantCulture);
            }
            else if (Math.Abs(numberToFormat) > 9999f) {
                // Rounds to the nearest 10000 before scientific formatting, e.g. 3366550 becomes
                // 3370000 and prints as 3.370E+6.
                double roundedValue = Math.Round(numberToFormat / 10000f) * 10000;
                returnString = roundedValue.ToString("0.000E+0", CultureInfo.CurrentCulture);
            }
            else if (numberAsString.IndexOf("E", StringComparison.Ordinal) > 0) {
                returnString = numberToFormat.ToString("0.000E+0", CultureInfo.CurrentCulture);
            }
            else {
                // NaN fails every range comparison above, so it falls through to these last two
                // branches.
                returnString = numberToFormat.ToString(CultureInfo.CurrentCulture);
            }
            return returnString;
        }
    }
}
