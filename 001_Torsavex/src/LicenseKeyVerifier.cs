/*
 * Checks a signature against a Base32-encoded license key. The decoded key yields a profile and a
 * curve point for the verifier, and the SHA-1 hash of the signature bytes is what gets verified.
 */
using Torsavex.Licensing;

internal sealed class LicenseKeyVerifier
{
    public bool VerifyLicenseKey(string licenseKey, byte[] signature, byte[] publicKey)
    {
        Base32Encoding encoding = new Base32Encoding();
        byte[] data = encoding.Decode(licenseKey);
        KeyProfile profile = EcdsaProfileFactory.ProfileFromPrimaryBytes(data);
        CipherParameters parameters = new CipherParameters(profile.Curve.DecodePoint(data), profile.DomainParameters);

        var c = new SignatureVerifier();
        c.Init(false, parameters);

        var hasher = new Sha1Hasher();
        hasher.Update(signature, 0, signature.Length);
        // A SHA-1 digest is 20 bytes, so this buffer holds it exactly.
        byte[] hash = new byte[20];
        hasher.CopyCurrentHash(hash, 0);
        return c.VerifySignature(hash, new ByteBuffer(encoding.Decode(profile.Signature)), new ByteBuffer(publicKey));
    }
}
