/*
 * Implements INetworkInformation with two enumerable properties. Each is forwarded to
 * lmsfghnk.obehuwzq with its own getter's MethodBase and cast to IEnumerable<string>, so a null
 * result passes through as null.
 */
using System.Collections.Generic;
using System.Reflection;
using Torsavex.Licensing;

internal sealed class lmsfghcy : INetworkInformation
{
	public IEnumerable<string> NetworkDomains => (IEnumerable<string>)lmsfghnk.obehuwzq(3768317, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);

	public IEnumerable<string> NetworkIPs => (IEnumerable<string>)lmsfghnk.obehuwzq(3767706, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
}
