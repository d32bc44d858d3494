// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class lmsfghnk
{
	public static object obehuwzq(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("lmsfghnk.obehuwzq " + id);
	}
}
