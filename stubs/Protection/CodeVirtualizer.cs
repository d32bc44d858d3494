// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class CodeVirtualizer
{
	public static object Execute(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("CodeVirtualizer.Execute " + id);
	}
}
