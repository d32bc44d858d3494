// Stand-in for the protector's runtime: a hidden-number table.
public static class IntegerTable
{
	public static int Get(int key)
	{
		return key;
	}
}
