// Stand-in for the protector's runtime: a hidden-number table.
public static class ResourceLookup3
{
	public static int GetInt(int key)
	{
		return key;
	}
}
