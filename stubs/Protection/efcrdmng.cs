// Stand-in for the protector's runtime: a hidden-string decoder.
public static class efcrdmng
{
	public static string cwdobbgf(string text, int key)
	{
		return "s" + key;
	}
}
