/*
 * Defines an immutable pair of code and description that serves as a dictionary key for
 * restriction outcomes, with value equality on both strings.
 */
using System;

namespace Torsavex.Licensing
{
    internal partial struct RestrictionResult : IEquatable<RestrictionResult>
    {
        /// <summary>
        /// Both fields are set only in the constructor, which rejects null, so neither is null in a
        /// constructed value.
        /// </summary>
        public readonly string Code;
        public readonly string Description;
        
        public RestrictionResult(string code, string description)
        {
            if (code == null)
                throw new ArgumentNullException("code");

            if (description == null)
                throw new ArgumentNullException("description");

            this.Code = code;
            this.Description = description;
        }

        /// <summary>
        /// Compares both strings ordinally. A default-constructed struct, with both fields null,
        /// equals only another default value.
        /// </summary>
        public bool Equals(RestrictionResult other)
        {
            return string.Equals(this.Code, other.Code) && string.Equals(this.Description, other.Description);
        }

        /// <summary>
        /// XOR combines the two hashes, so swapping code and description gives the same hash.
        /// Equals still tells such values apart.
        /// </summary>
        public override int GetHashCode()
        {
            return DataHelpers.ComputeStringHash(this.Code) ^ DataHelpers.ComputeStringHash(this.Description);
        }
    }
}
