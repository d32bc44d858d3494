using System.Runtime.InteropServices;

// ReSharper disable once CheckNamespace
namespace HardwareIdSystem
{
	/// <summary>
	/// Создание именованного ресурса для текущей платформы.
	/// </summary>
	internal static class NamedResourceFactory
	{
		/// <summary>
		/// Создание ресурса с указанным именем.
		/// </summary>
		internal static INamedResource Create(string name, bool shared = false)
		{
			// Linux
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			{
				return new LinuxNamedResource(name, shared);
			}

			// Mac OS
			if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			{
				return new MacNamedResource(name, shared);
			}

			// Windows
			return new WindowsNamedResource(name);
		}
	}
}
