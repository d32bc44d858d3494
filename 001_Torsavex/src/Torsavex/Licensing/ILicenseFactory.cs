namespace Torsavex.Licensing
{
    /// <summary>
    /// Creates the restrictions, features, fields and signature providers named in a licence.
    /// </summary>
    internal interface ILicenseFactory
    {
        Restriction CreateRestriction(string actualType);

        Feature CreateFeature(string actualType);

        Field CreateField(string actualType);

        ISignatureProvider CreateSignatureProvider(string actualType);
    }
}
