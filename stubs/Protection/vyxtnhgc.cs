// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class vyxtnhgc
{
	public static object jomalnti(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("vyxtnhgc.jomalnti " + id);
	}
}
