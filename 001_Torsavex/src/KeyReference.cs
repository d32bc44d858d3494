internal partial class KeyReference : LicenseResult2
{
    /// <summary>
    /// Exposes the owner field directly; it may be null, which GetHashCode allows for.
    /// </summary>
    public KeyOwner Source => fovkhuvxjxweedcvqfuxpusrskywhg;

    public override bool Equals(object obj)
    {
        if (ReferenceEquals(obj, this))
        {
            return true;
        }
        // Any other type, and null, make Equals false; an instance of a subclass passes this cast,
        // so only the fields checked here are compared.
        var other = obj as KeyReference;
        if (other == null)
        {
            return false;
        }
        return KeyEquals(other);
    }

    protected bool KeyEquals(KeyReference other)
    {
        // The static object.Equals accepts null owners, so two null owners count as equal;
        // wtkeismacgdmljfkdwqjkpqioprgrx must also return true for other.
        return Equals(fovkhuvxjxweedcvqfuxpusrskywhg, other.fovkhuvxjxweedcvqfuxpusrskywhg) && wtkeismacgdmljfkdwqjkpqioprgrx(other);
    }

    public override int GetHashCode()
    {
        // Starts from the base hash and folds in the owner's hash only when the owner is set, so a
        // null owner leaves the base hash unchanged.
        var result = base.GetHashCode();
        if (fovkhuvxjxweedcvqfuxpusrskywhg != null)
        {
            result ^= fovkhuvxjxweedcvqfuxpusrskywhg.GetHashCode();
        }
        return result;
    }
}
