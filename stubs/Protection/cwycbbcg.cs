// Stand-in for the protector's runtime: a hidden-number table.
public static class cwycbbcg
{
	public static int gaeqycfs(int key)
	{
		return key;
	}

	public static int gaeqycft(int key)
	{
		return key;
	}
}
