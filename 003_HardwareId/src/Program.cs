/*
 * Builds the program's exit code around the shared Randomization.Default. Parser fills in its
 * settings, and a parse result of 0 runs it. A result of 2 becomes exit code 0, and any exception
 * is reported and gives 1. The console colour is reset on every exit path, including Ctrl+C.
 */
using System;
using System.Linq;
using System.Management;

internal sealed class Program
{
    [MTAThread]
    static int Main(string[] args)
    {
        int result = 0;
        Console.CancelKeyPress += Console_CancelKeyPress;
        try
        {
            Randomization randomization = Randomization.Default;
            result = Parser.Parse(args, randomization);
            if (result == 0)
            {
                // The arguments are joined with single spaces, so {"a","b"} gives "a b".
                randomization.InPath = string.Join(" ", args);

                randomization.Execute();
            }
            else if (result == 2)
            {
                result = 0;
            }
        }
        catch (Exception x)
        {
            result = 1;
            Output.Error(x);
        }
        finally
        {
            try
            {
                Console.ResetColor();
            }
            catch
            {
            }
        }
        return result;
    }

    static void Console_CancelKeyPress(object sender, ConsoleCancelEventArgs e)
    {
        try
        {
            // Clears the shared instance's log flag, then reports through Output.Error with no
            // exception.
            Randomization.Default.Log = false;
            Output.Error();
        }
        finally
        {
            Console.ResetColor();
        }
    }
}
