/*
 * Extends KeyReference with a ByteBuffer target. Equality requires both an equal target and the
 * base owner comparison, and the hash is the XOR of the target hash and the base hash.
 */
using System;

internal sealed partial class TypedKeyReference : KeyReference
{
    public ByteBuffer Target => fovkhuvxjxweedcvqfuxpusrskywhi;

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(obj, this))
        {
            return true;
        }
        var other = obj as TypedKeyReference;
        if (other == null)
        {
            return false;
        }
        return TypedEquals(other);
    }

    protected bool TypedEquals(TypedKeyReference other)
    {
        // Equals is called on this instance's target field, so that field must not be null;
        // KeyEquals then compares the owners.
        return fovkhuvxjxweedcvqfuxpusrskywhi.Equals(other.fovkhuvxjxweedcvqfuxpusrskywhi) && KeyEquals(other);
    }

    public override int GetHashCode()
    {
        // The target hash is taken unconditionally, so a null target would throw here as well.
        return fovkhuvxjxweedcvqfuxpusrskywhi.GetHashCode() ^ base.GetHashCode();
    }
}
