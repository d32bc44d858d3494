// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class CallDispatcher
{
	public static object Dispatch(string key, object[] args)
	{
		throw new System.NotSupportedException("CallDispatcher.Dispatch " + key);
	}

	public static object Invoke(string key, params object[] args)
	{
		throw new System.NotSupportedException("CallDispatcher.Invoke " + key);
	}

	public static object otvlhayfukenqigbbogpvjiuiuresu(string key, params object[] args)
	{
		throw new System.NotSupportedException("CallDispatcher.otvlhayfukenqigbbogpvjiuiuresu " + key);
	}
}
