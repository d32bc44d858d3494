/*
 * Stores public and private key bytes, an encryption key, an initialization vector and a signature
 * provider that callers set through properties.
 */
namespace Torsavex.Licensing.Tool {
    internal sealed class LicenseGenerator {
        private byte[] _publicKey;
        private byte[] _privateKey;
        private byte[] _encryptionKey;
        private byte[] _initializationVector;
        private ISignatureProvider _signatureProvider;

        /// <summary>
        /// Write-only, so nothing outside the class can read the key back.
        /// </summary>
        public byte[] EncryptionKey {
            set { _encryptionKey = value; }
        }

        public byte[] InitializationVector {
            get { return _initializationVector; }
            set { _initializationVector = value; }
        }

        public ISignatureProvider SignatureProvider {
            get { return _signatureProvider; }
            set { _signatureProvider = value; }
        }

        /// <summary>
        /// Key arrays and the vector start empty rather than null, but the encryption key and
        /// signature provider stay null until assigned.
        /// </summary>
        public LicenseGenerator() {
            _publicKey = new byte[0];
            _privateKey = new byte[0];
            InitializationVector = new byte[0];
        }
    }
}
