/*
 * Tests MyConsole's output fitted to a width and its integer prompt that asks again, by pointing
 * the console at strings. The console is shared by the whole process, so this relies on the
 * assembly-wide setting in MyAssemblyTests.cs that turns off parallel tests.
 */
using System;
using System.IO;
using GALMEZA.Library;
using Xunit;

namespace GALMEZA.Tests
{
    public class ConsoleTests
    {
        /// <summary>
        /// Feeds the input as standard input and returns everything written. The finally block puts
        /// both streams back even if the action throws.
        /// </summary>
        static string Run(string input, Action action)
        {
            TextWriter oldOut = Console.Out;
            TextReader oldIn = Console.In;
            StringWriter output = new StringWriter();
            try
            {
                Console.SetOut(output);
                Console.SetIn(new StringReader(input));
                action();
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
            return output.ToString();
        }

        [Fact]
        public void WritesLabelledValuesFittedToTheirWidth()
        {
            ConsolePosition position = new ConsolePosition(2, 5);
            ConsolePosition shifted = ConsolePosition.GetPosition(position, "Name: ");
            // GetPosition moves right by the label's length, 2 + 6 = 8, and leaves the original
            // position unchanged.
            Assert.Equal((8, 5, 2), (shifted.Left, shifted.Top, position.Left));

            string text = "abcdefghijklmnop";
            // The width of 14 includes the 6-character label, which leaves 8 for the value. Right
            // keeps the first 5 characters plus "...", Left keeps the last 5, and Center keeps two
            // middle ones between ellipses. "abc" is padded with 3 spaces before and 2 after, and
            // null becomes 8 spaces.
            Assert.Equal("Name: abcde...|Name: ...hi...|Name: ...lmnop|Name:    abc  |Name:         ",
                Run("", () =>
                {
                    MyConsole.WriteInfoAt("Name: ", text, position, 14, MyConsole.TrimStringModeEnum.Right); Console.Write("|");
                    MyConsole.WriteInfoAt("Name: ", text, position, 14, MyConsole.TrimStringModeEnum.Center); Console.Write("|");
                    MyConsole.WriteInfoAt("Name: ", text, position, 14, MyConsole.TrimStringModeEnum.Left); Console.Write("|");
                    MyConsole.WriteInfoAt("Name: ", "abc", position, 14, MyConsole.TrimStringModeEnum.Center); Console.Write("|");
                    MyConsole.WriteInfoAt("Name: ", null, position, 14, MyConsole.TrimStringModeEnum.Right);
                }));
        }

        [Fact]
        public void GetIntAsksAgainUntilTheValueFitsTheRange()
        {
            int value = 0;
            ConsoleColorSet colors = new ConsoleColorSet(ConsoleColor.Yellow, ConsoleColor.Blue);
            // "ab" is not a number and 200 is above the maximum of 100, so only the third line,
            // 42, is accepted.
            string output = Run("ab\n200\n42\n", () => value = MyConsole.GetInt("Počet: ", 1, 1, 100, new ConsolePosition(), colors, colors));
            Assert.Equal(42, value);
            // The label appears only once in the output, so a rejected entry does not print the
            // prompt again.
            Assert.Equal("Počet:   " + "   ", output);
        }
    }
}
