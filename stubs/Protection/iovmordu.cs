// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class iovmordu
{
	public static object rlynaavs(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("iovmordu.rlynaavs " + id);
	}
}
