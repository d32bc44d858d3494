/// <summary>
/// Lists network domains and IP addresses for INetworkInformation. Both getters pass their own
/// MethodBase and this to vyxtnhgc.jomalnti and cast the result to IEnumerable&lt;string&gt;,
/// holding no state between calls.
/// </summary>
internal sealed class vyxtngvl : Torsavex.Licensing.INetworkInformation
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
			// The cast accepts any sequence type, such as an array or list, and lets null through,
			// so callers should handle a null result and not rely on a particular concrete
			// collection.
			object a = vyxtnhgc.jomalnti(5477241, obj, this, pjjoljeu);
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
			object a = vyxtnhgc.jomalnti(5476690, obj, this, pjjoljeu);
			return (System.Collections.Generic.IEnumerable<string>)a;
		}
	}
}
