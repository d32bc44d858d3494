// Stand-in for the protector's runtime: a hidden-string decoder.
public static class iovmordj
{
	public static string rlynaauu(int key)
	{
		return "s" + key;
	}
}
