using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Runs a command line through the POSIX shell and returns its output.
    /// </summary>
    internal static class LinuxShell
    {
        public static string RunCommand(string command, int timeout)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo("/bin/sh")
            {
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
            startInfo.ArgumentList.Add("-c");
            startInfo.ArgumentList.Add(command);
            using (Process process = Process.Start(startInfo))
            {
                process.ErrorDataReceived += (sender, e) => { };
                process.BeginErrorReadLine();
                Task<string> output = process.StandardOutput.ReadToEndAsync();
                if (!process.WaitForExit(timeout))
                {
                    process.Kill();
                    throw new TimeoutException(string.Format("'{0}' did not finish within {1} ms.", command, timeout));
                }
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException(string.Format("'{0}' exited with code {1}.", command, process.ExitCode));
                }
                return output.Result;
            }
        }
    }
}
