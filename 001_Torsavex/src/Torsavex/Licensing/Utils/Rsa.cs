/*
 * Loads RSA key material into two blob types and rebuilds a usable key. PrivateKeyBlob can be
 * filled from a raw binary layout, from RSAParameters, or from a password-protected certificate
 * file; each route ends in the same private fields, and GetKey turns them back into an
 * RSACryptoServiceProvider. Each fill route also derives _bitShiftSoftwareId from the exponent
 * bytes. PublicKeyBlob reads a version, size, modulus and four exponent bytes from a binary layout
 * and can render them as text.
 */
using System;
using System.IO;
using System.Security;
using System.Text;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Torsavex.Licensing.Utils
{
    internal sealed class PrivateKeyBlob
    {
        private byte[] _prime1;
        private byte[] _prime2;
        private byte[] _exponent1;
        private byte[] _exponent2;
        private byte[] _coefficient;
        private byte[] _privateExponent;
        private byte[] _modulus;
        private byte[] _rightShiftSoftwareId;
        private byte[] _bitShiftSoftwareId;

        /// <summary>
        /// Parses data with FromReader, so data must follow the layout that method reads.
        /// </summary>
        public PrivateKeyBlob(byte[] data)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(data)))
            {
                FromReader(br);
            }
        }

        public static PrivateKeyBlob LoadFromFile(string path)
        {
            try
            {
                return LoadFromFile2(path);
            }
            catch (Exception exception)
            {
                // Errors raised inside LoadFromFile2's own try arrive here already wrapped, giving
                // two nested InvalidOperationException layers; a failure opening the file is
                // wrapped only once.
                throw new InvalidOperationException("There is an issue loading the file as a private key blob. See inner exception for additional details.", exception);
            }
        }

        public static PrivateKeyBlob LoadFromFile(string path, string password)
        {
            using (FileStream fs = File.OpenRead(path))
            using (BinaryReader br = new BinaryReader(fs))
            {
                // FromBase64 passes these bytes straight to X509Certificate2; no Base64 decoding
                // happens on this path.
                return FromBase64(br.ReadBytes((int)br.BaseStream.Length), password);
            }
        }

        public static PrivateKeyBlob FromBase64(byte[] signature, string password)
        {
            SecureString ss = new SecureString();

            // A null password throws here, before the try, so that error is not wrapped.
            foreach (char c in password)
                ss.AppendChar(c);
            try
            {
                // Exportable is needed so FromCertificate can export the private parameters with
                // ExportParameters(true).
                X509KeyStorageFlags flags = (X509KeyStorageFlags.Exportable | X509KeyStorageFlags.PersistKeySet);
                X509Certificate2 k = new X509Certificate2(signature, ss, flags);
                return FromCertificate(k);
            }
            catch (Exception exception)
            {
                throw new InvalidOperationException("There is an issue loading the file as a private key blob. See inner exception for additional details.", exception);
            }
        }

        public static PrivateKeyBlob LoadFromFile2(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            using (BinaryReader br = new BinaryReader(fs))
            {
                try
                {
                    return new PrivateKeyBlob(br.ReadBytes((int)br.BaseStream.Length));
                }
                catch (Exception exception)
                {
                    throw new InvalidOperationException("There is an issue loading the file as a private key blob. See inner exception for additional details.", exception);
                }
            }
        }

        private static RSACryptoServiceProvider ToBlob(string path)
        {
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            // Keeps the imported key out of the machine's key container.
            provider.PersistKeyInCsp = false;
            provider.FromXmlString(File.ReadAllText(path));
            return provider;
        }

        private static PrivateKeyBlob FromCertificate(X509Certificate2 certificate)
        {
            // The cast requires the private key to be an RSACryptoServiceProvider; a certificate
            // without a private key yields null, so the export call throws and FromBase64 wraps
            // that error.
            return new PrivateKeyBlob(((RSACryptoServiceProvider)certificate.PrivateKey).ExportParameters(true));
        }

        public PrivateKeyBlob()
        {
        }

        public PrivateKeyBlob(string path)
        {
            using (FileStream fs = File.OpenRead(path))
            {
                FromReader(new BinaryReader(fs));
            }
        }

        public PrivateKeyBlob(RSAParameters parameters)
        {
            FromRSAParameters(parameters);
        }

        public void FromRSAParameters(RSAParameters parameters)
        {
            // The arrays are assigned by reference, so later changes to the caller's parameter
            // arrays show through in this blob.
            _prime1 = parameters.P;
            _prime2 = parameters.Q;
            _exponent1 = parameters.DP;
            _exponent2 = parameters.DQ;
            _coefficient = parameters.InverseQ;
            _privateExponent = parameters.D;
            _modulus = parameters.Modulus;
            _rightShiftSoftwareId = parameters.Exponent;

            _bitShiftSoftwareId = new byte[_rightShiftSoftwareId.Length];

            for (int index = 0; index < _bitShiftSoftwareId.Length; index++)
            {
                // Reverses the exponent bytes and shifts each left by one, keeping the low 8 bits:
                // for exponent bytes {1, 2, 3, 0x81}, index 0 takes 0x81, and 0x102 truncates to
                // 0x02.
                _bitShiftSoftwareId[index] = (byte)((int)_rightShiftSoftwareId[_rightShiftSoftwareId.Length - 1 - index] << 1);
            }
        }

        public void FromReader(BinaryReader br)
        {
            // Skips a 4-byte header value without checking it.
            br.ReadUInt32();
            int dataSize = br.ReadInt32();
            // Example: a dataSize of 128 gives five 64-byte fields, then 128 bytes each for the
            // private exponent and modulus, then 4 exponent bytes, 580 bytes after the two header
            // values.
            int halfSize = dataSize / 2;

            // The read order fixes the layout, so reordering these reads misreads every existing
            // blob.
            _prime1 = br.ReadBytes(halfSize);
            _prime2 = br.ReadBytes(halfSize);
            _exponent1 = br.ReadBytes(halfSize);
            _exponent2 = br.ReadBytes(halfSize);
            _coefficient = br.ReadBytes(halfSize);
            _privateExponent = br.ReadBytes(dataSize);
            _modulus = br.ReadBytes(dataSize);
            _rightShiftSoftwareId = br.ReadBytes(4);

            _bitShiftSoftwareId = new byte[_rightShiftSoftwareId.Length];

            for (int index = 0; index < _bitShiftSoftwareId.Length; index++)
            {
                _bitShiftSoftwareId[index] = (byte)((int)_rightShiftSoftwareId[_rightShiftSoftwareId.Length - 1 - index] << 1);
            }
        }

        public RSA GetKey()
        {
            RSAParameters parameters = new RSAParameters();

            parameters.P = _prime1;
            parameters.Q = _prime2;
            parameters.DP = _exponent1;
            parameters.DQ = _exponent2;
            parameters.InverseQ = _coefficient;
            parameters.D = _privateExponent;
            parameters.Exponent = _rightShiftSoftwareId;
            parameters.Modulus = _modulus;

            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            // A fresh provider is built on each call; the caller owns it and should dispose it.
            key.PersistKeyInCsp = false;
            key.ImportParameters(parameters);

            return key;
        }
    }

    internal sealed class PublicKeyBlob
    {
        private uint _version;
        private uint _dataSize;
        private byte[] _modulus;
        private byte[] _rightShiftPublicExponent;

        public byte[] Modulus
        {
            get
            {
                return _modulus;
            }
        }

        public byte[] Exponent
        {
            get
            {
                return _rightShiftPublicExponent;
            }
        }

        public PublicKeyBlob(byte[] data)
        {
            using (BinaryReader br = new BinaryReader(new MemoryStream(data)))
            {
                FromReader(br);
            }
        }

        public PublicKeyBlob()
        {
        }

        private void FromReader(BinaryReader br)
        {
            _version = br.ReadUInt32();
            // A negative stored size becomes a large uint here and a negative int again at
            // ReadBytes, which then throws.
            _dataSize = (uint)br.ReadInt32();

            _modulus = br.ReadBytes((int)_dataSize);
            _rightShiftPublicExponent = br.ReadBytes(4);
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendFormat("VERSION {0}\r\n", _version);
            sb.AppendFormat("DATA SIZE {0}\r\n", _dataSize);

            // Each byte is written in decimal, padded to at least two digits, with no separator:
            // bytes {5, 200} give "05200". After the parameterless constructor _modulus is null
            // and this loop throws.
            for (int i = 0; i < _modulus.Length; i++)
                sb.AppendFormat("{0:D2}", _modulus[i]);
            sb.Append("\r\n");
            for (int i = 0; i < _rightShiftPublicExponent.Length; i++)
                sb.AppendFormat("{0:D2}", _rightShiftPublicExponent[i]);

            return sb.ToString();
        }
    }
}
