// Stand-in for the protector's runtime: a hidden-string decoder.
public static class qqdebwev
{
	public static string pgnfnahx(string s, int key)
	{
		return "s" + key;
	}
}
