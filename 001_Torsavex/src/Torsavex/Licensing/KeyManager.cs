using System;
using System.IO;

namespace Torsavex.Licensing
{
	internal static class KeyManager
	{
		/// <summary>
		/// Gets a value indicating whether this build has expired, i.e. whether the system shows activity after the end of the given day.
		/// </summary>
		public static Boolean IsBUildExpired(DateTime? timestamp = null)
		{
			var t = timestamp.HasValue ? timestamp.Value : DateTime.Today;
			var issueDate = t.Date;
			var expiration = issueDate.Add(new TimeSpan(23, 59, 59));

			//build approved if the checks can't run.
			try
			{
				//try to get timestamp from file system.
				var fileSystemTimestamp = Directory.GetLastAccessTime(Path.GetTempPath());

				// if the file system has been accessed after the expiration, the build is expired
				if (fileSystemTimestamp > expiration)
					return true;

				//check the most recent event log entries, if any after expiration, reject build. 
				var eventLog = new System.Diagnostics.EventLog("Torsavex.Licensing");
				for (int i = eventLog.Entries.Count - 1, c = 0; i >= 0; i--, c++)
				{
					if (eventLog.Entries[i].TimeGenerated > expiration)
						return true;
					if (c > 100)
						break;
				}
			}
			catch
			{
			}
			return false;
		}

		/// <summary>
		/// Gets the version number of the running application.
		/// </summary>
		public static String GetVersion()
		{
			// try to get version information from executing assembly
			var assembly = System.Reflection.Assembly.GetEntryAssembly();
			if (assembly == null)
				assembly = System.Reflection.Assembly.GetExecutingAssembly();
			if (assembly == null)
				return string.Empty;

			// does it have an AssemblyFileVersion for us?
			var fileVersionAttribute = (System.Reflection.AssemblyFileVersionAttribute[])assembly.GetCustomAttributes(typeof(System.Reflection.AssemblyFileVersionAttribute), false);
			if (fileVersionAttribute != null && fileVersionAttribute.Length > 0)
				return fileVersionAttribute[0].Version;

			//or is there an AssemblyInformationalVersionAttribute for us?
			var assemblyInformationalVersionAttribiType = typeof(System.Reflection.AssemblyInformationalVersionAttribute);
			var assemblyInformationalVersionAttributes = (System.Reflection.AssemblyInformationalVersionAttribute[])assembly.GetCustomAttributes(assemblyInformationalVersionAttribiType, false);
			if (assemblyInformationalVersionAttributes != null && assemblyInformationalVersionAttributes.Length > 0)
				return assemblyInformationalVersionAttributes[0].InformationalVersion;

			return string.Empty;
		}
	}
}
