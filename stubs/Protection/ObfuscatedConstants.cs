// Stand-in for the protector's runtime: a hidden-number table.
public static class ObfuscatedConstants
{
	public static int GetInt32(int key)
	{
		return key;
	}
}
