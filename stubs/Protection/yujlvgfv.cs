// Stand-in for the protector's runtime: a hidden-string decoder.
public static class yujlvgfv
{
	public static string wlwbpyjg(string text, int key)
	{
		return "s" + key;
	}
}
