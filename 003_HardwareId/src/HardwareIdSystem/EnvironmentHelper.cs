using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;

// ReSharper disable once CheckNamespace
namespace HardwareIdSystem
{
	/// <summary>
	/// Вспомогательный класс, предоставляющий доступ к информации об исполняемой программе.
	/// </summary>
	internal sealed class EnvironmentHelper
	{
		static EnvironmentHelper()
		{
			var assemblyName = Assembly.GetExecutingAssembly().FullName;
			try
			{
				var storageName = NameHelper.GetStorageName(assemblyName);

				launchInfo = new SharedStorage<LaunchInfo>(storageName);

				if (launchInfo.Load())
				{
					// Если информация о запусках доступна, то увеличиваем счётчик запусков.
					launchInfo.Update(q => new LaunchInfo
					{
						FirstLaunchTicks = (q.FirstLaunchTicks == 0)
							// Если время первого запуска не сохранилось, то сохраняем
							// текущую дату в формате UTC.
							? DateTime.UtcNow.Ticks
							// В противном случае, оставляем тот же результат.
							: q.FirstLaunchTicks,
						LaunchCount = ++q.LaunchCount
					});
				}
			}
			catch (Exception ex)
			{
				Debug.WriteLine(ex.Message);
			}
		}

		/// <summary>
		/// Проверка наличия изменений в системе позже указанной даты.
		/// </summary>
		public static bool ParseDateModification(DateTime? date = null)
		{
			const int MAX_RECORD = 100;

			// Если дата, выше которой нужно проверить изменения, не задана, то брать текущую.
			if (!date.HasValue)
			{
				date = DateTime.Today;
			}

			// Вычисляем точное время, выше которого проверять.
			var check = date.Value.Date.Add(new TimeSpan(23, 59, 59));
			try
			{
				// Проверяем папку Temp.
				var length = Directory.GetLastAccessTime(
					Path.GetTempPath());
				if ((length > check))
				{
					return (true);
				}

				// Для платформы Windows проверяем журнал событий.
				if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
				{
					var strings = new EventLog(
						"Application");
					var records = 0;
					for (var i = (strings.Entries.Count - 1);
						i >= 0;
						i--, records++)
					{
						if ((strings.Entries[i].TimeGenerated > check))
						{
							return (true);
						}
						if ((records > MAX_RECORD))
						{
							break;
						}
					}
				}
				// Для остальных платформ проверяем папки с журналами событий.
				else
				{
					// Целевые папки с событиями.
					string[] pathes =
					{
						@"/var/log"
					};

					// Обходим каждую папку.
					foreach (var path in pathes)
					{
						// Если папка не существует, то пропускаем.
						if ((!Directory.Exists(path)))
						{
							continue;
						}

						// Для не закрытых для чтения файлов проверяем время доступа.
						foreach (var file in Directory.GetFiles(path))
						{
							try
							{
								var fileInfo = new FileInfo(file);
								if ((fileInfo.LastAccessTime > check))
								{
									return (true);
								}
							}
							catch (Exception)
							{
								// ignored
							}
						}
					}
				}
			}
			catch
			{
				// ignored
			}
			return (false);
		}

		/// <summary>
		/// Свойство для получения имени продукта (имени процесса).
		/// </summary>
		public static string ProductName
		{
			get
			{
				if ((productName == null))
				{
					Interlocked.CompareExchange(ref productName, ProcessName(),
						null);
				}
				return productName;
			}
		}

		/// <summary>
		/// Свойство для получения версии продукта (из атрибутов сборки).
		/// </summary>
		public static string ProductVersion
		{
			get
			{
				if ((productVersion == null))
				{
					Interlocked.CompareExchange(ref productVersion, GetFileVersion(),
						null);
				}
				return productVersion;
			}
		}

		/// <summary>
		/// Свойство для получения количества запусков.
		/// </summary>
		public static int LaunchCount
		{
			get
			{
				var count = launchInfo.Value.LaunchCount;
				if ((count == 0))
				{
					try
					{
						count = Process.GetProcessesByName(
							Process.GetCurrentProcess().ProcessName).Length;
					}
					catch (Exception)
					{
					}
				}
				return count;
			}
		}

		/// <summary>
		/// Свойство для получения времени первого запуска.
		/// </summary>
		public static DateTime FirstLaunchTime
		{
			get { return new DateTime(launchInfo.Value.FirstLaunchTicks, DateTimeKind.Utc); }
		}

		/// <summary>
		/// Метод-обёртка для получения полиного имени процесса.
		/// </summary>
		/// <returns>Имя процесса.</returns>
		private static string ProcessName()
		{
			string processName = null;
			try
			{
				// Get process name
				var processInfo = Process.GetCurrentProcess();
				if ((processInfo != null))
				{
					processName = processInfo.ProcessName;
				}
			}
			catch (Exception)
			{
			}
			if ((processName == null))
			{
				// Try to use the assembly name
				var currentAssembly = Assembly.GetExecutingAssembly();
				if ((currentAssembly != null))
				{
					var name = new AssemblyName(currentAssembly.FullName);
					processName = name.Name;
				}
			}
			if ((processName == null))
			{
				// Try to use the domain name
				processName = AppDomain.CurrentDomain.FriendlyName;
			}
			return processName;
		}
		/// <summary>
		/// Метод-обёртка для получения версии файла сборки.
		/// </summary>
		/// <returns>Версия файла.</returns>
		private static string GetFileVersion()
		{
			var entryAssembly = Assembly.GetEntryAssembly();
			if ((entryAssembly == null))
			{
				entryAssembly = Assembly.GetExecutingAssembly();
			}

			if ((entryAssembly != null))
			{
				// Check version attribute
				var fileVersion = (AssemblyFileVersionAttribute[])entryAssembly
					.GetCustomAttributes(typeof(AssemblyFileVersionAttribute),
						false);
				if ((fileVersion != null)
				    && (fileVersion.Length > 0))
				{
					return fileVersion[0].Version;
				}

				var version = (AssemblyInformationalVersionAttribute[])entryAssembly
					.GetCustomAttributes(
						typeof(AssemblyInformationalVersionAttribute), false);
				if ((version != null)
				    && (version.Length > 0))
				{
					return version[0].InformationalVersion;
				}
			}

			// Get version product
			try
			{
				var getProcess = Process.GetCurrentProcess();
				return getProcess.MainModule.FileVersionInfo.FileVersion;
			}
			catch (Exception)
			{
				// ignore
			}
			return string.Empty;
		}

		/// <summary>
		///     Структура с информаций о программе.
		/// </summary>
		internal struct LaunchInfo
		{
			/// <summary>
			///     Время первого запуска.
			/// </summary>
			public long FirstLaunchTicks { get; set; }

			/// <summary>
			///     Количество запусков
			/// </summary>
			public int LaunchCount { get; set; }
		}

		/// <summary>
		///     Имя программы.
		/// </summary>
		private static string productName;

		/// <summary>
		///     Версия программы.
		/// </summary>
		private static string productVersion;

		/// <summary>
		///     Безопасное к многопоточности хранение информации о запусках.
		/// </summary>
		private static readonly SharedStorage<LaunchInfo> launchInfo;
	}
}
