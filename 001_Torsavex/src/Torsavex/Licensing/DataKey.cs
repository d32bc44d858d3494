using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Represents a unique piece of data, the combination of tag and name, used as a key in a dictionary.
    /// </summary>
    /// <see cref="Feature"/>
    /// <see cref="Restriction"/>
    /// <see cref="Field"/>
    internal partial struct DataKey : IEquatable<DataKey>
    {
        /// <summary>
        /// The data tag.
        /// </summary>
        public readonly string Tag;

        /// <summary>
        /// The data name.
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// Initializes a new instance of the <see cref="DataKey"/>.
        /// </summary>
        /// <param name="tag">The data tag.</param>
        /// <param name="name">The data name.</param>
        public DataKey(string tag, string name)
        {
            // Both parts must be non-null because GetHashCode and equality read them
            // unconditionally. An empty string is still allowed.
            if (tag == null) { throw new ArgumentNullException(gaohjexm.ioqrfqfs(41570)); }
            if (name == null) { throw new ArgumentNullException(gaohjexm.ioqrfqfs(41577)); }

            this.Tag = tag;
            this.Name = name;
        }

        public bool Equals(DataKey other)
        {
            return string.Equals(this.Tag, other.Tag) && string.Equals(this.Name, other.Name);
        }

        /// <summary>
        /// Gets the hash for the pair.
        /// </summary>
        /// <returns>The hashcode.</returns>
        public override int GetHashCode()
        {
            // XOR is symmetric, so the pairs (a, b) and (b, a) hash the same. Identical tag and
            // name give 0 before any other input. Such collisions are resolved by equality, not by
            // the hash.
            var code = DataHelpers.ComputeStringHash(this.Tag) ^ DataHelpers.ComputeStringHash(this.Name);

            return code;
        }
    }
}
