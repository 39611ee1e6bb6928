/*
 * Holds a foreground and background console colour pair that can be captured from the console or
 * applied to it; the parameterless form is grey on black. GetByConsole takes a snapshot of the
 * current colours, so a later SetColor on that snapshot restores them.
 */
using System;

namespace GALMEZA.Library
{
    public class ConsoleColorSet
    {
        public static ConsoleColorSet GetByConsole()
        {
            ConsoleColorSet consoleColorSet = new ConsoleColorSet();
            consoleColorSet.SetByConsole();
            return consoleColorSet;
        }

        public ConsoleColorSet()
            : this(ConsoleColor.Gray, ConsoleColor.Black)
        { }

        public ConsoleColorSet(ConsoleColor foregroudColor, ConsoleColor backgroudColor)
        {
            ForegroudColor = foregroudColor;
            BackgroudColor = backgroudColor;
        }

        public ConsoleColor ForegroudColor { get; set; }

        public ConsoleColor BackgroudColor { get; set; }

        public void SetByConsole()
        {
            ForegroudColor = Console.ForegroundColor;
            BackgroudColor = Console.BackgroundColor;
        }

        public void SetColor()
        {
            Console.ForegroundColor = ForegroudColor;
            Console.BackgroundColor = BackgroudColor;
        }
    }
}
