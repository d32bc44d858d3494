/*
 * Writes leveled, optionally colored log lines to the output writer captured when the class is
 * first used. Display, Error and LogException all pass through Log, which drops messages above the
 * current verbosity, formats any arguments, sets the console color by severity and adds the prefix
 * to lines other than warnings and errors. Every setting is static and shared process-wide. Error
 * flushes after each write, while other output stays buffered until a caller invokes Flush.
 */
using System;
using System.Text;
using System.IO;

namespace Framework
{
    static class ConsoleOut
    {
        /// <summary>
        /// Severity chooses only the color and whether the prefix is added; filtering uses the
        /// separate verbosity level passed to Log.
        /// </summary>
        public enum LogSeverity
        {
            Debug = 0,
            Normal = 1,
            Info = 2,
            Warning = 3,
            Error = 4
        }
        /// <summary>
        /// Specify a level of detail to show in the stdout
        /// </summary>
        public static int Verbosity {
            // Negative values are ignored, so _verbosity never drops below zero and level-0
            // messages from Display and Error always pass.
            set {
                // No negative verbosity levels plz
                if (value < 0)
                    return;

                _verbosity = value;
            }
            get {
                return _verbosity;
            }
        }
        /// <summary>
        /// Test to see if the verbosity will allow the provided log level
        /// </summary>
        public static bool HasVerbosity(int level) {
            // A message passes when its level is at or below the setting: with the default of 1,
            // levels 0 and 1 print and level 2 is dropped.
            return _verbosity >= level;
        }
        
        // Configs
        public static int verbosity = 0;
        public static bool Color = true; // Default:true
        private static string prefix; // Default:""
        private static int maxLvl = 3; // D:3
        private static int _verbosity; // D:1

        private static TextWriter stdout; // D:Console.Out
        
        private static ConsoleColor defaultColor;
        public static ConsoleColor DarkGrayColor;
        public static ConsoleColor InfoColor;
        public static ConsoleColor WarnColor;
        public static ConsoleColor ErrorColor;
        public static LogSeverity MinimumSeverity;

        static ConsoleOut() {
            Color = true;
            InfoColor = ConsoleColor.White;
            prefix = string.Empty;
            _verbosity = 1;
            maxLvl = 3;
            WarnColor = ConsoleColor.Yellow;
            ErrorColor = ConsoleColor.Red;
            MinimumSeverity = LogSeverity.Normal;

            DarkGrayColor = ConsoleColor.DarkGray;
            // Read before any SetColor call, so Normal messages restore the terminal's original
            // color.
            defaultColor = Console.ForegroundColor;
            stdout = Console.Out;
        }

        /// <summary>
        /// This method needs to be called at the end of the stdout to ensure
        /// that all of the ouput is streamed out.
        /// </summary>
        internal static void Flush()
        {
            stdout.Flush();
        }

        /// <summary>
        /// Default log method
        /// </summary>
        public static void Log(LogSeverity severity, int vlevel, string str, params object [] paramz)
        {
            if (!HasVerbosity(vlevel))
                return;

            // Formatting runs only when arguments are given, so an argument-free message may hold
            // literal braces; with arguments, a malformed format string throws FormatException.
            if (paramz.Length > 0)
                str = string.Format(str, paramz);

            // Color and bell stripping apply only while Console.Out is still the writer captured
            // at startup; after Console.SetOut, text still goes to that original writer, uncolored
            // and with bells intact.
            if (Console.Out.Equals(stdout))
            {
                if (Color)
                    SetColor(severity);

                // replace all occurances of beeps
                str = str.Replace('\a', '?');
            }
            
            switch (severity)
            {
                case LogSeverity.Warning:
                case LogSeverity.Error:
                    stdout.WriteLine(str);
                    break;
                default:
                    stdout.WriteLine(prefix + str);
                    break;
            }
        }
        
        /// <summary>
        /// Collects only messages, no stack traces: a two-level chain yields the outer message, a
        /// blank line, an "Inner Exception:" header and the inner message.
        /// </summary>
        public static void LogException(Exception ex) {
            StringBuilder text = new StringBuilder();
            // Add the first exception to our builder
            text.AppendLine(ex.Message);

            
            Exception inner = ex.InnerException;
            while (inner != null) {
                text.AppendLine();
                text.AppendLine("Inner Exception:");
                text.AppendLine(inner.Message);
                inner = inner.InnerException;
            }

            // No arguments are passed, so braces inside exception messages are never read as
            // format items.
            Error(text.ToString());
        }

        public static void Error(string str, params object [] paramz)
        {
            try
            {
                // The text is labeled with the enum name, e.g. "Error: disk full".
                Log(LogSeverity.Error, 0, LogSeverity.Error + ": " + str, paramz);
            }
            finally
            {
                // Runs even when formatting or writing throws.
                Flush();
            }
        }

        public static void Display(string str, params object [] paramz)
        {
            Log(LogSeverity.Normal, 0, str, paramz);
        }

        private static void SetColor(LogSeverity level)
        {
            // When the console rejects a color change, Color is switched off for all later Log
            // calls instead of failing each time.
            try
            {
                switch (level)
                {
                    case LogSeverity.Debug:
                        Console.ForegroundColor = DarkGrayColor;
                        break;
                    case LogSeverity.Normal:
                        Console.ForegroundColor = defaultColor;
                        break;
                    case LogSeverity.Info:
                        Console.ForegroundColor = InfoColor;
                        break;
                    case LogSeverity.Warning:
                        Console.ForegroundColor = WarnColor;
                        break;
                    case LogSeverity.Error:
                        Console.ForegroundColor = ErrorColor;
                        break;
                    default:
                        Console.ResetColor();
                        break;
                }
            }
            catch
            {
                // not all enviornments support this
                Color = false;
            }
        }
    }
}
