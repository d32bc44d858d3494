// Stand-in for the protector's runtime: a hidden-number table.
public static class IntConstants
{
	public static int Get(int key)
	{
		return key;
	}

	public static int Mask(int key)
	{
		return key;
	}
}
