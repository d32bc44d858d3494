// Stand-in for the protector's runtime: a hidden-string decoder.
public static class vnydalay
{
	public static string kaikkoud(string s, int key)
	{
		return "s" + key;
	}
}
