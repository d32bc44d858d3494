/// <summary>
/// One factory for licenses, signature providers, and restrictions built from type and XML.
/// </summary>
internal interface LicenseFactory : Torsavex.Licensing.ILicenseFactory, Torsavex.Licensing.ISignatureProviderFactory, Torsavex.Licensing.IRestrictionFactory
{
    Torsavex.Licensing.Restriction CreateRestriction(string type, string innerXml);
}
