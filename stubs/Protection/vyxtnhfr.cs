// Stand-in for the protector's runtime: a hidden-string decoder.
public static class vyxtnhfr
{
	public static string jomalnsk(int key)
	{
		return "s" + key;
	}
}
