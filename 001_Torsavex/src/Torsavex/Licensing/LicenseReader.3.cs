/*
 * Encrypts and decrypts license text. Each public overload, and the private Process, hands its
 * arguments with this reader to MSRStorage.Property, taking string or byte input, a byte array
 * and, in some overloads, a caller-supplied IEncoding. The constructor fixes UTF-8 as the text
 * encoding and creates the extractor and license creator that the reader keeps.
 */
using System.Text;

namespace Torsavex.Licensing
{
    internal sealed class LicenseReader
    {
        private readonly Encoding _encoding;

        private readonly LicenseExtractor _licenseExtractor;

        /// <summary>
        /// Not assigned by the constructor, so it holds null after construction.
        /// </summary>
        private LicenseEncryptor _encryptor;

        private LicenseCreator _decryptor;

        public LicenseReader()
        {
            // A LicenseChecker is stored in the LicenseExtractor field, and a
            // DefaultLicenseCreator in the LicenseCreator field named _decryptor.
            _licenseExtractor     = new LicenseChecker();
            _decryptor = new DefaultLicenseCreator();
            // The field is readonly, so UTF-8 stays fixed for the reader's lifetime; overloads
            // taking an IEncoding receive theirs from the caller.
            _encoding = Encoding.UTF8;
        }

        public string Encrypt(string data, byte[] bytes)
        {
            var a = new object[] {data, bytes};
            return (string) MSRStorage.Property(4523876, null, this, a);
        }

        public byte[] EncryptToBytes(string data, byte[] bytes)
        {
            var a = new object[] {data, bytes};
            return (byte[]) MSRStorage.Property(4523031, null, this, a);
        }

        public string Encrypt(string data, byte[] bytes, IEncoding encoding)
        {
            var a = new object[] {data, bytes, encoding};
            return (string) MSRStorage.Property(4524794, null, this, a);
        }

        public string Decrypt(string data, byte[] bytes)
        {
            var a = new object[] {data, bytes};
            return (string) MSRStorage.Property(4524986, null, this, a);
        }

        public string Decrypt(string data, byte[] bytes, IEncoding encoding)
        {
            var a = new object[] {data, bytes, encoding};
            return (string) MSRStorage.Property(4524051, null, this, a);
        }

        public string Decrypt(byte[] data, byte[] bytes)
        {
            var a = new object[] {data, bytes};
            return (string) MSRStorage.Property(4525779, null, this, a);
        }

        private byte[] Process(bool encrypt, byte[] data, byte[] bytes)
        {
            // The encrypt flag travels boxed as the first argument, ahead of the two arrays.
            var a = new object[] {encrypt, data, bytes};
            return (byte[]) MSRStorage.Property(4525939, null, this, a);
        }
    }
}
