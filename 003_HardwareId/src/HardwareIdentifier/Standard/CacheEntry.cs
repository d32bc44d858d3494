/*
 * Holds one cached lookup result, either a product or the exception raised in its place, together
 * with three usage tables that count how often named members were touched. UsageKey pairs a name
 * with a member and serves as the table key, with value equality over both strings. UsageRecord
 * keeps the count and the first and last use times for that pair. The cache in this document
 * creates these entries and updates them under its own lock; these types have no locking of their
 * own.
 */
using System;
using System.Collections.Generic;

namespace HardwareIdentifier.Standard
{
    //非継承用クラス
    internal sealed class CacheEntry
    {
        /// <summary>
        /// value and exception are write-only here; the cache sets exactly one of them when it
        /// creates an entry.
        /// </summary>
        private Product value;
        private Exception exception;
        /// <summary>
        /// The three tables are created once in the constructor and never replaced, so a caller
        /// holding a returned dictionary sees later additions.
        /// </summary>
        private readonly Dictionary<UsageKey, UsageRecord> featureUsage;
        private readonly Dictionary<UsageKey, UsageRecord> propertyUsage;
        private readonly Dictionary<UsageKey, UsageRecord> itemUsage;

        public Product Value { set { this.value = value; } }

        public Exception Exception { set { this.exception = value; } }

        public Dictionary<UsageKey, UsageRecord> FeatureUsage { get { return featureUsage; } }

        public Dictionary<UsageKey, UsageRecord> PropertyUsage { get { return propertyUsage; } }

        public Dictionary<UsageKey, UsageRecord> ItemUsage { get { return itemUsage; } }

        public CacheEntry()
        {
            featureUsage = new Dictionary<UsageKey, UsageRecord>();
            propertyUsage = new Dictionary<UsageKey, UsageRecord>();
            itemUsage = new Dictionary<UsageKey, UsageRecord>();
        }
    }

    internal sealed class UsageRecord
    {
        private DateTime firstUsed;
        private DateTime? lastUsed;
        private string name;
        private string member;
        private int count;

        public string Name { set { name = value; } }

        public string Member { set { member = value; } }

        public int Count
        {
            get { return count; }
            set { count = value; }
        }

        public UsageRecord(string name, string member)
        {
            // Both strings are required so that later equality and hashing on the pair never meet
            // null.
            if (name == null) { throw new ArgumentNullException(StringDecoder.Decode("", 58207)); }
            if (member == null) { throw new ArgumentNullException(StringDecoder.Decode("", 59870)); }
            Name = name;
            Member = member;
        }

        //初回と最終の利用日時を記録する
        public void RecordUse()
        {
            // The first call (Count 0) sets firstUsed and every later call overwrites lastUsed.
            // After three calls, firstUsed is from call one, lastUsed is from call three and Count
            // is 3. After a single call, lastUsed stays null. Setting Count back to 0 through its
            // setter makes the next call overwrite firstUsed.
            if (Count == 0)
            {
                firstUsed = DateTime.UtcNow;
            }
            else
            {
                lastUsed = DateTime.UtcNow;
            }
            Count++;
        }
    }

    internal struct UsageKey : IEquatable<UsageKey>
    {
        public readonly string Name;
        public readonly string Member;

        public UsageKey(string name, string member)
        {
            if (name == null) { throw new ArgumentNullException(StringDecoder.Decode("", 59286)); }
            if (member == null) { throw new ArgumentNullException(StringDecoder.Decode("", 63159)); }
            Name = name;
            Member = member;
        }

        public bool Equals(UsageKey other)
        {
            // Ordinal comparison of both strings. Dictionary picks this overload through
            // IEquatable, so keys differing only in case are distinct.
            return string.Equals(Name, other.Name) && string.Equals(Member, other.Member);
        }

        public override int GetHashCode()
        {
            // XOR makes the hash symmetric: ("a","b") and ("b","a") hash the same, and Equals is
            // what keeps them apart.
            return HashUtility.StringHash(Name) ^ HashUtility.StringHash(Member);
        }
    }
}
