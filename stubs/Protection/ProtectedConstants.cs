// Stand-in for the protector's runtime: a hidden-number table.
public static class ProtectedConstants
{
	public static int Get(int key)
	{
		return key;
	}
}
