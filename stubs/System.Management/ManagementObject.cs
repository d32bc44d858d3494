// Stand-in for WMI (System.Management): one WMI class instance, as a query returns it.
using System.Collections.Generic;

namespace System.Management
{
	public class ManagementObject : ManagementBaseObject
	{
		internal ManagementObject(IDictionary<string, object> properties) : base(properties)
		{
		}
	}
}
