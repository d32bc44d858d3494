// Stand-in for the protector's runtime: a hidden-string decoder.
namespace Torsavex.Licensing
{
	public static class StringDecryptor
	{
		public static string cpuhcaaz(string s, int key)
		{
			return "s" + key;
		}
	}
}
