// Stand-in for the protector's runtime: a hidden-string decoder.
public static class efcrdmng
{
	public static string cwdobbgf(string s, int id)
	{
		return "s" + id;
	}
}
