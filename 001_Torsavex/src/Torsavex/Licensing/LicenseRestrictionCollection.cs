using System;
using System.Collections.ObjectModel;

namespace Torsavex.Licensing
{
  #region Restrictions

  /// <summary>
  /// A collection of restrictions for a license. This collection is keyed by
  /// the restriction's name.
  /// </summary>
	sealed class LicenseRestrictionCollection : KeyedCollection<string, Restriction>
	{
		/// <summary>
		/// Every restriction inserted or replaced here has its License set to this owner.
		/// </summary>
		private ILicense _License;

		public LicenseRestrictionCollection(ILicense license)
		{
			_License = license;
		}

		/// <summary>
		/// Resolve a restriction by its key name
		/// </summary>
		/// <param name="name">the name to resolve</param>
		/// <returns>a single restriction or null</returns>
		public Restriction Resolve(string name)
		{
			// A null or empty name never matches, so the loop is skipped.
			if (string.IsNullOrEmpty(name)) return null;
			// resolve the actual restriction in the list
			foreach (Restriction r in Items)
			{
				// Lookup compares KeyName ignoring case, while the collection's own key is Name.
				// The first match in insertion order wins.
				if (!string.Equals(r.KeyName, name,
				  StringComparison.OrdinalIgnoreCase))
					continue;

				return r;
			}

			return null;
		}

		protected override string GetKeyForItem(Restriction item)
		{
			return item.Name;
		}

		protected override void InsertItem(int index, Restriction item)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));

			// The item is stored before License is set, so a failure in the base insert leaves the
			// item's License unchanged.
			base.InsertItem(index, item);

			item.License = _License;
		}

		protected override void SetItem(int index, Restriction item)
		{
			if (item == null)
				throw new ArgumentNullException(nameof(item));

			base.SetItem(index, item);

			item.License = _License;
		}
	}
  #endregion
}
