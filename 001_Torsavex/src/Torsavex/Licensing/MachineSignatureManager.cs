/*
 * Holds SHA-256 signature byte arrays for components and license, one ECDSA and one RSA for each,
 * together with a settable signature provider.
 */
using Newtonsoft.Json;

namespace Torsavex.Licensing
{
    internal sealed class MachineSignatureManager
    {
        #region Fields (5) 

        private byte[] m_components_sha256_ecdsa;
        private byte[] m_components_sha256_rsa;
        private byte[] m_license_sha256_ecdsa;
        private byte[] m_license_sha256_rsa;
        private ISignatureProvider m_signature_provider;

        #endregion Fields 
        #region Constructors (1) 

        /// <summary>
        /// Starts both component arrays and the license RSA array as empty. Reading
        /// license_sha256_rsa therefore returns a zero-length array rather than null until
        /// something is assigned.
        /// </summary>
        public MachineSignatureManager()
        {
            m_components_sha256_ecdsa = new byte[0];
            m_components_sha256_rsa = new byte[0];
            m_license_sha256_rsa = new byte[0];
        } 

		#endregion Constructors 
		#region Properties (3) 

        /// <summary>
        /// Write-only: this array can be set through the property but not read back through it.
        /// </summary>
        public byte[] license_sha256_ecdsa { set { m_license_sha256_ecdsa = value; } }
        public byte[] license_sha256_rsa { get { return m_license_sha256_rsa; } set { m_license_sha256_rsa = value; } }

        public ISignatureProvider signature_provider { get { return m_signature_provider; } set { m_signature_provider = value; } }

        #endregion Properties 
    }
}
