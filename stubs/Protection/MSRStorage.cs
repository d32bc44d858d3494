// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class MSRStorage
{
	public static object Property(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("MSRStorage.Property " + id);
	}
}
