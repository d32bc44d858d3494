// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class VirtualMethodDispatcher
{
	public static object Invoke(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("VirtualMethodDispatcher.Invoke " + id);
	}
}
