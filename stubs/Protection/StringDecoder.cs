// Stand-in for the protector's runtime: a hidden-string decoder.
public static class StringDecoder
{
	public static string Decode(string text, int key)
	{
		return "s" + key;
	}

	public static string DecodeString(string text, int key)
	{
		return "s" + key;
	}

	public static string Get(string text, int key)
	{
		return "s" + key;
	}
}
