// Stand-in for the protector's runtime: a hidden-string decoder.
public static class xcjfowkc
{
	public static string mpsvpjxl(string s, int key)
	{
		return "s" + key;
	}
}
