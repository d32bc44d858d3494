/*
 * Gathers per-product session facts for licensing: a process-derived session name, the application
 * version, a count of open sessions and the time of first recorded activity. It also checks for
 * system activity after a given day. The static constructor creates sessionStore from the value
 * wohvulss.rmjbtvtp returns for the executing assembly's full name. When bycjjvnf returns false,
 * it passes bycjjvnh a function that stamps a first-use time and bumps the counter in SessionData.
 * SessionUsers and SessionLastActivity read that data back, while the name and version are
 * computed lazily and cached in static fields.
 */
using System;

namespace Torsavex.Licensing
{
	/// <summary>Tracks the sessions of the current user for the product.</summary>
	internal sealed class ProductSessionTracker
	{
		private static readonly wohvulum<SessionData> sessionStore;

		/// <summary>Gets the session name.</summary>
		public static string SessionName
		{
			get
			{
				if (_SessionName == null)
				{
					// CompareExchange stores the computed name only if the field is still null, so
					// threads that race on the first read may each call GetSessionName but all
					// return the same stored string.
					System.Threading.Interlocked.CompareExchange(ref _SessionName, GetSessionName(), null);
				}
				return _SessionName;
			}
		}
		private static string _SessionName;

		/// <summary>Gets the session version.</summary>
		public static string SessionAppVersion
		{
			get
			{
				if (_SessionAppVersion == null)
				{
					System.Threading.Interlocked.CompareExchange(ref _SessionAppVersion, GetSessionAppVersion(), null);
				}
				return _SessionAppVersion;
			}
		}
		private static string _SessionAppVersion;

		/// <summary>Gets the number of open sessions for the product.</summary>
		public static int SessionUsers
		{
			get
			{
				// A stored count of 0 falls back to the number of running processes that share
				// this process's name, the current one included; an exception there leaves the
				// count at 0.
				int count = sessionStore.myyofjeo.Count;

				if (count == 0)
				{
					try
					{
						count = System.Diagnostics.Process.GetProcessesByName(
							System.Diagnostics.Process.GetCurrentProcess().ProcessName
						).Length;
					}
					catch (Exception)
					{
					}
				}

				return count;
			}
		}

		/// <summary>Gets the last activity time of the license session.</summary>
		public static System.DateTime SessionLastActivity
		{
			get
			{
				// Timestamp holds UTC ticks, so a value of 0 yields DateTime.MinValue.
				return new System.DateTime(
					sessionStore.myyofjeo.Timestamp,
					DateTimeKind.Utc
				);
			}
		}

		static ProductSessionTracker()
		{
			// Any failure while creating or updating the store is swallowed, so the type still
			// finishes initializing.
			try
			{
				sessionStore = new wohvulum<SessionData>(
					wohvulss.rmjbtvtp(System.Reflection.Assembly.GetExecutingAssembly().FullName)
				);

				if (!(sessionStore.bycjjvnf()))
				{
					sessionStore.bycjjvnh(
						new Func<SessionData, SessionData>(data =>
						{
							// Timestamp is set only while it is still 0, whereas Count grows by
							// one on every call of this function.
							if (data.Timestamp == 0L)
							{
								data.Timestamp = DateTime.UtcNow.Ticks;
							}

							data.Count += 1;
							return data;
						})
					);
				}
			}
			catch (Exception)
			{
			}
		}

		public static bool HasActivityAfterDate(Nullable<DateTime> date = null)
		{
			if (date == null)
			{
				date = DateTime.Today;
			}

			// The cutoff is the last second of the given day: for today at 10:00 it becomes today
			// at 23:59:59, and only activity after that counts.
			DateTime d = date.Value.Date;
			d = d.Add(new TimeSpan(23, 59, 59));

			try
			{
				// The first test uses the temp directory's last access time, which is local time
				// like the cutoff.
				var tempLastAccessTime = System.IO.Directory.GetLastAccessTime(System.IO.Path.GetTempPath());

				if (tempLastAccessTime > d)
				{
					return true;
				}

				if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
				{
					var log = new System.Diagnostics.EventLog("Application");

					// Walks the Application log backwards from the newest entry; i breaks the loop
					// once 102 entries have been checked.
					int idx = log.Entries.Count - 1;
					int i = 0;

					while (idx >= 0)
					{
						if (log.Entries[idx].TimeGenerated > d)
						{
							return true;
						}

						if (i > 100)
						{
							break;
						}

						idx--;
						i++;
					}
				}
				else
				{
					string[] dirs = { "" };

					foreach (string dir in dirs)
					{
						if (!System.IO.Directory.Exists(dir))
						{
							continue;
						}

						var files = System.IO.Directory.GetFiles(dir);

						foreach (string file in files)
						{
							try
							{
								var fi = new System.IO.FileInfo(file);

								if (fi.LastAccessTime > d)
								{
									return true;
								}
							}
							catch (Exception)
							{
							}
						}
					}
				}
			}
			catch
			{
			}

			// An exception outside the per-file checks also ends here, returning false.
			return false;
		}

		/// <summary>
		/// Tries the process name, then the executing assembly's simple name, then the AppDomain
		/// friendly name, and takes the first that is not null.
		/// </summary>
		private static string GetSessionName()
		{
			string result = null;

			try
			{
				var proc = System.Diagnostics.Process.GetCurrentProcess();

				if (proc != null)
				{
					result = proc.ProcessName;
				}
			}
			catch (Exception)
			{
			}

			if (result == null)
			{
				var assembly = System.Reflection.Assembly.GetExecutingAssembly();

				if (assembly != null)
				{
					System.Reflection.AssemblyName assemblyName = new System.Reflection.AssemblyName(assembly.FullName);

					result = assemblyName.Name;
				}
			}

			if (result == null)
			{
				result = System.AppDomain.CurrentDomain.FriendlyName;
			}

			return result;
		}

		/// <summary>
		/// Prefers the entry assembly and falls back to the executing one. It reads the file
		/// version attribute first, then the informational version, then the main module's file
		/// version, and returns an empty string if that last lookup throws.
		/// </summary>
		private static string GetSessionAppVersion()
		{
			var assembly = System.Reflection.Assembly.GetEntryAssembly();

			if (assembly == null)
			{
				assembly = System.Reflection.Assembly.GetExecutingAssembly();
			}

			if (assembly != null)
			{
				var attributes = (System.Reflection.AssemblyFileVersionAttribute[])assembly.GetCustomAttributes(
					typeof(System.Reflection.AssemblyFileVersionAttribute),
					false
				);

				if (attributes != null && attributes.Length > 0)
				{
					return attributes[0].Version;
				}

				var attributes2 = (System.Reflection.AssemblyInformationalVersionAttribute[])assembly.GetCustomAttributes(
					typeof(System.Reflection.AssemblyInformationalVersionAttribute),
					false
				);

				if (attributes2 != null && attributes2.Length > 0)
				{
					return attributes2[0].InformationalVersion;
				}
			}

			try
			{
				return System.Diagnostics.Process.GetCurrentProcess().MainModule.FileVersionInfo.FileVersion;
			}
			catch (Exception)
			{
			}

			return string.Empty;
		}

		/// <summary>
		/// As a value type, the function passed to bycjjvnh changes its own parameter copy and
		/// returns it.
		/// </summary>
		internal struct SessionData
		{
			public long Timestamp { get; set; }

			public int Count { get; set; }
		}
	}
}
