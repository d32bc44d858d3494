// Stand-in for WMI (System.Management): the properties of a WMI object, in the order the class gives them.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace System.Management
{
	public class PropertyDataCollection : IEnumerable<PropertyData>
	{
		private readonly IDictionary<string, object> properties;

		internal PropertyDataCollection(IDictionary<string, object> properties)
		{
			this.properties = properties;
		}

		public int Count => properties.Count;

		public IEnumerator<PropertyData> GetEnumerator() => properties.Select(p => new PropertyData(p.Key, p.Value)).GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
