/*
 * Composite dictionary key made of two non-null strings. It compares both parts ordinally and
 * combines their hashes.
 */
using System;

namespace Torsavex.Licensing
{
    internal partial struct GroupByKey : IEquatable<GroupByKey>
    {
        public readonly string Key;

        public readonly string Value;

        public GroupByKey(string key, string value)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (value == null) throw new ArgumentNullException(nameof(value));

            this.Key = key;
            this.Value = value;
        }

        public bool Equals(GroupByKey other)
        {
            return string.Equals(this.Key, other.Key) && string.Equals(this.Value, other.Value);
        }

        /// <summary>
        /// XOR is symmetric, so the keys (a, b) and (b, a) hash alike. Equals still separates them
        /// because it compares Key with Key and Value with Value.
        /// </summary>
        public override int GetHashCode()
        {
            int hash = default(int);

            unchecked
            {
                {
                    hash ^= Zap.GetHash(this.Key);
                    hash ^= Zap.GetHash(this.Value);
                }
            }

            return hash;
        }
    }
}
