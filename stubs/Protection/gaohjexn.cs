// Stand-in for the protector's runtime: a hidden-number table.
public static class gaohjexn
{
	public static int ioqrfqfw(int key)
	{
		return key;
	}

	public static int ioqrfqfx(int key)
	{
		return key;
	}
}
