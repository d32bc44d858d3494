/// <summary>
/// An alternative INetworkInformation implementation: each getter hands its own MethodBase and this
/// to vyxtnhgc.jomalnti and casts the reply to IEnumerable&lt;string&gt;, keeping no state between
/// calls.
/// </summary>
internal sealed class vyxtngvq : Torsavex.Licensing.INetworkInformation
{
	public System.Collections.Generic.IEnumerable<string> NetworkDomains
	{
		get
		{
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5590758, obj, this, pjjoljeu);
			// This is a reference cast, so null and any sequence type pass; callers should not
			// rely on a concrete collection.
			return (System.Collections.Generic.IEnumerable<string>)a;
		}
	}

	public System.Collections.Generic.IEnumerable<string> NetworkIPs
	{
		get
		{
			System.Reflection.MethodInfo method = System.Reflection.MethodBase.GetCurrentMethod() as System.Reflection.MethodInfo;
			System.Type declaringType = method.DeclaringType;
			System.RuntimeTypeHandle typeHandle = declaringType.TypeHandle;
			object obj = System.Reflection.MethodBase.GetMethodFromHandle(method.MethodHandle, typeHandle);
			object[] pjjoljeu = null;
			object a = vyxtnhgc.jomalnti(5590239, obj, this, pjjoljeu);
			return (System.Collections.Generic.IEnumerable<string>)a;
		}
	}
}
