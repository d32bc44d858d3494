namespace Torsavex.Licensing
{
    /// <summary>
    /// A licence in the compact string format; here only the type its builder provider is
    /// registered under.
    /// </summary>
    internal sealed class StringLicense
    {
    }
}
