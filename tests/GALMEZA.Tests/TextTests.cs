/*
 * Checks text helpers: invariant DateTime text, the IdentFormater width formatter, nullable number
 * parsing on strings and MyLogMessage output. Culture-sensitive steps run through InCzech, which
 * sets cs-CZ on the current thread and restores the previous culture in finally even when an
 * assertion throws, so later tests keep the original culture.
 */
using System;
using System.Globalization;
using System.Threading;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class TextTests
    {
        static void InCzech(Action action)
        {
            CultureInfo old = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("cs-CZ");
            try { action(); }
            finally { Thread.CurrentThread.CurrentCulture = old; }
        }

        [Fact]
        public void DateTimeRoundTripsThroughInvariantText()
        {
            DateTime date = new DateTime(2023, 12, 24, 13, 45, 30);
            string text = null;
            // Although the thread uses cs-CZ, the text must come out as month/day/year with a
            // 24-hour time, and must parse back to the same value under cs-CZ; day.month.year text
            // is expected to fail.
            InCzech(() => text = date.ToInvariantString());
            Assert.Equal("12/24/2023 13:45:30", text);
            InCzech(() => Assert.Equal(date, DateTimeExt.FromInvariantString(text)));
            Assert.Throws<FormatException>(() => DateTimeExt.FromInvariantString("24.12.2023 13:45"));
        }

        [Fact]
        public void IdentFormaterAlignsNumbersToAWidth()
        {
            // {n:W:D} pads to width W with D decimals using '.', e.g. 3.14159 with 8:2 gives '
            // 3.14'. A single number sets only the width, strings are left unpadded, a plain
            // specifier such as X passes through, and a width shorter than the text does not
            // truncate.
            Assert.Equal("    3.14|   -2|abc|FF| 12345.500",
                string.Format(IdentFormater.InvariantFormater, "{0:8:2}|{1:5}|{2:8:2}|{3:X}|{4:10:3}", 3.14159, -2, "abc", 255, 12345.5));
            InCzech(() => Assert.Equal("  3,14", string.Format(IdentFormater.Formater, "{0:6:2}", 3.14159)));
            Assert.Equal("3.1", string.Format(IdentFormater.GetGlobalizationFormater(NumberFormatInfo.InvariantInfo), "{0:1:1}", 3.14159));
            Assert.Equal("[]", string.Format(IdentFormater.InvariantFormater, "[{0}]", (object)null));
        }

        [Fact]
        public void IdentFormaterRefusesABadWidth()
        {
            // A non-numeric decimals part throws FormatException whose message quotes everything
            // after the index.
            FormatException e = Assert.Throws<FormatException>(() => string.Format(IdentFormater.InvariantFormater, "{0:8:x}", 1.5));
            Assert.Equal("Invalid format: '8:x'", e.Message);
        }

        [Fact]
        public void StringParsesNullableNumbers()
        {
            double? d;
            int? i;
            // Parsing trims spaces and follows the current culture; empty or null text succeeds
            // with null, while non-numbers, a decimal comma for int and values beyond int range
            // fail.
            InCzech(() => Assert.True(" 3,5 ".TryParse(out d) && d == 3.5));
            Assert.True("1.25e2".TryParse(out d) && d == 125);
            Assert.True("".TryParse(out d) && d == null);
            Assert.False("abc".TryParse(out d));
            Assert.True(" -12 ".TryParse(out i) && i == -12);
            Assert.True(((string)null).TryParse(out i) && i == null);
            Assert.False("1,5".TryParse(out i));
            Assert.False("99999999999".TryParse(out i));
        }

        [Fact]
        public void LogMessageFormatsItsParts()
        {
            MyLogMessage message = new MyLogMessage("E", "42", "Chyba");
            Assert.Equal("\"E\"; \"42\"; \"Chyba\"", message.ToString());
            // The two-argument constructor leaves the middle part empty, hence the double space;
            // the default ToString quotes each part and joins them with "; ".
            Assert.Equal(DateTime.Now.Year + " W  Pozor", new MyLogMessage("W", "Pozor").ToString("{0:yyyy} {1} {2} {3}"));
        }
    }
}
