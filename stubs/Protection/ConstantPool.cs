// Stand-in for the protector's runtime: a hidden-number table.
public static class ConstantPool
{
	public static int Get(int key)
	{
		return key;
	}

	public static int GetInt32(int key)
	{
		return key;
	}

	public static long GetInt64(int key)
	{
		return key;
	}
}
