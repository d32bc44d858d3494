// Stand-in for the protector's runtime: a hidden-string decoder.
public static class MessageResolver
{
	public static string GetMessage(string text, int key)
	{
		return "s" + key;
	}

	public static string GetString(string text, int key)
	{
		return "s" + key;
	}

	public static string Resolve(string text, int key)
	{
		return "s" + key;
	}

	public static string lrqmisdormlkayafmprtwlycfvupkp(string text, int key)
	{
		return "s" + key;
	}
}
