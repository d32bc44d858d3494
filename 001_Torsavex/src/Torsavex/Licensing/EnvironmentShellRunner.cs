/*
 * Works like DefaultShellRunner, but the program comes from an environment variable, with a fixed
 * fallback. It runs the command hidden, waits up to the timeout, and returns standard output,
 * raising ApplicationException on a timeout or a non-zero exit code.
 */
#pragma warning disable 1591

namespace Torsavex.Licensing
{
    internal sealed class EnvironmentShellRunner
    {
        public static string Run(string command, int timeout = 10000)
        {
            global::System.Diagnostics.Process process = new global::System.Diagnostics.Process();
            string environmentVariable = global::System.Environment.GetEnvironmentVariable(iiykpqeg.cpuhcaaz("", 60567));
            string shell = environmentVariable;
            // An unset variable gives null and a blank one gives "", and both cases use the
            // fallback value.
            if (string.IsNullOrEmpty(shell))
            {
                shell = iiykpqeg.cpuhcaaz("", 59936);
            }

            process.StartInfo = new global::System.Diagnostics.ProcessStartInfo
            {
                FileName = shell,
                Arguments = iiykpqeg.cpuhcaaz("", 61095) + command.Replace(iiykpqeg.cpuhcaaz("", 61772), iiykpqeg.cpuhcaaz("", 62701)) + iiykpqeg.cpuhcaaz("", 61772),
                CreateNoWindow = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WindowStyle = global::System.Diagnostics.ProcessWindowStyle.Hidden,
                UseShellExecute = false
            };
            process.Start();
            // Reading standard error in the background keeps a full error pipe from stalling the
            // child.
            process.BeginErrorReadLine();
            // Starting this read before the wait avoids a deadlock when the output is larger than
            // the pipe buffer.
            global::System.Threading.Tasks.Task<string> result = process.StandardOutput.ReadToEndAsync();
            // A timeout of 10000 means 10 seconds. When it runs out, the exception reports both
            // the command and the timeout.
            if (!process.WaitForExit(timeout))
            {
                throw new global::System.ApplicationException(string.Format(iiykpqeg.cpuhcaaz("", 58481), command, timeout));
            }

            if (process.ExitCode != 0)
            {
                throw new global::System.ApplicationException(string.Format(iiykpqeg.cpuhcaaz("", 61477), command, process.ExitCode));
            }

            // The process has exited, so this returns the collected output once the stream ends.
            return result.Result;
        }
    }
}
