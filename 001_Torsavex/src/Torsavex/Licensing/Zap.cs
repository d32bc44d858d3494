namespace Torsavex.Licensing
{
	/// <summary>
	/// Hash codes of the text parts of report keys.
	/// </summary>
	internal static class Zap
	{
		public static int GetHash(string text)
		{
			return text.GetHashCode();
		}
	}
}
