// Stand-in for the protector's runtime: a hidden-number table.
public static class xigutmiw
{
	public static int qxuvogvx(int key)
	{
		return key;
	}
}
