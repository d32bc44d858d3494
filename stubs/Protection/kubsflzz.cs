// Stand-in for the protector's runtime: a hidden-string decoder.
public static class kubsflzz
{
	public static string faodgjsb(string text, int key)
	{
		return "s" + key;
	}
}
