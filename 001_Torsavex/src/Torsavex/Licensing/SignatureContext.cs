namespace Torsavex.Licensing
{
    /// <summary>
    /// The signing context an <see cref="XmlLicenseBuilder"/> may be given.
    /// </summary>
    internal sealed class SignatureContext
    {
    }
}
