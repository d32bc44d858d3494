/*
 * Holds a Cipher, a KeyDerivation and UTF-8 text encoding. The constructor leaves the key store
 * null.
 */
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class StringCipher
    {
        #region Fields (4)

        private readonly Encoding m_encoding;
        private readonly ICipher m_cipher;
        private IKeyStore m_key_store;
        private IKeyDerivation m_key_derivation;

        #endregion Fields

        #region Constructors (1)

        public StringCipher()
        {
            m_cipher = new Cipher();
            m_key_derivation = new KeyDerivation();
            // Encoding.UTF8 is the shared instance whose GetPreamble returns a byte order mark.
            m_encoding = Encoding.UTF8;
        }

        #endregion Constructors
    }
}
