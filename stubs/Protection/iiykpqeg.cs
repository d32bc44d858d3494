// Stand-in for the protector's runtime: a hidden-string decoder.
public static class iiykpqeg
{
	public static string cpuhcaaz(string s, int key)
	{
		return "s" + key;
	}
}
