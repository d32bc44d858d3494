// Stand-in for the protector's runtime: a hidden-number table.
public static class tpiafozw
{
	public static int dxjhseuq(int key)
	{
		return key;
	}
}
