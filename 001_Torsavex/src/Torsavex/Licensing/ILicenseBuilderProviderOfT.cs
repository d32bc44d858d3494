namespace Torsavex.Licensing
{
    /// <summary>
    /// Hands out builders for licences of type <typeparamref name="TLicense"/>; registered as a
    /// service under that type.
    /// </summary>
    internal interface ILicenseBuilderProvider<TLicense>
    {
        ILicenseBuilder GetLicenseBuilder();
    }
}
