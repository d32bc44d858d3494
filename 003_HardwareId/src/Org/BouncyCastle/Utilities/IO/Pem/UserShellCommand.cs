using System;
using System.Diagnostics;

namespace Org.BouncyCastle.Utilities.IO.Pem
{
    internal sealed class UserShellCommand
    {
        public static string Run(string command, int timeout = 10000)
        {
            var process = new Process();
            var shellFile = Environment.GetEnvironmentVariable("SHELL");
            if (string.IsNullOrEmpty(shellFile))
            {
                shellFile = "/bin/sh";
            }

            process.StartInfo = new ProcessStartInfo
            {
                FileName = shellFile,
                Arguments = "-c \"" + command.Replace("\"", "\\\"") + "\"",
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false
            };
            process.Start();
            process.BeginErrorReadLine();
            var output = process.StandardOutput.ReadToEndAsync();

            if (!process.WaitForExit(timeout))
            {
                throw new ApplicationException($"Process {command} still is not finished after {timeout}");
            }

            if (process.ExitCode != 0)
            {
                throw new ApplicationException($"Process {command} terminated with exit code {process.ExitCode}");
            }

            return output.Result;
        }
    }
}
