// Stand-in for the protector's runtime: a hidden-number table.
public static class vyxtnhfs
{
	public static int jomalnso(int n)
	{
		return n;
	}
}
