/*
 * Groups a UTF-8 text encoding, a default conversion writer and a standard Base64 encoder for
 * signature encoding; the constructor sets those three and leaves the decoder field null.
 */
using System.Security.Cryptography;
using System.Text;

namespace Torsavex.Licensing.Internal
{
    sealed class SignatureEncoder
    {
        #region Public

        public SignatureEncoder()
        {
            writer = new DefaultConversion();
            encoder = new StandardBase64Encoding();
            uses = Encoding.UTF8;
        }
        #region Private

        private readonly Encoding uses;
        private readonly Conversion writer;
        private Base64Decoding decoder;
        private Base64Encoding encoder;
        
        #endregion
        #endregion
    }
}
