// Stand-in for the protector's runtime: a hidden-string decoder.
public static class StringDecoder
{
	public static string Get(string value, int key)
	{
		return "s" + key;
	}

	public static string Decode(string value, int key)
	{
		return "s" + key;
	}
}
