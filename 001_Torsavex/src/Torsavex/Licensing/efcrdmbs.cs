namespace Torsavex.Licensing
{
    /// <summary>
    /// The licence factory a tracked read runs with: it creates through the given factory, or the core
    /// factory where that gives nothing, under the tracker's key of the licence text.
    /// </summary>
    internal sealed class efcrdmbs : CoreLicenseFactory
    {
        private ILicenseFactory factory;

        private string key;

        public efcrdmbs(ILicenseFactory factory, string key)
        {
            this.factory = factory;
            this.key = key;
        }

        public override Restriction CreateRestriction(string actualType)
        {
            return factory?.CreateRestriction(actualType) ?? base.CreateRestriction(actualType);
        }

        public override Feature CreateFeature(string actualType)
        {
            return factory?.CreateFeature(actualType) ?? base.CreateFeature(actualType);
        }

        public override Field CreateField(string actualType)
        {
            return factory?.CreateField(actualType) ?? base.CreateField(actualType);
        }

        public override ISignatureProvider CreateSignatureProvider(string actualType)
        {
            return factory?.CreateSignatureProvider(actualType) ?? base.CreateSignatureProvider(actualType);
        }
    }
}
