// Stand-in for the protector's runtime: a hidden-string decoder.
public static class cjfovxsb
{
	public static string gtvsgygr(string s, int key)
	{
		return "s" + key;
	}
}
