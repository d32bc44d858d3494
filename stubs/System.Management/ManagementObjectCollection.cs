// Stand-in for WMI (System.Management): the objects a query returned.
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
	public class ManagementObjectCollection : IEnumerable<ManagementBaseObject>, IDisposable
	{
		private readonly List<ManagementBaseObject> items;

		internal ManagementObjectCollection(List<ManagementBaseObject> items)
		{
			this.items = items;
		}

		public int Count => items.Count;

		public IEnumerator<ManagementBaseObject> GetEnumerator() => items.GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		public void Dispose()
		{
		}
	}
}
