/*
 * Acts as a format provider for string.Format that right-aligns numbers to a fixed width, so a
 * format such as {0:8:2} gives eight characters with two decimals. Any other format goes to the
 * value's own ToString. Requests for number settings are answered by the NumberFormatInfo captured
 * at construction, so later culture changes do not affect an existing instance.
 */
using System;
using System.Globalization;
using System.Threading;


namespace GALMEZA.Library
{
    public class IdentFormater : IFormatProvider, ICustomFormatter
    {
        NumberFormatInfo _NumberFormat;

        public IdentFormater()
        {
            _NumberFormat = Thread.CurrentThread.CurrentCulture.NumberFormat;
        }

        public IdentFormater(NumberFormatInfo numberFormat)
        {
            _NumberFormat = numberFormat;
        }

        public static IdentFormater Formater
        {
            get { return new IdentFormater(); }
        }

        public static IdentFormater InvariantFormater
        {
            get { return new IdentFormater(NumberFormatInfo.InvariantInfo); }
        }

        public static IdentFormater GetGlobalizationFormater(NumberFormatInfo numberFormatInfo)
        {
            return new IdentFormater(numberFormatInfo);
        }

        public object GetFormat(Type formatType)
        {
            // Returning itself here is what makes string.Format send each argument through Format
            // below; other requests, such as for NumberFormatInfo, fall to the stored number
            // format.
            if (formatType == typeof(ICustomFormatter)) return this;
            return _NumberFormat.GetFormat(formatType);
        }

        public string Format(string format, object arg, IFormatProvider formatProvider)
        {
            IFormattable formattable = arg as IFormattable;

            if (formattable == null) return arg == null ? string.Empty : arg.ToString();

            if (string.IsNullOrEmpty(format))
                return formattable.ToString(format, formatProvider);
            
            // A leading digit selects width[:decimals]; e.g. "8:2" on 3.14159 builds "0.00", gives
            // "3.14" and pads it left to "    3.14". Text wider than the width is not cut.
            if (format[0] >= '0' && format[0] <= '9')
            {
                string[] formats = format.Split(':');
                int total;
                int digits;
                string result;

                try
                {
                    total = Convert.ToInt32(formats[0]);
                    digits = formats.Length > 1 ? Convert.ToInt32(formats[1]) : 0;

                    string numberFormat = "0." + "".PadLeft(digits, '0');

                    result = formattable.ToString(numberFormat, formatProvider).PadLeft(total, ' ');
                }
                catch (Exception e)
                {
                    throw new FormatException(string.Format("Invalid format: '{0}'", format), e);
                }

                return result;
            }

            return formattable.ToString(format, formatProvider);
        }
    }
}
