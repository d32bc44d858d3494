/*
 * Holds the state of a license manager: a license factory, an optional encoding, a signature
 * provider, key material, file content and a list of invalid licenses, plus a configurable mask
 * size.
 */
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    internal sealed partial class DynamicLicenseManager : ILicenseManager
    {
        private ILicenseFactory _licenseFactory;
        private IEncoding _licenseEncoding;
        private ISignatureProvider _signatureProvider;
        private List<ILicense> _invalidLicenses;
        private byte[] _fileContent;

        private byte[] _publicKey;
        private int _maskSize;


        public int MaskSize
        {
            get { return this._maskSize; }
            set { this._maskSize = value; }
        }

        /// <summary>
        /// Chains to the two-argument constructor with a null encoding.
        /// </summary>
        public DynamicLicenseManager(ILicenseFactory licenseFactory)
            : this(licenseFactory, null)
        {
        }

        public DynamicLicenseManager(ILicenseFactory licenseFactory, IEncoding encoding)
        {
            // The invalid-license list starts empty rather than null.
            this._invalidLicenses = new List<ILicense>();

            this._licenseFactory = licenseFactory;
            this._licenseEncoding = encoding;

            // Mask size starts at the StringLicense default and can be changed later through
            // MaskSize.
            this.MaskSize = StringLicense.DefaultMaskSize;
        }
    }
}
