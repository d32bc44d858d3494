/*
 * Delegating factory that sends the four Create calls to the wrapped licenseFactory.
 * GetRestriction and GetSignatureProvider keep the base behaviour of returning null. As an
 * observer it fills only those subjects that send FillObject and whose Component equals this
 * handler's key. ResetError and NotifyError toggle a flag that no shown code reads.
 */
namespace Torsavex.Licensing
{
    internal sealed class LicenseHandler : LicenseFactoryBase, IObjectListener
    {
        private string key;
        private bool errorDefined;
        private readonly ILicenseFactory licenseFactory;

        public string Key => this.key;

        public LicenseHandler(ILicenseFactory licenseFactory, string key)
        {
            // The factory must be non-null, because every overridden Create method calls it
            // directly.
            this.licenseFactory = licenseFactory;
            this.key = key;
        }

        public override Feature CreateFeature(string featureType)
        {
            return this.licenseFactory.CreateFeature(featureType);
        }

        public override Licensing.Field CreateField(string fieldType)
        {
            return this.licenseFactory.CreateField(fieldType);
        }

        public override Restriction CreateRestriction(string restrictionType)
        {
            return this.licenseFactory.CreateRestriction(restrictionType);
        }

        public override ISignatureProvider CreateSignatureProvider(string providerType)
        {
            return this.licenseFactory.CreateSignatureProvider(providerType);
        }

        public void ResetError()
        {
            this.errorDefined = false;
        }

        public void NotifyError()
        {
            this.errorDefined = true;
        }

        public void Update(IObservableObject subject, params object[] args)
        {
            // Only FillObject is handled. Any other message leaves the subject untouched.
            switch (subject.Message)
            {
                case ObjectMessages.FillObject:
                    // With a null key this handler fills nothing. The check uses ordinal string
                    // equality.
                    if (this.key != null && subject.Component == this.key)
                    {
                        // Passes the observer's args on unchanged to the subject.
                        subject.Fill(args);
                    }

                    break;
            }
        }
    }
}
