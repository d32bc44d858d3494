/*
 * Holds arbitrary objects in insertion order, filled through the overridden Add and read back by
 * enumeration; only nested LicensingElement items affect the debug check.
 */
using System.Collections.Generic;

namespace Torsavex.Licensing
{
	internal sealed class ChangeSetEntry : LicensingElement, IEnumerable<object>
	{
		private readonly List<object> _entries;

		public List<object> Entries => _entries;

		public override bool DebugModeEnabled
		{
			get
			{
				// Returns true at the first nested LicensingElement reporting debug mode; other
				// objects are skipped, and an empty list yields false.
				foreach(object obj in _entries)
				{
					if (obj is LicensingElement licensingElement && licensingElement.DebugModeEnabled)
						return true;
				}

				return false;
			}
		}

		public int Count => Entries.Count;

		public ChangeSetEntry() => _entries = new List<object>();

		public override void Add(object value) => _entries.Add(value);

		public override string ToString() => $"Entry: {_entries}";

		public IEnumerator<object> GetEnumerator() => _entries.GetEnumerator();

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
