/*
 * Converts DateTime values to and from culture-invariant text through one shared
 * DateTimeConverter, created by whichever method runs first, so text written by ToInvariantString
 * reads back through FromInvariantString.
 */
using System;
using System.ComponentModel;

namespace GALMEZA.Library
{
    public static class DateTimeExt
    {
        static DateTimeConverter _DateTimeConverter;

        public static string ToInvariantString(this DateTime dateTime)
        {
            if (_DateTimeConverter == null) _DateTimeConverter = new DateTimeConverter();
            return _DateTimeConverter.ConvertToInvariantString(dateTime);
        }

        public static DateTime FromInvariantString(string text)
        {
            if (_DateTimeConverter == null) _DateTimeConverter = new DateTimeConverter();
            return (DateTime)_DateTimeConverter.ConvertFromInvariantString(text);
        }     
    }
}
