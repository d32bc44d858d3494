// Stand-in for WMI (System.Management): one WMI object; a property the machine does not expose reads as null.
using System.Collections.Generic;

namespace System.Management
{
	public class ManagementBaseObject
	{
		private readonly IDictionary<string, object> properties;

		internal ManagementBaseObject(IDictionary<string, object> properties)
		{
			this.properties = new Dictionary<string, object>(properties, StringComparer.OrdinalIgnoreCase);
		}

		public object this[string propertyName]
		{
			get { return properties.TryGetValue(propertyName, out var value) ? value : null; }
		}

		public PropertyDataCollection Properties
		{
			get { return new PropertyDataCollection(properties); }
		}
	}
}
