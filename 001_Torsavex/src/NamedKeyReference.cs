/*
 * Extends KeyReference with a ByteBuffer entry. Equality requires both an equal entry and the base
 * owner comparison, and the hash is the XOR of the entry hash and the base hash.
 */
using System;

internal sealed partial class NamedKeyReference : KeyReference
{
    public ByteBuffer Entry => fovkhuvxjxweedcvqfuxpusrskywhh;

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(obj, this))
        {
            return true;
        }
        var other = obj as NamedKeyReference;
        if (other == null)
        {
            return false;
        }
        return NamedEquals(other);
    }

    protected bool NamedEquals(NamedKeyReference other)
    {
        // Equals is called on this instance's entry field, so that field must not be null;
        // KeyEquals then compares the owners.
        return fovkhuvxjxweedcvqfuxpusrskywhh.Equals(other.fovkhuvxjxweedcvqfuxpusrskywhh) && KeyEquals(other);
    }

    public override int GetHashCode()
    {
        // The entry hash is taken unconditionally, so a null entry would throw here as well.
        return fovkhuvxjxweedcvqfuxpusrskywhh.GetHashCode() ^ base.GetHashCode();
    }
}
