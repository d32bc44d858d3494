/*
 * Value key that pairs an item name with a member name, used to index the validation log
 * dictionaries in LicenseTrackingInfo.
 */
using System;

internal partial struct LicenseItemTrackingKey : IEquatable<LicenseItemTrackingKey>
{
    public readonly string Name;
    public readonly string Member;
    public LicenseItemTrackingKey(string name, string member)
    {
        if (name == null)
            throw new ArgumentNullException("name");
        if (member == null)
            throw new ArgumentNullException("member");
        Name = name;
        Member = member;
    }
    /// <summary>
    /// XOR is symmetric, so a key with name and member swapped gets the same hash code.
    /// </summary>
    public override int GetHashCode()
    {
        return HashHelper.ComputeHash(Name) ^ HashHelper.ComputeHash(Member);
    }
}
