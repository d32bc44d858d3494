namespace Torsavex.Licensing
{
    /// <summary>
    /// Creates signature providers by name.
    /// </summary>
    internal interface ISignatureProviderFactory
    {
        ISignatureProvider CreateSignatureProvider(string actualType);
    }
}
