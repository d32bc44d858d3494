namespace Torsavex.Licensing
{
    /// <summary>
    /// A signature provider that holds a public key.
    /// </summary>
    internal interface ISignatureKeyInfo
    {
        bool HasPublicKey { get; }
    }
}
