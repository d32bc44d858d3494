/*
 * Holds a cipher, a hash provider and UTF-8 text encoding for data encryption; the constructor
 * leaves the key provider null.
 */
using System.Text;

namespace Torsavex.Licensing.Tool {
    internal sealed class DataEncryptor {
        private readonly Encoding _encoding;
        private readonly ICipher _cipher;
        private IKeyProvider _keyProvider;
        private IHashProvider _hashProvider;

        public DataEncryptor() {
            _cipher = new DefaultCipher();
            _hashProvider = new DefaultHashProvider();
            _encoding = Encoding.UTF8;
        }
    }
}
