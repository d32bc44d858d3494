// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class kqbemosj
{
	public static object uivysoxr(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("kqbemosj.uivysoxr " + id);
	}
}
