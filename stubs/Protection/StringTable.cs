// Stand-in for the protector's runtime: a hidden-string decoder.
public static class StringTable
{
	public static string Decrypt(string text, int key)
	{
		return "s" + key;
	}

	public static string Get(int key)
	{
		return "s" + key;
	}

	public static string Get(string text, int key)
	{
		return "s" + key;
	}

	public static string GetString(int key)
	{
		return "s" + key;
	}

	public static string GetStringCode(int key)
	{
		return "s" + key;
	}
}
