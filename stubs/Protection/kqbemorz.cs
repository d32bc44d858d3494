// Stand-in for the protector's runtime: a hidden-number table.
public static class kqbemorz
{
	public static int uivysowx(int n)
	{
		return n;
	}
}
