// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class gaohjexx
{
	public static object ioqrfqgq(uint id, object method, object self, object args)
	{
		throw new System.NotSupportedException("gaohjexx.ioqrfqgq " + id);
	}
}
