// Stand-in for the protector's runtime: the hidden-string table that the decompiled files read.
// The real strings are not recovered; each id reads as the placeholder "s" followed by the id.
public static class StringTable3
{
	public static string GetString(int id)
	{
		return "s" + id;
	}
}
