// Stand-in for the protector's runtime: a hidden-string decoder.
public static class xigutmiv
{
	public static string qxuvogvt(int key)
	{
		return "s" + key;
	}
}
