namespace Torsavex.Licensing
{
    /// <summary>
    /// Hands out licence builders.
    /// </summary>
    internal interface ILicenseBuilderProvider
    {
        ILicenseBuilder GetLicenseBuilder();
    }
}
