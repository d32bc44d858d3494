namespace Torsavex.Licensing
{
    /// <summary>
    /// Verifies the signature of a licence.
    /// </summary>
    internal interface ISignatureProvider
    {
        bool Verify(byte[] data, byte[] signature);
    }
}
