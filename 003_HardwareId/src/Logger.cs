using System;
using System.Diagnostics;
using System.Text;
using System.IO;

using Newtonsoft.Json;

internal static class Logger
{
    /// <summary>
    /// Values that code is allowed to set to indicate the severity of a message.
    /// </summary>
    public enum LogSeverity
    {
        Debug = 0,
        Normal = 1,
        Info = 2,
        Warning = 3,
        Error = 4
    }

    public static int LogLevel = 0;
    public static int Verbosity
    {
        get { return VerbosityLevel; }
        set
        {
            if (value < 0) return;

            VerbosityLevel = value;
        }
    }

    public static bool UseColors = true;
    private static string Prefix = string.Empty;
    private static int Indentation = 3;
    private static int VerbosityLevel = 1;
    private static TextWriter OutputWriter = Console.Out;
    private static ConsoleColor InitialColor = Console.ForegroundColor;

    public static ConsoleColor ColorDebug = ConsoleColor.DarkGray;
    public static ConsoleColor ColorInfo = ConsoleColor.White;
    public static ConsoleColor ColorWarning = ConsoleColor.Yellow;
    public static ConsoleColor ColorError = ConsoleColor.Red;

    public static LogSeverity DefaultSeverity = LogSeverity.Normal;

    /// <summary>
    /// Whether a message should be printed, given a certain verbosity.
    /// </summary>
    /// <param name="checkLevel"></param>
    /// <returns></returns>
    public static bool ShouldPrint(int checkLevel)
    {
        return Verbosity >= checkLevel;
    }

    internal static void Flush()
    {
        OutputWriter.Flush();
    }

    /// <summary>
    /// Prints a message at the given severity, if the verbosity allows the given level.
    /// </summary>
    /// <param name="line">A message to print</param>
    /// <param name="args">Arguments for a main string</param>
    public static void Log(LogSeverity severity, int level, string line, params object[] args)
    {
        // Check if we're at the correct log level first!
        if (!ShouldPrint(level)) return;

        if (args.Length != 0) line = string.Format(line, args);

        // Determine if the normal console is used.
        if (Console.Out.Equals(OutputWriter))
        {
            // Set the color (if needed)
            if (UseColors) SetLogColor(severity);

            // Console needs bell character removing, as this is used as a split character.
            line = line.Replace('\x07', '?');
        }

        if (severity == LogSeverity.Warning)
        {
            OutputWriter.WriteLine(line);
        }
        else if (severity == LogSeverity.Error)
        {
            OutputWriter.WriteLine(line);
        }
        else
        {
            OutputWriter.WriteLine(Prefix + line);
        }
    }

    /// <summary>
    /// Prints an exception and its inner exceptions at error severity.
    /// </summary>
    /// <param name="e"></param>
    public static void Log(Exception e)
    {
        var sb = new StringBuilder();

        sb.AppendLine(e.Message);

        for (var inev = e.InnerException; inev != null; inev = inev.InnerException)
        {
            sb.AppendLine();
            sb.AppendLine("Inner Exception:");
            sb.AppendLine(inev.Message);
        }

        Err(sb.ToString());
    }

    /// <summary>
    /// Prints a message at error severity and flushes the output.
    /// </summary>
    /// <param name="line"></param>
    /// <param name="args"></param>
    public static void Err(string line, params object[] args)
    {
        try
        {
            Log(LogSeverity.Error, 0, LogSeverity.Error + ": " + line, args);
        }
        finally
        {
            Flush();
        }
    }
    public static void Log(string line, params object[] args)
    {
        Log(LogSeverity.Normal, 0, line, args);
    }

    private static void SetLogColor(LogSeverity severity)
    {
        try
        {
            switch (severity)
            {
                case LogSeverity.Debug:
                    {
                        Console.ForegroundColor = ColorDebug;
                        break;
                    }
                case LogSeverity.Normal:
                    {
                        Console.ForegroundColor = InitialColor;
                        break;
                    }
                case LogSeverity.Info:
                    {
                        Console.ForegroundColor = ColorInfo;
                        break;
                    }
                case LogSeverity.Warning:
                    {
                        Console.ForegroundColor = ColorWarning;
                        break;
                    }
                case LogSeverity.Error:
                    {
                        Console.ForegroundColor = ColorError;
                        break;
                    }
                default:
                    {
                        Console.ResetColor();
                        break;
                    }
            }
        }
        catch
        {
            // No Colors! Awww :c
            UseColors = false;
        }
    }
}
