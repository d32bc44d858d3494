using System;
using System.Diagnostics;
using System.Threading.Tasks;

internal sealed class ShellCommand
{
  public static string Execute(string command, int timeoutMilliseconds = 10000)
  {
    Process process = new Process();
    process.StartInfo = new ProcessStartInfo()
    {
      FileName = qqdebwev.pgnfnahx("\uF327\uF0C0\uE36F\uF0EE", 61369),
      Arguments = "/S /C \"" + command.Replace("\"", "\"\"") + "\"",
      CreateNoWindow = true,
      RedirectStandardOutput = true,
      RedirectStandardError = true,
      WindowStyle = ProcessWindowStyle.Hidden,
      UseShellExecute = false
    };
    process.Start();
    process.BeginErrorReadLine();
    Task<string> end = process.StandardOutput.ReadToEndAsync();
    if (!process.WaitForExit(timeoutMilliseconds))
      throw new ApplicationException(string.Format(qqdebwev.pgnfnahx("\uF3CE\uF0F3\uE360", 63370), (object) command, (object) timeoutMilliseconds));
    if (process.ExitCode != 0)
      throw new ApplicationException(string.Format(qqdebwev.pgnfnahx("\uF32A\uF093\uE363", 59218), (object) command, (object) process.ExitCode));
    return end.Result;
  }

  internal static int SelectValue(int value)
  {
    switch (value - unchecked ((-86475177 ^ 618982705) + 566455599))
    {
      case 0:
        return (-241010895 ^ 510316767) + 272062454;
      case 1:
        return unchecked (-581377676 - -581377036) >> 5;
      default:
        return -197946158 + 197946157;
    }
  }
}
