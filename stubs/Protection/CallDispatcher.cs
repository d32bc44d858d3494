// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class CallDispatcher
{
	public static object otvlhayfukenqigbbogpvjiuiuresu(string key, params object[] args)
	{
		throw new System.NotSupportedException("CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu " + key);
	}
}
