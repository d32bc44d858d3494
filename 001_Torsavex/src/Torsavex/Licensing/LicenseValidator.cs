using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides an implementation of a <see cref="ILicenseValidator" /> validating string based <see cref="ILicense" />
    /// instances.
    /// </summary>
    internal sealed partial class LicenseValidator : ILicenseValidatorEx
    {
        /// <summary>
        /// Stores the license factory used to validate licenses.
        /// </summary>
        private ILicenseFactory licenseFactory;

        /// <summary>
        /// Stores the encoding used to retrieve the original license encoding for signature validation.
        /// </summary>
        private IEncoding encoding;

        /// <summary>
        /// Stores the signature provider that is able to validate a license's signature.
        /// </summary>
        private ISignatureProvider signatureProvider;

        /// <summary>
        /// Stores the licenses that have passed all validations performed.
        /// </summary>
        private List<ILicense> licenses;

        /// <summary>
        /// Stores state data used during validation.
        /// </summary>
        private byte[] primaryState;

        /// <summary>
        /// Stores further state data used during validation.
        /// </summary>
        private byte[] secondaryState;

        /// <summary>
        /// Stores the amount of text to mask the signature with.
        /// </summary>
        private int defaultMaskSize;

        /// <summary>
        /// Gets or sets the amount of text to mask the signature with.
        /// </summary>
        public int DefaultMaskSize
        {
          // This starts as the default mask size of StringLicense unless a caller sets another
          // value.
          get => this.defaultMaskSize;
          // No range check is made here, so zero or a negative size is stored as given.
          set => this.defaultMaskSize = value;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseValidator" /> class.
        /// </summary>
        /// <param name="licenseFactory">The license factory to use when parsing the license.</param>
        public LicenseValidator(ILicenseFactory licenseFactory)
          : this(licenseFactory, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseValidator" /> class.
        /// </summary>
        /// <param name="licenseFactory">The license factory to use when parsing the license.</param>
        /// <param name="encoding">The encoding used to retrieve the original license encoding.</param>
        public LicenseValidator(ILicenseFactory licenseFactory, IEncoding encoding)
        {
          // The list of validated licenses starts empty, so a new validator holds no license until
          // one passes validation.
          this.licenses = new List<ILicense>();
          // This may be null when the single-argument constructor is used.
          this.encoding = encoding;
          // The factory is stored without a null check.
          this.licenseFactory = licenseFactory;
          // The property is set after the other fields, so the mask size always starts at the
          // StringLicense default.
          this.DefaultMaskSize = StringLicense.DefaultMaskSize;
        }
    }
}
