using System;
using System.Collections.Generic;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides a manager for <see cref="StringLicense"/> instances
    /// </summary>
    internal sealed class StringLicenseManager : ILicenseManager
    {
        private ILicenseFactory _licenseFactory;
        private IEncoding _encoding;
        /// <summary>
        /// Nothing in the constructors assigns this field, so Signatures is null and PrivateKey
        /// throws a NullReferenceException until it is set elsewhere.
        /// </summary>
        private ISignatureProvider _signatureProvider;
        private List<ILicense> _licenses;
        /// <summary>
        /// Neither constructor sets the public key or the validation data, so both properties
        /// return null on a new instance.
        /// </summary>
        private Byte[] _publicKey;
        private Byte[] _validationData;
        private Int32 _maskSize;

        /// <summary>
        /// Gets the signature provider associated with this validator
        /// </summary>
        public ISignatureProvider Signatures => _signatureProvider;

        /// <summary>
        /// Gets the public key associated with the last loaded license or set
        /// </summary>
        public Byte[] PublicKey => _publicKey;

        /// <summary>
        /// Gets the data to validate this validator
        /// </summary>
        public Byte[] ValidationData => _validationData;

        /// <summary>
        /// Gets the private key used to sign the loaded licenses
        /// </summary>
        public byte[] PrivateKey => _signatureProvider.PrivateKey;

        /// <summary>
        /// Gets or sets the segment masking size
        /// </summary>
        public Int32 MaskSize { get => _maskSize; set => _maskSize = value; }

        /// <summary>
        /// Gets all licenses loaded or wrote by this validator instance
        /// </summary>
        public IList<ILicense> Licenses => _licenses;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringLicenseManager"/> class with the specified
        /// <see cref="ILicenseFactory"/>
        /// </summary>
        /// <param name="factory">The <see cref="ILicenseFactory"/> used to load licenses</param>
        public StringLicenseManager(ILicenseFactory factory) 
            : this(factory, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringLicenseManager"/> class with the specified
        /// <see cref="ILicenseFactory"/>
        /// </summary>
        /// <param name="factory">The <see cref="ILicenseFactory"/> used to load licenses</param>
        /// <param name="encoding">The <see cref="IEncoding"/> instance to use</param>
        public StringLicenseManager(ILicenseFactory factory, IEncoding encoding)
        {
            // The encoding may be null here, because the single-argument constructor passes null
            // for it.
            _encoding = encoding;
            // The list starts empty, so Licenses is never null even before any licence is loaded.
            _licenses = new List<ILicense>();
            _licenseFactory = factory;
            // The mask size starts at the StringLicense default rather than zero; MaskSize may
            // overwrite it afterwards.
            _maskSize = StringLicense.DefaultMaskSize;
        }
    }
}
