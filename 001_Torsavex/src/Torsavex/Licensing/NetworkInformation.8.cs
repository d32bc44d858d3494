/*
 * Implements INetworkInformation. Both properties return string sequences from
 * VirtualMachine.Invoke, passing the getter's MethodBase resolved against the runtime type and
 * this instance.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Torsavex.Licensing
{
	internal sealed class NetworkInformation : INetworkInformation
	{
		[SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "properties", Justification = "Code placeholder.")]
		public IEnumerable<string> NetworkDomains
		{
			get
			{
				// A reference cast lets a null result through unchanged, so callers must handle
				// null.
				return (IEnumerable<string>)VirtualMachine.Invoke(4716170, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		public IEnumerable<string> NetworkIPs
		{
			get
			{
				return (IEnumerable<string>)VirtualMachine.Invoke(4715614, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, GetType().TypeHandle), this, null);
			}
		}

		public NetworkInformation()
		{
		}
	}
}
