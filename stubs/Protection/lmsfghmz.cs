// Stand-in for the protector's runtime: a hidden-string decoder.
public static class lmsfghmz
{
	public static string obehuwys(int key)
	{
		return "s" + key;
	}
}
