/*
 * A value key that pairs a name with a member for the usage tables. Both parts must be non-null.
 */
using System;

internal struct UsageKey : IEquatable<UsageKey> {
    public readonly string Name;

    public readonly string Member;

    public UsageKey(string name, string member) {
        if (name == null) {
            throw new ArgumentNullException("");
        }
        if (member == null) {
            throw new ArgumentNullException("");
        }
        Name = name;
        Member = member;
    }

    /// <summary>
    /// Both parts are compared ordinally and case-sensitively. The hash XORs the two part hashes,
    /// so swapping name and member gives the same hash but not an equal key.
    /// </summary>
    public bool Equals(UsageKey other) {
        return string.Equals(Name, other.Name) && string.Equals(Member, other.Member);
    }

    public override int GetHashCode() {
        return HashHelper.GetHash(Name) ^ HashHelper.GetHash(Member);
    }
}
