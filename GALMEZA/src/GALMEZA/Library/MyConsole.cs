/*
 * Draws full-width console headers, labelled values and input prompts at given cursor positions.
 * Every write goes through WriteAt, which applies a ConsoleColorSet and moves the cursor first, so
 * the colours stay set until the next call changes them. The shared static colour sets are the
 * defaults for the shorter overloads. SetForApplication clears the screen and fills the top rows
 * from the entry assembly's version and attributes.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace GALMEZA.Library
{
    public class MyConsole
    {
        public enum TrimStringModeEnum { Left, Right, Center }

        /// <summary>
        /// These are public, assignable fields, so replacing one restyles every later call that
        /// relies on the default overloads.
        /// </summary>
        public static ConsoleColorSet TitleColor = new ConsoleColorSet(ConsoleColor.Yellow, ConsoleColor.DarkBlue);
        public static ConsoleColorSet CopyrightColor = new ConsoleColorSet(ConsoleColor.DarkGray, ConsoleColor.DarkBlue);
        public static ConsoleColorSet DescriptionColor = new ConsoleColorSet(ConsoleColor.Gray, ConsoleColor.DarkBlue);
        public static ConsoleColorSet VersionColor = new ConsoleColorSet(ConsoleColor.DarkGray, ConsoleColor.DarkBlue);

        public static ConsoleColorSet InputTextColor = new ConsoleColorSet(ConsoleColor.Gray, ConsoleColor.Black);
        public static ConsoleColorSet InputValueColor = new ConsoleColorSet(ConsoleColor.White, ConsoleColor.Black);

        public static ConsoleColorSet InfoTextColor = new ConsoleColorSet(ConsoleColor.Gray, ConsoleColor.Black);
        public static ConsoleColorSet InfoValueColor = new ConsoleColorSet(ConsoleColor.White, ConsoleColor.Black);

        public static ConsoleColorSet ErrorColor = new ConsoleColorSet(ConsoleColor.White, ConsoleColor.Red);

        public static ConsoleColorSet DefaultColor = new ConsoleColorSet();
        
        /// <summary>
        /// Fits text to exactly width characters. Longer text is cut, with "..." marking the
        /// removed side: Right keeps the start, Left keeps the end, and Center keeps the middle
        /// with dots at both ends. Shorter text is padded on the right, or on both sides for
        /// Center.
        /// </summary>
        static string PadOrTrimString(string text, int width, TrimStringModeEnum trimStringMode, char paddingChar)
        {
            if (text.Length == width) return text;

            if (text.Length > width)
            {
                switch (trimStringMode)
                {
                    case TrimStringModeEnum.Center:
                        // For example, 20 characters at width 10 take the slice from index 5, then
                        // its inner 4 characters between two "..." markers. Below width 6 there is
                        // no room for the dots, so the bare slice is returned.
                        if (width < 6) return text.Substring((text.Length - width) / 2, width);
                        return "..." + text.Substring((text.Length - width) / 2, width).Substring(3, width - 6) + "...";

                    case TrimStringModeEnum.Left:
                        if (width < 3) return text.Substring(text.Length - width, width);
                        // Keeps the last width-3 characters; e.g. width 8 keeps the final 5.
                        return "..." + text.Substring(text.Length - width + 3);

                    case TrimStringModeEnum.Right:
                    default:
                        if (width < 3) return text.Substring(0, width);
                        return text.Substring(0, width - 3) + "...";
                }
            }

            // Text of 3 at width 8 pads left to 6 (three spaces), then right to 8 (two spaces), so
            // an odd remainder falls on the left.
            if (trimStringMode == TrimStringModeEnum.Center)
                return text.PadLeft(width - (width - text.Length) / 2, paddingChar).PadRight(width, paddingChar);

            return text.PadRight(width, paddingChar);
        }

        public static void Clear()
        {
            DefaultColor.SetColor();
            Console.Clear();
        }

        public static void WriteAt(string text, ConsolePosition position, ConsoleColorSet colorSet)
        {
            colorSet.SetColor();
            position.SetPosition();
            Console.Write(text);
        }

        public static void WriteAt(string text, ConsolePosition position)
        {
            WriteAt(text, position, DefaultColor);
        }

        public static void WriteLineAt(string text, ConsolePosition position, ConsoleColorSet colorSet)
        {
            WriteAt(text, position, colorSet);
            Console.WriteLine();
        }

        public static void WriteTitle(string text, int top, ConsoleColorSet colorSet)
        {
            // Spans the whole buffer width, so empty text paints a solid coloured bar; ClearLine
            // and SetForApplication use this to blank rows.
            WriteAt(PadOrTrimString(text, Console.BufferWidth, TrimStringModeEnum.Center, ' '), new ConsolePosition(0, top), colorSet);
        }

        public static void WriteTitle(string text, int top)
        {
            WriteTitle(text, top, TitleColor);
        }

        public static void WriteTitle(string text)
        {
            WriteTitle(text, 0);
        }

        public static void WriteInfoAt(string text, object value, ConsolePosition position, int maxLength, TrimStringModeEnum trimStringMode, ConsoleColorSet colorSetText, ConsoleColorSet colorSetObject)
        {
            WriteAt(text, position, colorSetText);
            // The value starts right after the label and is fitted to maxLength minus the label
            // length, so both together take maxLength columns; e.g. a 6-character label with
            // maxLength 20 leaves 14 for the value.
            ConsolePosition valuePosition = new ConsolePosition(position.Left + text.Length, position.Top);
            WriteAt(PadOrTrimString(value == null ? string.Empty : value.ToString(), maxLength - text.Length, trimStringMode, ' '), valuePosition, colorSetObject);
        }

        public static void WriteInfoAt(string text, object value, ConsolePosition position, int maxLength, TrimStringModeEnum trimStringMode)
        {
            WriteInfoAt(text, value, position, maxLength, trimStringMode, InfoTextColor, InfoValueColor);
        }

        public static void SetForApplication()
        {
            Clear();

            Assembly entryAssembly = Assembly.GetEntryAssembly();
            string buildTitle = Assembly.GetEntryAssembly().GetName().Name;
            string buildCopyright = string.Empty;
            string buildDescription = string.Empty;

            // Decodes the build time the way an automatic 1.0.* version encodes it: Build counts
            // days from the base date, and Revision counts two-second steps; e.g. Revision 3600
            // adds 7200 seconds, two hours.
            DateTime build = new DateTime(2000, 1, 1);
            build = build.AddDays(entryAssembly.GetName().Version.Build);
            DateTime buildWithTime = build.AddSeconds(entryAssembly.GetName().Version.Revision * 2);
            
            // Adds an hour when that time falls within daylight saving time in the current time
            // zone.
            if (TimeZone.IsDaylightSavingTime(buildWithTime, TimeZone.CurrentTimeZone.GetDaylightChanges(buildWithTime.Year)))
                buildWithTime = buildWithTime.AddHours(1);

            object[] attributes = entryAssembly.GetCustomAttributes(true);

            foreach (Attribute attribute in attributes)
            {
                switch (attribute.GetType().Name)
                {
                    case "AssemblyTitleAttribute":
                        buildTitle = ((AssemblyTitleAttribute)attribute).Title;
                        continue;
                    case "AssemblyCopyrightAttribute":
                        buildCopyright = ((AssemblyCopyrightAttribute)attribute).Copyright;
                        continue;
                    case "AssemblyDescriptionAttribute":
                        buildDescription = ((AssemblyDescriptionAttribute)attribute).Description;
                        continue;
                }
            }

            int top = 0;
            WriteAt(string.Format("{0} ({1:d}) ", Assembly.GetEntryAssembly().GetName().Version, buildWithTime).PadLeft(Console.BufferWidth), new ConsolePosition(0, top++), VersionColor);
            WriteTitle(buildTitle, top++);

            if (string.IsNullOrEmpty(buildDescription) == false)
                WriteTitle(buildDescription, top++, DescriptionColor);

            WriteTitle(buildCopyright, top++, CopyrightColor);

            WriteTitle(string.Empty, top++);
        }

        public static void ClearLine(int top, int bottom, ConsoleColorSet colorSet)
        {
            // A negative bottom means up to the window height. The loop stops before bottom, so
            // rows top through bottom-1 are blanked.
            if (bottom < 0) bottom = Console.WindowHeight - 1;
            for (int i = top; i < bottom; i++)
            {
                WriteTitle(string.Empty, i, colorSet);
            }
        }

        public static void ClearLine(int top, int bottom)
        {
            ClearLine(top, bottom, DefaultColor);
        }

        public static void ClearLine(int top)
        {
            ClearLine(top, top + 1);
        }

        /// <summary>
        /// Reads lines after the title until one parses as an int within minValue..maxValue
        /// inclusive; an empty line (or the end of input) gives defaultValue. A rejected entry is
        /// overwritten with spaces, and the cursor goes back for another try.
        /// </summary>
        public static int GetInt(string title, int defaultValue, int minValue, int maxValue, ConsolePosition position, ConsoleColorSet inputTitleColor, ConsoleColorSet inputValueColor)
        {
            WriteAt(title, position, inputTitleColor);
            int value;
            ConsolePosition valuePosition = ConsolePosition.GetByConsole();
            inputValueColor.SetColor();
            while (true)
            {
                valuePosition.SetPosition();
                string valueString = Console.ReadLine();
                if (string.IsNullOrEmpty(valueString))
                    return defaultValue;
                if (int.TryParse(valueString, out value) && value >= minValue && value <= maxValue)
                    break;
                WriteAt(new string(' ', valueString.Length), valuePosition, inputValueColor);
            }
            return value;
        }

        public static int GetInt(string title, int defaultValue, int minValue, int maxValue, ConsolePosition position)
        {
            return GetInt(title, defaultValue, minValue, maxValue, position, InputTextColor, InputValueColor);
        }

        /// <summary>
        /// Shows defaultKey and reads single keys. A key in consoleKeyList returns at once, and
        /// Enter returns defaultKey when there is one. Any other key redraws the default and waits
        /// again; shiftLeft puts the value that many columns past the text.
        /// </summary>
        public static ConsoleKey? Choice(string text, List<ConsoleKey> consoleKeyList, ConsoleKey? defaultKey, int shiftLeft, ConsolePosition position, ConsoleColorSet colorSetText, ConsoleColorSet colorSetValue)
        {
            ConsolePosition valuePosition = ConsolePosition.GetPosition(position, text.Length + shiftLeft, 0);
            WriteAt(text, position, colorSetText);
            ConsoleKeyInfo key;
            do
            {
                WriteAt(defaultKey.ToString(), valuePosition, colorSetValue);
                valuePosition.SetPosition();
                key = Console.ReadKey();
                if (consoleKeyList.Contains(key.Key)) return key.Key;
            } while (key.Key != ConsoleKey.Enter || defaultKey == null);
            return defaultKey;
        }

        public static ConsoleKey? Choice(string text, List<ConsoleKey> consoleKeyList, ConsoleKey? defaultKey, int shiftLeft, ConsolePosition position)
        {
            return Choice(text, consoleKeyList, defaultKey, shiftLeft, position, InputTextColor, InputValueColor);
        }
    }
}
