using System;

namespace System
{
    /// <summary>
    /// Extensions metody pro Version.
    /// </summary>
    static class MyVersionExt
    {
        /// <summary>
        /// Konvertuje strukturu Version na DateTime.
        /// </summary>
        /// <param name="version">Strukturu, která bude konvertována na DateTime.</param>
        /// <returns>Datum získané z Version properties.</returns>
        public static DateTime VersionDate(this Version version)
        {
            return new DateTime(2000, 1, 1).Add(new TimeSpan(TimeSpan.TicksPerDay * version.Build + 2 * TimeSpan.TicksPerSecond * version.Revision));
        }
    }
}
