// Stand-in for the protector's runtime: a hidden-string decoder.
public static class gfbidvbk
{
	public static string oqvulxug(string text, int key)
	{
		return "s" + key;
	}
}
