using System;

namespace Sellerix.Logger
{
    public enum LogLevel
    {
        Trace,
        Info
    }

    public static class Log
    {
        /// <summary>
        /// The lowest level that is written; Trace is off by default.
        /// </summary>
        public static LogLevel Level { get; set; } = LogLevel.Info;

        public static bool ShouldLog(LogLevel level)
        {
            return level >= Level;
        }

        public static void w(string message)
        {
            Console.WriteLine(message);
        }
    }
}
