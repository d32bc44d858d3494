/// <summary>
/// Describes a signature scheme whose four algorithm names come from kqbemory.uivysowt lookups.
/// Deformatters are built by CryptoConfig from DeformatterAlgorithm and then given the key and a
/// hash name. Formatters come from the base class. Digests are kqbemoam instances, which forward
/// hashing to a kqbemomt.
/// </summary>
sealed class kqbemoal : System.Security.Cryptography.SignatureDescription
{
    public kqbemoal() : base()
    {
        base.DigestAlgorithm = kqbemory.uivysowt(11139);
        base.KeyAlgorithm = kqbemory.uivysowt(10824);
        base.FormatterAlgorithm = kqbemory.uivysowt(10756);
        base.DeformatterAlgorithm = kqbemory.uivysowt(10424);
    }
    public override System.Security.Cryptography.AsymmetricSignatureDeformatter CreateDeformatter(System.Security.Cryptography.AsymmetricAlgorithm key)
    {
        // The cast throws InvalidCastException when the configured name maps to a type that is not
        // a deformatter.
        System.Security.Cryptography.AsymmetricSignatureDeformatter localItem
            = (System.Security.Cryptography.AsymmetricSignatureDeformatter)System.Security.Cryptography.CryptoConfig.CreateFromName(DeformatterAlgorithm);
        localItem.SetKey(key);
        localItem.SetHashAlgorithm(kqbemory.uivysowt(11541));
        return localItem;
    }
    public override System.Security.Cryptography.AsymmetricSignatureFormatter CreateFormatter(System.Security.Cryptography.AsymmetricAlgorithm key)
    {
        System.Security.Cryptography.AsymmetricSignatureFormatter localItem = base.CreateFormatter(key);
        return localItem;
    }
    /// <summary>
    /// This returns kqbemoam directly, so DigestAlgorithm is not consulted when creating the
    /// digest.
    /// </summary>
    public override System.Security.Cryptography.HashAlgorithm CreateDigest()
    {
        return new kqbemoam();
    }
}
sealed class kqbemoam : System.Security.Cryptography.HashAlgorithm
{
    private kqbemomt digest;
    public kqbemoam() : base()
    {
        digest = new kqbemomt();
    }
    public override void Initialize()
    {
        digest.wtcajjge();
    }
    protected override void HashCore(byte[] array, int offset, int count)
    {
        digest.rdabwltr(array, offset, count);
    }
    /// <summary>
    /// Runs after all HashCore calls. kqbemomt writes its result into a buffer starting at offset
    /// 0, whose length comes from kqbemorz.uivysowx.
    /// </summary>
    protected override byte[] HashFinal()
    {
        byte[] localItem = new byte[kqbemorz.uivysowx(11)];
        digest.wtcajjgd(localItem, 0);
        return localItem;
    }
    public override string ToString()
    {
        return kqbemory.uivysowt(11021);
    }
}
