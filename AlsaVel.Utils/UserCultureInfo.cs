/*
 * Captures, once, the current thread's culture and values from its date-time format for shared
 * use.
 */
using System.Globalization;
using System.Threading;

namespace AlsaVel.Utils
{
    public static class UserCultureInfo
    {
        /// <summary>
        /// Set when the class is first used; later changes to the thread's culture are not
        /// reflected, and these public fields can be reassigned by any caller.
        /// </summary>
        public static DateTimeFormatInfo DateTimeFormatInfo = Thread.CurrentThread.CurrentCulture.DateTimeFormat;
        public static CultureInfo CultureInfo = Thread.CurrentThread.CurrentCulture;
        public static string AMDesignator = Thread.CurrentThread.CurrentCulture.DateTimeFormat.AMDesignator;
        public static string PMDesignator = Thread.CurrentThread.CurrentCulture.DateTimeFormat.PMDesignator;
        public static string TimeSeparator = Thread.CurrentThread.CurrentCulture.DateTimeFormat.TimeSeparator;
        public static string ShortDatePattern = Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;
    }
}
