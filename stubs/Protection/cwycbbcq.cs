// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class cwycbbcq
{
	public static object gaeqycgm(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("cwycbbcq.gaeqycgm " + id);
	}
}
