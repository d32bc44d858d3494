namespace Torsavex.Licensing
{
    /// <summary>
    /// A factory class for licenses.
    /// </summary>
    internal sealed class LicenseFactory
    {
        /// <summary>
        /// This buffer and the private key buffer are set only to empty arrays in the code shown.
        /// </summary>
        private byte[] _x509CertificateBuffer;
        private byte[] _privateKeyBuffer;
        private byte[] _licenseExchangeKeyBuffer;

        /// <summary>
        /// Gets or sets the X509 certificate private key password bytes.
        /// </summary>
        public byte[] PrivateKeyPasswordBuffer { get; set; }

        /// <summary>
        /// Sets a buffer holding the license exchange format key.
        /// </summary>
        public byte[] LicenseExchangeKeyBuffer
        {
            // This property is write-only. The caller's array is stored by reference, so later
            // changes the caller makes to it are seen here.
            set { _licenseExchangeKeyBuffer = value; }
        }

        /// <summary>
        /// Gets or sets the public/private key signature provider.
        /// </summary>
        public ISignatureProvider SignatureProvider { get; set; }

        /// <summary>
        /// Initalizes a new instance of the <see cref="LicenseFactory"/> class.
        /// </summary>
        public LicenseFactory()
        {
            // Buffers start as empty arrays rather than null, so Length can be read without a null
            // check.
            _x509CertificateBuffer = new byte[] { };
            _privateKeyBuffer = new byte[] { };
            PrivateKeyPasswordBuffer = new byte[] { };
        }
    }
}
