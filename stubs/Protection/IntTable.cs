// Stand-in for the protector's runtime: a hidden-number table.
public static class IntTable
{
	public static int Get(int n)
	{
		return n;
	}
}
