// Stand-in for the protector's runtime: a hidden-number table.
public static class IntConstants
{
	public static int Mask(int value)
	{
		return value;
	}
}
