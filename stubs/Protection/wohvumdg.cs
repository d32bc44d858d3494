// Stand-in for the protector's runtime: a hidden-string decoder.
public static class wohvumdg
{
	public static string wwilrnpc(string s, int key)
	{
		return "s" + key;
	}
}
