// Stand-in for the protector's runtime: a hidden-string decoder.
public static class StringLookup
{
	public static string Get(string text, int key)
	{
		return "s" + key;
	}

	public static string GetString(string text, int key)
	{
		return "s" + key;
	}

	public static string mkitxngqcgiaynfqewrnujrqqlccyl(string text, int key)
	{
		return "s" + key;
	}
}
