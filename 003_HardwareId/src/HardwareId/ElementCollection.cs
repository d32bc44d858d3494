/*
 * Stores named elements in an ordered collection that can also be looked up by each element's
 * Name. Any element that is inserted or that replaces another has its Parent set to the owning
 * container before it is stored.
 */
using System.Collections.ObjectModel;

namespace HardwareId
{
    internal sealed class ElementCollection : KeyedCollection<string, NamedElement>
    {
        private ElementContainer owner;

        public ElementContainer Owner
        {
            get
            {
                return this.owner;
            }
        }

        public ElementCollection(ElementContainer owner)
        {
            this.owner = owner;
        }

        protected override string GetKeyForItem(NamedElement item)
        {
            return item.Name;
        }

        /// <summary>
        /// Parent is set before base.InsertItem runs, so an item rejected for a duplicate Name
        /// still has its Parent changed.
        /// </summary>
        protected override void InsertItem(int index, NamedElement item)
        {
            if (item != null)
            {
                item.Parent = this.Owner;
            }
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, NamedElement item)
        {
            if (item != null)
            {
                item.Parent = this.Owner;
            }
            base.SetItem(index, item);
        }
    }
}
