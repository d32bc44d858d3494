// Stand-in for the protector's runtime: a hidden-string decoder.
public static class cwycbbcf
{
	public static string gaeqycfo(int key)
	{
		return "s" + key;
	}
}
