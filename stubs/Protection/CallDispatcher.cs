// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class CallDispatcher
{
	public static object Invoke(string key, object[] args)
	{
		throw new System.NotSupportedException("CallDispatcher.Invoke " + key);
	}
}
