/// <summary>
/// An immutable pair of non-null strings that serves as a dictionary key. Equals compares both
/// strings ordinally and case-sensitively, and GetHashCode XORs their DataHelpers hashes. Through
/// IEquatable, a Dictionary's default comparer therefore matches pairs by value.
/// </summary>
internal struct KeyPair : System.IEquatable<KeyPair>
{
    public readonly string FirstKey;

    public readonly string SecondKey;

    public KeyPair(
            string first,
            string second)
    {
        if (first == null)
        {
            throw new System.ArgumentNullException(StringTable3.GetString(12711));
        }

        if (second == null)
        {
            throw new System.ArgumentNullException(StringTable3.GetString(12704));
        }

        this.FirstKey = first;
        this.SecondKey = second;
    }

    public bool Equals(
            KeyPair other)
    {
        return
                string.Equals(this.FirstKey, other.FirstKey) &&
                string.Equals(this.SecondKey, other.SecondKey);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            return DataHelpers.ComputeStringHash(this.FirstKey)
                ^ DataHelpers.ComputeStringHash(this.SecondKey);
        }
    }
}
