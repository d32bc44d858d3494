namespace Torsavex.Licensing
{
    using System.Collections.Generic;

    /// <summary>
    /// Provides validation of a license.
    /// </summary>
    internal sealed partial class LicenseValidationService : ILicenseValidationService
    {
        /// <summary>
        /// The license factory used to create a license.
        /// </summary>
        private readonly ILicenseFactory licenseFactory;

        /// <summary>
        /// The default encoding used for creating licenses.
        /// </summary>
        private readonly IEncoding defaultEncoding;

        /// <summary>
        /// The signature service provider.
        /// </summary>
        private ISignatureProvider signatureProvider;

        /// <summary>
        /// The licenses.
        /// </summary>
        private readonly List<ILicense> licenses;

        /// <summary>
        /// The license key bytes.
        /// </summary>
        private byte[] licenseKey;

        /// <summary>
        /// The license mask key bytes.
        /// </summary>
        private byte[] licenseMaskKey;

        /// <summary>
        /// Gets the signature provider.
        /// </summary>
        public ISignatureProvider SignatureProvider
        {
            get
            {
                return this.signatureProvider;
            }
        }

        /// <summary>
        /// Gets the public key.
        /// </summary>
        public byte[] PublicKey
        {
            // Throws NullReferenceException until a signature provider has been set.
            get { return this.signatureProvider.PublicKey; }
        }

        /// <summary>
        /// Gets the license key.
        /// </summary>
        public byte[] LicenseKey
        {
            get
            {
                // Returns the provider's signed data, not the licenseKey field.
                return this.signatureProvider.SignedData;
            }
        }

        /// <summary>
        /// Gets the license mask key.
        /// </summary>
        public byte[] LicenseMaskKey
        {
            get
            {
                // Returns the provider's signature mask, not the licenseMaskKey field.
                return this.signatureProvider.SignatureMask;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the validation is signed and the signature is valid.
        /// </summary>
        public bool IsValid
        {
            get
            {
                // Verification runs again each time this is read, and no result is cached.
                return this.signatureProvider.Verify();
            }
        }

        /// <summary>
        /// Gets or sets the number of mask characters.
        /// </summary>
        public int MaskSize { get; set; }

        /// <summary>
        /// Gets the licenses that have been loaded.
        /// </summary>
        public IList<ILicense> Licenses
        {
            get
            {
                // Returns the live list, so changes made by the caller affect this service.
                return this.licenses;
            }
        }

        /// <summary>
        /// Gets the licenses that have been loaded.
        /// </summary>
        IEnumerable<ILicense> ILicenseValidationService.Licenses
        {
            get
            {
                return this.licenses;
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseValidationService"/> class.
        /// </summary>
        /// <param name="licenseFactory">The license factory.</param>
        /// <remarks>This will use the default encoding provided.</remarks>
        public LicenseValidationService(ILicenseFactory licenseFactory)
            : this(licenseFactory, (IEncoding)null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseValidationService" /> class.
        /// </summary>
        /// <param name="licenseFactory">The license factory.</param>
        /// <param name="defaultEncoding">The default encoding.</param>
        /// <remarks>This will use encoding provided if none is defined on the license.</remarks>
        public LicenseValidationService(ILicenseFactory licenseFactory, IEncoding defaultEncoding)
        {
            this.licenses = new List<ILicense>();
            this.licenseFactory = licenseFactory;
            // Starts at the StringLicense default until a caller changes it.
            this.MaskSize = StringLicense.DefaultMaskSize;
            // May be null; in that case the encoding set on the licence itself is used.
            this.defaultEncoding = defaultEncoding;
        }

        /// <summary>
        /// Loads and validates the license using the default encoding.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <exception cref="ValidationException">Something is wrong with the license.</exception>
        public void Load(string license)
        {
            // Loads into a new local list, which is separate from the licenses field, so this
            // overload doesn't add to Licenses.
            var licenses = new List<ILicense>();
            Load(licenses, license);
        }
    }
}
