// Stand-in for the protector's runtime: a hidden-string decoder.
public static class StringResources
{
	public static string Get(string s, int key)
	{
		return "s" + key;
	}
}
