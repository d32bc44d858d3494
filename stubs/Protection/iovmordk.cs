// Stand-in for the protector's runtime: a hidden-number table.
public static class iovmordk
{
	public static int rlynaauy(int n)
	{
		return n;
	}
}
