// Stand-in for the protector's runtime: a hidden-string decoder.
public static class kqvrbtji
{
	public static string mlcgwrkg(string text, int key)
	{
		return "s" + key;
	}
}
