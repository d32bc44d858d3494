namespace Torsavex.Licensing
{
    /// <summary>
    /// The curve size of an ECDSA key; key pairs store it as a 16-bit number.
    /// </summary>
    internal enum ECDsaKeySize
    {
        KeySize112bit,
        KeySize192bit,
        KeySize256bit,
        KeySize384bit,
        KeySize521bit
    }
}
