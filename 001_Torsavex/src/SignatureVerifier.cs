/// <summary>
/// Stateless verifier that passes text, signature and public key to tpiafpag.dxjhsevk and unboxes
/// the bool it returns.
/// </summary>
internal sealed class SignatureVerifier
{
    public SignatureVerifier()
    {
    }

    public bool Verify(string text, byte[] signature, byte[] publicKey)
    {
        object[] args = new object[]
        {
            text,
            signature,
            publicKey
        };
        return (bool)tpiafpag.dxjhsevk(6516272, null, this, args);
    }
}
