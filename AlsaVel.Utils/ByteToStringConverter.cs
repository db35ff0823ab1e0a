/*
 * Renders bytes as lowercase two-digit hex, each followed by the separator, so the output also
 * ends with it: {0x0A, 0xFF} gives "0a ff ".
 */
using System.Text;

namespace AlsaVel.Utils
{
    public static class ByteToStringConverter
    {
        public static string ByteArrayToString(this byte[] ba, string separator = " ")
        {
            return ByteArrayToString(ba, ba.Length, separator);
        }

        /// <summary>
        /// Formats only the first size bytes; a size larger than the array's length throws.
        /// </summary>
        public static string ByteArrayToString(byte[] ba, int size, string separator = " ")
        {
            var hex = new StringBuilder(size*3);

            int k = 0;

            while (k < size)
            {
                hex.AppendFormat("{0:x2}{1}", ba[k], separator);
                k++;
            }
            return hex.ToString();
        }
    }
}
