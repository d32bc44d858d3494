/*
 * Runs a command line through a fixed external program in a hidden window, waits up to a timeout
 * for it to exit, and returns everything it wrote to standard output. Timeouts and non-zero exit
 * codes raise ApplicationException.
 */
#pragma warning disable 1591

namespace Torsavex.Licensing
{
    internal sealed class DefaultShellRunner
    {
        public static string Run(string command, int timeout = 10000)
        {
            global::System.Diagnostics.Process process = new global::System.Diagnostics.Process
            {
                StartInfo = new global::System.Diagnostics.ProcessStartInfo
                {
                    FileName = iiykpqeg.cpuhcaaz("", 59186),
                    Arguments = iiykpqeg.cpuhcaaz("", 61528) + command.Replace(iiykpqeg.cpuhcaaz("", 61528), iiykpqeg.cpuhcaaz("", 60257)) + iiykpqeg.cpuhcaaz("", 61528),
                    CreateNoWindow = true,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    WindowStyle = global::System.Diagnostics.ProcessWindowStyle.Hidden,
                    UseShellExecute = false
                }
            };
            process.Start();
            // Standard error is read in the background and dropped, since no handler is attached.
            process.BeginErrorReadLine();
            // The read of standard output starts before the wait, so output larger than the pipe
            // buffer cannot block the child.
            global::System.Threading.Tasks.Task<string> result = process.StandardOutput.ReadToEndAsync();
            // The timeout is in milliseconds, so the default of 10000 allows 10 seconds.
            if (!process.WaitForExit(timeout))
            {
                throw new global::System.ApplicationException(string.Format(iiykpqeg.cpuhcaaz("", 57774), command, timeout));
            }

            if (process.ExitCode != 0)
            {
                throw new global::System.ApplicationException(string.Format(iiykpqeg.cpuhcaaz("", 58491), command, process.ExitCode));
            }

            // Once the process has exited, this waits until standard output reaches its end.
            return result.Result;
        }
    }
}
