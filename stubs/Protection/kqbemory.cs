// Stand-in for the protector's runtime: a hidden-string decoder.
public static class kqbemory
{
	public static string uivysowt(int key)
	{
		return "s" + key;
	}
}
