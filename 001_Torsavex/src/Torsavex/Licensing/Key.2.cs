/*
 * Pairs a non-null identifier with a non-null version and hashes the pair, so it can serve as a
 * dictionary key, as LibraryData uses it.
 */
using System;

namespace Torsavex.Licensing
{
    partial struct Key : IEquatable<Key>
    {

        #region FIELDS

        public readonly string Identifier;
        public readonly string Version;
        #endregion

        #region CONSTRUCTOR
        public Key(string identifier, string version)
        {
            if (identifier == null) throw new ArgumentNullException(StringTable.GetStringCode(41849));
            if (version == null) throw new ArgumentNullException(StringTable.GetStringCode(41844));

            this.Identifier = identifier;
            this.Version = version;
        }

        #endregion

        #region GETHASHCODE
        public override int GetHashCode()
        {
            // XOR is symmetric, so a key with its identifier and version swapped gets the same
            // hash code.
            return HashHelper.GetHash(Identifier) ^ HashHelper.GetHash(Version);
        }
        #endregion

    }

}
