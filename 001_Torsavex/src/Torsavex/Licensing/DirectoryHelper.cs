using System.IO;

namespace Torsavex.Licensing
{
	internal static class DirectoryHelper
	{
		public static void EnsureExists(string path)
		{
			Directory.CreateDirectory(path);
		}
	}
}
