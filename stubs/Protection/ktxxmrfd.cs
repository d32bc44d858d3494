// Stand-in for the protector's runtime: a hidden-string decoder.
public static class ktxxmrfd
{
	public static string yrebargx(string text, int key)
	{
		return "s" + key;
	}
}
