/*
 * Wraps a parent item provider and attaches itself as an observer to each feature, property or
 * tracked item it hands out. It then relays every notification to the registered cache with its
 * own name appended. Lookups ask the parent first and fall back to the base provider when the
 * parent is absent or returns null. Groups are resolved the same way but are not tracked. The
 * appended name becomes the cache key in ReaderWriterCache, so usage counts land only on an entry
 * cached under this provider's name.
 */
using System.Collections.Generic;

namespace HardwareIdentifier.Standard
{
    /// <summary>
    /// 取得した項目の利用状況をキャッシュへ転送するプロバイダ
    /// </summary>
    internal sealed class TrackingProvider : ItemProviderBase, ITrackingObserver
    {
        private ItemProvider parent;
        private string name;
        /// <summary>
        /// While true, OnTracked drops notifications instead of forwarding them.
        /// </summary>
        private bool suspended;

        public string Name
        {
            get { return name; }
        }

        public TrackingProvider(ItemProvider parent, string name)
        {
            this.parent = parent;
            this.name = name;
        }

        public override FeatureItem GetFeature(string name)
        {
            FeatureItem item = parent == null ? null : parent.GetFeature(name);
            if (item == null)
            {
                item = base.GetFeature(name);
            }
            // Attaches on every call, so an item object returned twice is attached twice and
            // reports each read twice. The item must be non-null here, unlike in GetTrackedItem,
            // which allows null.
            item.Attach(this);
            return item;
        }

        public override PropertyItem GetProperty(string name)
        {
            PropertyItem item = parent == null ? null : parent.GetProperty(name);
            if (item == null)
            {
                item = base.GetProperty(name);
            }
            item.Attach(this);
            return item;
        }

        public override TrackedItem GetTrackedItem(string name)
        {
            TrackedItem item = parent == null ? null : parent.GetTrackedItem(name);
            if (item == null)
            {
                item = base.GetTrackedItem(name);
            }
            // A missing tracked item is returned as null without attaching.
            if (item != null)
            {
                item.Attach(this);
            }
            return item;
        }

        public override ItemGroup GetGroup(string name)
        {
            ItemGroup group = parent == null ? null : parent.GetGroup(name);
            if (group != null)
            {
                return group;
            }
            return base.GetGroup(name);
        }

        public void OnTracked(ITrackable source, params object[] args)
        {
            if (suspended)
            {
                return;
            }
            // The cache is looked up on every notification. Without a registered
            // IReaderWriterCache, the notification is dropped.
            IReaderWriterCache cache = (IReaderWriterCache)ServiceRegistry.Current.GetService(typeof(IReaderWriterCache));
            if (cache != null)
            {
                List<object> arguments = new List<object>(args);
                // Example: an item notifying (Id, member) is forwarded as (Id, member, Name),
                // which ReaderWriterCache reads as name, member and cache key. The registered
                // cache must also implement ITrackingObserver, or the cast on the next line throws
                // InvalidCastException.
                arguments.Add(Name);
                ((ITrackingObserver)cache).OnTracked(source, arguments.ToArray());
            }
        }
    }
}
