using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Security.Tests
{
    // The console is process-wide: tests that redirect it run one at a time.
    [CollectionDefinition("Console", DisableParallelization = true)]
    public class ConsoleCollection
    {
    }

    internal static class ConsoleCapture
    {
        /// <summary>Runs a program's Main as it runs from the shell, with the given input; returns its output.</summary>
        public static string RunMain(Assembly program, string input, params string[] args)
        {
            var output = new StringWriter();
            var oldOut = Console.Out;
            var oldIn = Console.In;
            Console.SetOut(output);
            Console.SetIn(new StringReader(input));
            try
            {
                program.EntryPoint.Invoke(null, new object[] { args });
            }
            finally
            {
                Console.SetOut(oldOut);
                Console.SetIn(oldIn);
            }
            return output.ToString();
        }
    }
}
