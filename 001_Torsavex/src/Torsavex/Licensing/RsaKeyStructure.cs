namespace Torsavex.Licensing
{
    using System;
    using System.IO;
    using System.Security.Cryptography;
    using System.Security.Cryptography.X509Certificates;

    /// <summary>
    /// Data structure: lic1_rsa_key_structure.
    /// </summary>
    internal sealed class RsaKeyStructure
    {
        private byte[] _magic1;
        private byte[] _exponent;
        private byte[] _modulus;
        private byte[] _prime1;
        private byte[] _prime2;
        private byte[] _exponent1;
        private byte[] _exponent2;
        private byte[] _coefficient;
        private byte[] _privateExponent;

        /// <summary>
        /// Create a new instance from a key container or a certificate.
        /// </summary>
        /// <param name="rsaKeyContainerName">The key container to use with MSCAPI.</param>
        /// <param name="certificateFileName">The path to the file containing the certificate.</param>
        /// <param name="certificatePassword">The password to decrypt the certificate container.</param>
        /// <returns>
        /// A new instance of the <see cref="RsaKeyStructure"/> class.
        /// </returns>
        public static RsaKeyStructure Create(string rsaKeyContainerName, string certificateFileName, string certificatePassword)
        {
            try
            {
                if (string.IsNullOrEmpty(rsaKeyContainerName))
                {
                    return FromCertificateFile(certificateFileName, certificatePassword);
                }
                return FromKeyContainer(rsaKeyContainerName);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException("Unable to export the user signing key.", e);
            }
        }

        /// <summary>
        /// Create a key structure from X509 certificate.
        /// </summary>
        /// <param name="certificateFileName">The path to the file containing the certificate.</param>
        /// <param name="certificatePassword">The password to decrypt the certificate container.</param>
        /// <returns>
        /// A new instance of the <see cref="RsaKeyStructure"/> class.
        /// </returns>
        public static RsaKeyStructure FromCertificateFile(string certificateFileName, string certificatePassword)
        {
            if (string.IsNullOrEmpty(certificateFileName))
            {
                return null;
            }
            if (certificatePassword == null)
            {
                return new RsaKeyStructure(certificateFileName);
            }
            X509Certificate2 certificate = new X509Certificate2(
                File.ReadAllBytes(certificateFileName),
                certificatePassword,
                X509KeyStorageFlags.Exportable);
            dynamic privateKey = certificate.PrivateKey;
            RSAParameters parameters = privateKey.ExportParameters(true);
            return new RsaKeyStructure(parameters);
        }

        /// <summary>
        /// Create a key structure from certificate data.
        /// </summary>
        /// <param name="certificateData">The certificate or key data.</param>
        /// <param name="certificatePassword">The password to decrypt the certificate container.</param>
        /// <returns>
        /// A new instance of the <see cref="RsaKeyStructure"/> class.
        /// </returns>
        public static RsaKeyStructure FromCertificateData(byte[] certificateData, string certificatePassword)
        {
            if (certificateData == null || certificateData.Length == 0)
            {
                return null;
            }
            if (certificatePassword == null)
            {
                return new RsaKeyStructure(certificateData);
            }
            dynamic privateKey = new X509Certificate2(certificateData, certificatePassword, X509KeyStorageFlags.Exportable).PrivateKey;
            RSAParameters parameters = privateKey.ExportParameters(true);
            return new RsaKeyStructure(parameters);
        }

        /// <summary>
        /// Create a key structure from a key container.
        /// </summary>
        /// <param name="rsaKeyContainerName">The key container name.</param>
        /// <returns>
        /// A new instance of the <see cref="RsaKeyStructure"/> class.
        /// </returns>
        public static RsaKeyStructure FromKeyContainer(string rsaKeyContainerName)
        {
            if (rsaKeyContainerName == null)
            {
                return null;
            }
            return new RsaKeyStructure(OpenKeyContainer(rsaKeyContainerName).ExportCspBlob(true));
        }

        private static RSACryptoServiceProvider OpenKeyContainer(string rsaKeyContainerName) => new RSACryptoServiceProvider(new CspParameters(1) { Flags = CspProviderFlags.UseExistingKey | CspProviderFlags.UseMachineKeyStore, KeyContainerName = rsaKeyContainerName, KeyNumber = 2 });

        /// <summary>
        /// Initializes a new instance of the <see cref="RsaKeyStructure"/> class.
        /// </summary>
        public RsaKeyStructure()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RsaKeyStructure"/> class.
        /// </summary>
        /// <param name="buffer">The buffer from which to read the contents.</param>
        public RsaKeyStructure(byte[] buffer)
        {
            this.Read(new BinaryReader(new MemoryStream(buffer)));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RsaKeyStructure"/> class.
        /// </summary>
        /// <param name="fileName">The file from which to read the contents.</param>
        public RsaKeyStructure(string fileName)
        {
            using (FileStream stream = System.IO.File.OpenRead(fileName))
            {
                this.Read(new BinaryReader(stream));
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RsaKeyStructure"/> class.
        /// </summary>
        /// <param name="parameters">The export parameters.</param>
        public RsaKeyStructure(RSAParameters parameters)
        {
            this.Import(parameters);
        }

        /// <summary>
        /// Import the export parameters into this structure.
        /// </summary>
        /// <param name="parameters">The RSA export parameters.</param>
        public void Import(RSAParameters parameters)
        {
            this._magic1 = null;
            this._exponent = parameters.Exponent;
            this._modulus = parameters.Modulus;
            this._prime1 = parameters.P;
            this._prime2 = parameters.Q;
            this._exponent1 = parameters.DP;
            this._exponent2 = parameters.DQ;
            this._coefficient = parameters.InverseQ;
            this._privateExponent = parameters.D;
        }

        /// <summary>
        /// Read the data structure from the specified binary stream.
        /// </summary>
        /// <param name="stream">The binary stream to read from.</param>
        public void Read(BinaryReader stream)
        {
            try
            {
                this._magic1 = null;
                if (stream.ReadByte() != 7)
                {
                    throw new InvalidOperationException("Invalid signature data.");
                }
                if (stream.ReadByte() != 2)
                {
                    throw new InvalidOperationException("Invalid signature data.");
                }
                stream.ReadUInt16();
                uint keyAlg = stream.ReadUInt32();
                if (keyAlg != 9216 && keyAlg != 41984)
                {
                    throw new InvalidOperationException("Invalid signature data.");
                }
                if (stream.ReadUInt32() != 0x32415352u)
                {
                    throw new InvalidOperationException("Invalid signature data.");
                }
                uint bitLength = stream.ReadUInt32();
                this._exponent = iiykppup.jpftyrns(stream, 4);
                int fullLength = (int)(bitLength / 8);
                int halfLength = (int)(bitLength / 0x10);
                this._modulus = iiykppup.jpftyrns(stream, fullLength);
                this._prime1 = iiykppup.jpftyrns(stream, halfLength);
                this._prime2 = iiykppup.jpftyrns(stream, halfLength);
                this._exponent1 = iiykppup.jpftyrns(stream, halfLength);
                this._exponent2 = iiykppup.jpftyrns(stream, halfLength);
                this._coefficient = iiykppup.jpftyrns(stream, halfLength);
                this._privateExponent = iiykppup.jpftyrns(stream, fullLength);
            }
            catch (IOException e)
            {
                throw new InvalidOperationException("Invalid signature data.", e);
            }
        }

        /// <summary>
        /// Create an RSA cryptographic service provider from this structure.
        /// </summary>
        /// <returns>An RSACryptoServiceProvider object.</returns>
        public RSA CreateRsa()
        {
            RSAParameters parameters = default(RSAParameters);
            parameters.Exponent = this._exponent;
            parameters.Modulus = this._modulus;
            parameters.P = this._prime1;
            parameters.Q = this._prime2;
            parameters.DP = this._exponent1;
            parameters.DQ = this._exponent2;
            parameters.InverseQ = this._coefficient;
            parameters.D = this._privateExponent;
            RSACryptoServiceProvider provider = new RSACryptoServiceProvider();
            try
            {
                provider.ImportParameters(parameters);
                return provider;
            }
            catch
            {
                provider.Dispose();
                throw;
            }
        }
    }
}
