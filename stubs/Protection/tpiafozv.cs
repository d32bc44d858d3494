// Stand-in for the protector's runtime: a hidden-string decoder.
public static class tpiafozv
{
	public static string dxjhseum(int key)
	{
		return "s" + key;
	}
}
