// Stand-in for the protector's runtime: a hidden-number table.
public static class lmsfghna
{
	public static int obehuwyw(int key)
	{
		return key;
	}
}
