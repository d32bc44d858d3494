/*
 * An immutable name-and-type pair used as the dictionary key for usage counters.
 */
using System;

namespace Torsavex.Licensing
{
    internal struct UsageKey : IEquatable<UsageKey>
    {
        public readonly string Name;
        public readonly string Type;

        public UsageKey(string name, string type)
        {
            if (name == null)
            {
                throw new ArgumentNullException("Name");
            }

            if (type == null)
            {
                throw new ArgumentNullException("Type");
            }

            Name = name;
            Type = type;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison of both parts; the default dictionary comparer uses
        /// this through IEquatable.
        /// </summary>
        public bool Equals(UsageKey other)
        {
            return string.Equals(Name, other.Name) && string.Equals(Type, other.Type);
        }

        /// <summary>
        /// XOR of the two part hashes, so swapping name and type gives the same hash, but Equals
        /// still tells the two keys apart.
        /// </summary>
        public override int GetHashCode()
        {
            return iiykppup.jpftyrnz(Name) ^ iiykppup.jpftyrnz(Type);
        }
    }
}
