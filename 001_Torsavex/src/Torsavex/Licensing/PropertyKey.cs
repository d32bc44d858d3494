/*
 * Immutable name/value pair used as a dictionary key, compared on both strings with ordinal
 * equality.
 */
using System;

namespace Torsavex.Licensing
{
    internal struct PropertyKey : IEquatable<PropertyKey>
    {
        public readonly string Name;
        public readonly string Value;

        public PropertyKey(string name, string value)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            if (value == null)
                throw new ArgumentNullException("value");

            Name = name;
            Value = value;
        }

        /// <summary>
        /// Dictionary lookups use this through IEquatable, so keys match only when name and value
        /// are both exactly equal, case included.
        /// </summary>
        public bool Equals(PropertyKey other)
        {
            return string.Equals(Name, other.Name)
                    && string.Equals(Value, other.Value);
        }

        public override int GetHashCode()
        {
            // Combines the hashes of both parts so equal keys always produce equal hash codes.
            return DataHelpers.ComputeStringHash(Name) ^ DataHelpers.ComputeStringHash(Value);
        }
    }
}
