// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class tpiafpag
{
	public static object dxjhsevk(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("tpiafpag.dxjhsevk " + id);
	}
}
