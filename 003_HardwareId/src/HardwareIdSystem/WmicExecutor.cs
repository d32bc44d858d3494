using System;
using System.Diagnostics;

namespace HardwareIdSystem
{
	/// <summary>
	/// Класс, реализующий выполнение запроса с помощью консольной утилиты WMIC.
	/// </summary>
	internal sealed class WmicExecutor
	{
		/// <summary>
		/// Выполнение запроса с указанием времени ожидания ответа.
		/// </summary>
		public static string GetInfo(string source, int timeout = 10000)
		{
			var processTask = new Process();

			// Configurate a process
			processTask.StartInfo = new ProcessStartInfo
			{
				FileName = "wmic.exe",
				Arguments = "" + source.Replace("", "") + "",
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
				throw new ApplicationException(string.Format(
					"Running \"{0}\" process failed: the execution time is too high (more than {1} milliseconds).",
					source, timeout));
			}

			// Check the exit code
			if ((processTask.ExitCode != 0))
			{
				throw new ApplicationException(string.Format(
					"Running \"{0}\" process failed: the exit code is {1}.",
					source, processTask.ExitCode));
			}

			return response.Result;
		}
	}
}
