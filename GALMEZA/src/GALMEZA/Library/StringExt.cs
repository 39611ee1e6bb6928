/*
 * Parses text into nullable numbers with the invariant culture; null or empty text counts as a
 * successful parse to null, and false means non-empty text that is not a number.
 */
using System;
using System.Globalization;
using System.Linq;

namespace GALMEZA.Library
{
    public static class StringExt
    {
        public static bool TryParse(this string s, out double? result)
        {
            result = null;

            if (string.IsNullOrEmpty(s)) return true;

            // double
            double x;
            // Commas become dots first, so "3,5" parses as 3.5 whatever the thread culture.
            if (double.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out x) == false)
                return false;

            result = x;
            return true;
        }
        
        public static bool TryParse(this string s, out int? result)
        {
            result = null;

            if (string.IsNullOrEmpty(s)) return true;

            int x;
            if (int.TryParse(s.Trim().Replace(',', '.'), NumberStyles.Any, CultureInfo.InvariantCulture, out x) == false)
                return false;

            result = x;
            return true;
        }
    }
}
