/*
 * Holds a console cursor column and row that can be captured from or applied to the cursor.
 * GetPosition returns a new, offset position and leaves the original unchanged; e.g. (2,5) shifted
 * by the length of "Name: " gives (8,5), the column right after that label.
 */
using System;

namespace GALMEZA.Library
{
    public class ConsolePosition
    {
        public static ConsolePosition GetByConsole()
        {
            ConsolePosition consolePosition = new ConsolePosition();
            consolePosition.SetByConsole();
            return consolePosition;
        }

        public static ConsolePosition GetPosition(ConsolePosition position, int shiftLeft, int shiftTop)
        {
            return new ConsolePosition(position.Left + shiftLeft, position.Top + shiftTop);
        }

        public static ConsolePosition GetPosition(ConsolePosition position, string text)
        {
            return GetPosition(position, text.Length, 0);
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public ConsolePosition() : this(0, 0)
        {
        }

        public ConsolePosition(int left, int top)
        {
            Left = left;
            Top = top;
        }

        public void SetByConsole()
        {
            Left = Console.CursorLeft;
            Top = Console.CursorTop;
        }

        public void SetPosition()
        {
            // Console.SetCursorPosition throws when the position lies outside the buffer.
            Console.SetCursorPosition(Left, Top);
        }
    }
}
