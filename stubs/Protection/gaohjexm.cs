// Stand-in for the protector's runtime: a hidden-string decoder.
public static class gaohjexm
{
	public static string ioqrfqfs(int key)
	{
		return "s" + key;
	}
}
