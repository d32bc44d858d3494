/*
 * Base for items that carry a value, an optional expiration date and a product, and that report
 * each read of the expiration date to attached observers. Validate checks the expiration against a
 * usage stamp looked up by a digest of the machine fingerprint, product key, item id and value.
 * When reading the stamp raises an IOException, it falls back to the current clock.
 * TrackedItemHash builds that digest, so a change to any of those four inputs points Validate at a
 * different stamp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace HardwareIdentifier.Standard
{
    /// <summary>
    /// 利用状況を通知する項目
    /// </summary>
    internal abstract class TrackedItem : ITrackable
    {
        private string value;
        private DateTime? expirationDate;
        private Product product;
        /// <summary>
        /// Observers are kept in attach order and may repeat; only Detach removes them.
        /// </summary>
        private List<ITrackingObserver> observers = new List<ITrackingObserver>();

        public abstract string Id { get; }

        public Product Product
        {
            get { return product; }
            internal set { product = value; }
        }

        public virtual string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// 有効期限（参照時に通知する）
        /// </summary>
        public virtual DateTime? ExpirationDate
        {
            // Every read notifies before returning, passing the Id and a fixed member name.
            // TrackingProvider adds its own name, giving the three arguments ReaderWriterCache
            // expects.
            get
            {
                Notify(new object[] { Id, StringDecoder.Decode("", 57929) });
                return expirationDate;
            }
            set { expirationDate = value; }
        }

        protected TrackedItem()
        {
        }

        /// <summary>
        /// Without an expiration date this method returns 0. With one, it returns 2 when the policy
        /// blocks virtual machines and the machine service reports one, or when the stamp is
        /// tampered or was last used after the expiration.
        /// </summary>
        public virtual int Validate(ServiceContext context, Type type, object instance)
        {
            if (expirationDate.HasValue)
            {
                // The machine service may be absent. A null machine skips the virtual machine
                // check and leaves the fingerprint out of the digest.
                MachineIdentity machine = (MachineIdentity)context.GetService(typeof(MachineIdentity));
                try
                {
                    if (context.Policy != null && context.Policy.BlockVirtualMachines && machine != null && machine.IsVirtualMachine)
                    {
                        return 2;
                    }
                    UsageStamp stamp = new UsageStamp(TrackedItemHash.Compute(this, machine));
                    DateTime expiration = expirationDate.Value;
                    // Both sides are converted to UTC so that local and UTC values compare on the
                    // same scale.
                    if (stamp.IsTampered || stamp.LastUsed.ToUniversalTime() > expiration.ToUniversalTime())
                    {
                        return 2;
                    }
                }
                catch (IOException)
                {
                    // When the stamp cannot be read, the current UTC time stands in for the last
                    // use time.
                    if (DateTime.UtcNow > expirationDate.Value.ToUniversalTime())
                    {
                        return 2;
                    }
                }
            }
            return 0;
        }

        public virtual void Attach(ITrackingObserver observer)
        {
            if (observer == null) { throw new ArgumentNullException(StringDecoder.Decode("", 58386)); }
            observers.Add(observer);
        }

        public virtual void Detach(ITrackingObserver observer)
        {
            if (observer == null) { throw new ArgumentNullException(StringDecoder.Decode("", 58117)); }
            observers.Remove(observer);
        }

        /// <summary>
        /// Calls observers in attach order, and an observer attached twice is called twice.
        /// Attaching or detaching from inside OnTracked makes the foreach throw
        /// InvalidOperationException.
        /// </summary>
        public virtual void Notify(params object[] args)
        {
            foreach (ITrackingObserver observer in observers)
            {
                observer.OnTracked(this, args);
            }
        }
    }

    internal static class TrackedItemHash
    {
        public static string Compute(TrackedItem item, MachineIdentity machine)
        {
            StringBuilder builder = new StringBuilder();
            if (machine != null)
            {
                builder.Append(machine.Fingerprint);
            }
            if (item.Product != null)
            {
                builder.Append(item.Product.Key);
            }
            builder.Append(item.Id);
            builder.Append(item.Value);
            // The parts are appended in the order fingerprint, product key, Id, Value, and a null
            // part appends nothing. Reordering these lines changes every digest.
            return HashUtility.Digest(builder.ToString());
        }
    }
}
