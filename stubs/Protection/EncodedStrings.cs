// Stand-in for the protector's runtime: a hidden-string decoder.
public static class EncodedStrings
{
	public static string Decode(string s, int key)
	{
		return "s" + key;
	}

	public static string Get(string s, int key)
	{
		return "s" + key;
	}
}
