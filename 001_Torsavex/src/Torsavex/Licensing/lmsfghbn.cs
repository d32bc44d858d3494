using System.IO;

namespace Torsavex.Licensing
{
	internal static class lmsfghbn
	{
		public static void pgfvqgkk(string path)
		{
			Directory.CreateDirectory(path);
		}
	}
}
