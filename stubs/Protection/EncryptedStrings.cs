// Stand-in for the protector's runtime: a hidden-string decoder.
public static class EncryptedStrings
{
	public static string Get(int key)
	{
		return "s" + key;
	}
}
