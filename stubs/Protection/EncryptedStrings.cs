// Stand-in for the protector's runtime: a hidden-string decoder.
public static class EncryptedStrings
{
	public static string Get(int key)
	{
		return "s" + key;
	}

	public static string Get(string s, int key)
	{
		return "s" + key;
	}
}
