/*
 * Helpers that show enum values as text and parse integers with a fallback.
 */
using System;
using System.ComponentModel;

namespace ConnectorDAL.Extensions
{
    public static class Extensions
    {
        public static string ToDescriptionString(this Enum value)
        {
            // Reads the DescriptionAttribute on the enum's field; with no attribute the member
            // name is used, so LogTypes.Warning gives "Warning" either way.
            var attributes = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attributes.Length > 0 ? attributes[0].Description : value.ToString();
        }

        public static int StringToIntOrDefault(this string value, int defaultValue)
        {
            int result;
            // Null, empty or non-numeric text such as "12a" yields defaultValue.
            return int.TryParse(value, out result) ? result : defaultValue;
        }
    }
}
