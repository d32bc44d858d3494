/*
 * A KeyedCollection of Restriction items tied to the ILicense passed to the constructor. The key
 * lookup and the insert and replace hooks are overridden, and together with the License getter and
 * Find by name they run through tpiafpag.dxjhsevk.
 */
using System.Collections.ObjectModel;
using System.Reflection;

namespace Torsavex.Licensing
{
	internal sealed class RestrictionCollection : KeyedCollection<string, Restriction>
	{
		private ILicense license;

		public RestrictionCollection(ILicense license)
		{
			this.license = license;
		}

		public ILicense License
		{
			get
			{
				return (ILicense)tpiafpag.dxjhsevk(6786439, null, this, null);
			}
		}

		public Restriction Find(string name)
		{
			object[] array = new object[]
			{
				name
			};
			return (Restriction)tpiafpag.dxjhsevk(6787017, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		/// <summary>
		/// KeyedCollection associates each item with the string returned here as its key.
		/// </summary>
		protected override string GetKeyForItem(Restriction item)
		{
			object[] array = new object[]
			{
				item
			};
			return (string)tpiafpag.dxjhsevk(6786278, null, this, array);
		}

		/// <summary>
		/// Collection&lt;T&gt; routes Add and Insert through InsertItem and indexer assignment
		/// through SetItem, so every addition and replacement passes through these two overrides.
		/// </summary>
		protected override void InsertItem(int index, Restriction item)
		{
			object[] array = new object[]
			{
				index,
				item
			};
			tpiafpag.dxjhsevk(6811277, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}

		protected override void SetItem(int index, Restriction item)
		{
			object[] array = new object[]
			{
				index,
				item
			};
			tpiafpag.dxjhsevk(6769061, MethodInfo.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, base.GetType().TypeHandle), this, array);
		}
	}
}
