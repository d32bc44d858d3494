using System.Runtime.InteropServices;

namespace Torsavex.Licensing
{
	// Creates platform-specific objects based on the operating system that you are running on
	internal static class PlatformInformationFactory
	{
		/// <summary>
		/// Creates the platform-specific instance for the current operating system
		/// </summary>
		internal static wohvulqr Create(string password, bool option = false)
		{
			if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
			{
				return new wohvulub(password, option);
			}

			if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
			{
				return new wohvultw(password, option);
			}

			return new wohvultk(password);
		}
	}
}
