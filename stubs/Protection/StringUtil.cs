// Stand-in for the protector's runtime: a hidden-string decoder.
public static class StringUtil
{
	public static string Get(int id)
	{
		return "s" + id;
	}
}
