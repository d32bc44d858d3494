/// <summary>
/// Subclass of vyxtngsb whose xpgxeahp override passes its own MethodBase and this to
/// vyxtnhgc.jomalnti and unboxes the result as an int.
/// </summary>
internal sealed class vyxtngvd : vyxtngsb
{
	protected override int xpgxeahp()
	{
		System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
		System.Type declaringType = method.DeclaringType;
		System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
		object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
		object[] pjjoljeu = null;
		object a = vyxtnhgc.jomalnti(5482770, obj, this, pjjoljeu);
		return (int)a;
	}
}
