// Stand-in for the protector's runtime: a virtualized-body dispatcher.
public static class VirtualMachine
{
	public static object Invoke(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("VirtualMachine.Invoke " + id);
	}

	public static object Run(int id, System.Reflection.MethodBase method, object self, object[] args)
	{
		throw new System.NotSupportedException("VirtualMachine.Run " + id);
	}
}
