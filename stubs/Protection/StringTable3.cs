// Stand-in for the protector's runtime: a hidden-string decoder.
public static class StringTable3
{
	public static string GetString(int id)
	{
		return "s" + id;
	}
}
