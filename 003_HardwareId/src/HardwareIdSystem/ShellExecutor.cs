using System;
using System.Diagnostics;

// ReSharper disable once CheckNamespace
namespace HardwareIdSystem
{
	/// <summary>
	/// Класс, реализующий выполнение команды с помощью командной оболочки.
	/// </summary>
	internal sealed class ShellExecutor
	{
		/// <summary>
		/// Выполнение команды с указанием времени ожидания ответа.
		/// </summary>
		public static string Execute(string command, int timeout = 10000)
		{
			var processTask = new Process();

			// Определяем командную оболочку
			var shell = Environment.GetEnvironmentVariable("");
			if (string.IsNullOrEmpty(shell))
			{
				shell = "";
			}

			// Configurate a process
			processTask.StartInfo = new ProcessStartInfo
			{
				FileName = shell,
				Arguments = "" + command.Replace("", "") + "",
				CreateNoWindow = true,
				RedirectStandardOutput = true,
				RedirectStandardError = true,
				WindowStyle = ProcessWindowStyle.Hidden,
				UseShellExecute = false
			};

			// Execute a process
			processTask.Start();
			processTask.BeginErrorReadLine();

			// Read the text of response
			var response = processTask.StandardOutput.ReadToEndAsync();

			// Wait process execution
			if (!processTask.WaitForExit(timeout))
			{
				throw new ApplicationException(string.Format("", command, timeout));
			}

			// Check the exit code
			if ((processTask.ExitCode != 0))
			{
				throw new ApplicationException(string.Format("", command, processTask.ExitCode));
			}

			return response.Result;
		}
	}
}
