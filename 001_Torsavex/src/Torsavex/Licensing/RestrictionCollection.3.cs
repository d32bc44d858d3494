/*
 * Holds restrictions keyed by their Name and ties each one to the collection's owning license by
 * setting Restriction.License whenever an item is added or replaced.
 */
using System.Collections.ObjectModel;

namespace Torsavex.Licensing
{
    internal sealed class RestrictionCollection : KeyedCollection<string, Restriction>
    {
        private ILicense license;

        public ILicense License
        {
            get
            {
                return this.license;
            }
        }

        public RestrictionCollection(ILicense license)
        {
            this.license = license;
        }

        public Restriction GetRestriction(string name)
        {
            // KeyedCollection builds its lookup dictionary only once items are added, so on an
            // empty collection this check makes the method return null instead of throwing.
            if (this.Dictionary != null)
            {
                Restriction restriction;
                if (this.Dictionary.TryGetValue(name, out restriction))
                {
                    return restriction;
                }
            }

            return null;
        }

        protected override string GetKeyForItem(Restriction item)
        {
            return item.Name;
        }

        protected override void InsertItem(int index, Restriction item)
        {
            if (item != null)
            {
                // The license is assigned before the base call, so an item the base rejects, such
                // as one whose Name duplicates an existing key, still has its License changed.
                item.License = this.License;
            }

            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, Restriction item)
        {
            if (item != null)
            {
                item.License = this.License;
            }

            base.SetItem(index, item);
        }
    }
}
