/*
 * UTF-8 Base64 round trip: ConvertToBase64 followed by ConvertBase64ToString returns the original
 * text.
 */
using System;
using System.Text;

namespace ConnectorService
{
    public static class StringExtensions
    {
        public static string ConvertToBase64(this string value)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(value));
        }

        public static string ConvertBase64ToString(this string value)
        {
            // Text that is not valid Base64 throws FormatException.
            return Encoding.UTF8.GetString(Convert.FromBase64String(value));
        }
    }
}
