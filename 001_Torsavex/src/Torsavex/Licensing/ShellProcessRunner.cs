using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;

namespace Torsavex.Licensing
{
    internal sealed class ShellProcessRunner
    {
        public static string Run(string command, int timeout = 10000)
        {
            Process cmdProcess = new Process();

            string cmdExe = System.Environment.GetEnvironmentVariable("COMSPEC");
            if (string.IsNullOrEmpty(cmdExe))
			{
				cmdExe = "/bin/bash";
			}

            string cmdArgs = "-c \"" + command.Replace("\"", "\\\"") + "\"";

            cmdProcess.StartInfo = new ProcessStartInfo
            {
                FileName = cmdExe,
                Arguments = cmdArgs,
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WindowStyle = ProcessWindowStyle.Hidden,
                UseShellExecute = false
            };

            // Launch process
            cmdProcess.Start();

            // Drain StandardError so a full error pipe cannot block the process
            cmdProcess.BeginErrorReadLine();

            // Read contents of StandardOutput buffer
            Task<string> output = cmdProcess.StandardOutput.ReadToEndAsync();

            // Wait until process has exited (or timeout is reached)
            if (!cmdProcess.WaitForExit(timeout))
            {
                throw new ApplicationException(string.Format("Process Timeout: {0} (timeout: {1}ms)", command, timeout));
            }

            // Verify exit code of process indicated success (0)
            if (cmdProcess.ExitCode != 0)
            {
                throw new ApplicationException(string.Format("Process Error: {0} (exit code: {1})", command, cmdProcess.ExitCode));
            }

            return output.Result;
        }
    }
}
