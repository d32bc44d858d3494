// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class Dispatcher2
{
	public static object Invoke(string key, params object[] args)
	{
		throw new System.NotSupportedException("Dispatcher2.Invoke " + key);
	}
}
