// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class xigutmjg
{
	public static object qxuvogwr(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("xigutmjg.qxuvogwr " + id);
	}
}
