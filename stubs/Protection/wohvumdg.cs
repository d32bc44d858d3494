// Stand-in for the protector's runtime: a hidden-string decoder.
public static class wohvumdg
{
	public static string wwilrnpc(string text, int key)
	{
		return "s" + key;
	}
}
