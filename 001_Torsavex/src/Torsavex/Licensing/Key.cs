/*
 * Identifies a tracked item by a name and member pair, both non-null, hashing both strings
 * together so the pair can key the tracking dictionaries.
 */
using System;

namespace Torsavex.Licensing
{
    internal partial struct Key : IEquatable<Key>
    {
        public readonly string Name;
        public readonly string Member;
        public Key(string name, string member)
        {
            if (name == null)
                throw new ArgumentNullException(lmsfghmz.obehuwys(2747));

            if (member == null)
                throw new ArgumentNullException(lmsfghmz.obehuwys(2911));

            Name = name;
            Member = member;
        }

        public override int GetHashCode()
        {
            return lmsfghbn.pgfvqgjk(Name) ^ lmsfghbn.pgfvqgjk(Member);
        }
    }
}
