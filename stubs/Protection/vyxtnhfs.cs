// Stand-in for the protector's runtime: a hidden-number table.
public static class vyxtnhfs
{
	public static int jomalnso(int key)
	{
		return key;
	}

	public static int jomalnsp(int key)
	{
		return key;
	}
}
