/*
 * Loads an RSA private key from a Windows machine key container, from a PFX file or bytes with a
 * passphrase, or from a raw CryptoAPI private key blob, and keeps its components as byte arrays.
 * All sources end up in FromRSAParameters or FromFile. Key containers and PFX certificates are
 * first exported to a blob or to RSAParameters. ToRSA later rebuilds a usable RSA object from the
 * stored components.
 */
using System;

using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.IO;

namespace Torsavex.Licensing
{
    internal sealed class PaceCryptoLic
    {
        private byte[] keyBlob;
        /// <summary>
        /// The RSA components, set by FromRSAParameters or FromFile and copied as they are into
        /// RSAParameters by ToRSA. They stay null after the parameterless constructor.
        /// </summary>
        private byte[] Exponent;
        private byte[] Modulus;
        private byte[] P;
        private byte[] Q;
        private byte[] DP;
        private byte[] DQ;
        private byte[] InverseQ;
        private byte[] D;

        [System.Runtime.Versioning.SupportedOSPlatform ("Windows")]
        public static PaceCryptoLic FromKeyContainer(string keyContainerName)
        {
            // Any failure, including a missing container, comes back as InvalidOperationException
            // with the original exception kept as the inner exception.
            try
            {
                return FromKeyContainerOrNull(keyContainerName);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(HistoricalPsvUID.GetNonEmpty("", 60049), ex);
            }
        }

        public static PaceCryptoLic FromPfxFileOrString(string pfxFilename, string pfxPassphrase)
        {
            if (string.IsNullOrEmpty(pfxFilename))
                return null;

            // A null passphrase means the file is read as a raw key blob through FromFile, not as
            // a PFX.
            if (pfxPassphrase == null)
                return new PaceCryptoLic(pfxFilename);

            return FromCertificate(new X509Certificate2(pfxFilename, pfxPassphrase, X509KeyStorageFlags.Exportable));
        }

        public static PaceCryptoLic FromPfx(byte[] pfxFile, string pfxPassphrase)
        {
            if (pfxFile == null || pfxFile.Length == 0)
                return null;

            // As with the filename overload, a null passphrase makes the bytes be parsed directly
            // as a key blob.
            if (pfxPassphrase == null)
                return new PaceCryptoLic(pfxFile);

            return FromCertificate(new X509Certificate2(pfxFile, pfxPassphrase, X509KeyStorageFlags.Exportable));
        }

        [System.Runtime.Versioning.SupportedOSPlatform ("Windows")]
        public static PaceCryptoLic FromKeyContainerOrNull(string keyContainerName)
        {
            if (keyContainerName == null)
                return null;

            // ExportCspBlob(true) includes the private parameters, producing the same blob layout
            // that FromFile parses.
            return new PaceCryptoLic(OpenKeyContainer(keyContainerName).ExportCspBlob(true));
        }

        [System.Runtime.Versioning.SupportedOSPlatform ("Windows")]
        private static RSACryptoServiceProvider OpenKeyContainer(string keyContainerName)
        {
            // UseExistingKey makes the constructor fail when the named container does not exist
            // rather than creating a new key. The container is looked up in the machine store
            // under the signature key slot.
            var cspParams = new CspParameters(1);
            cspParams.Flags = CspProviderFlags.UseExistingKey | CspProviderFlags.UseMachineKeyStore;
            cspParams.KeyContainerName = keyContainerName;
            cspParams.KeyNumber = (int)KeyNumber.Signature;
            return new RSACryptoServiceProvider(cspParams);
        }

        private static PaceCryptoLic FromCertificate(X509Certificate2 pfxCert)
        {
            // GetRSAPrivateKey returns null when the certificate has no RSA private key. The
            // Exportable flag used when loading the PFX is what lets ExportParameters(true) below
            // succeed.
            RSA rsaSource = pfxCert.GetRSAPrivateKey();
            if (rsaSource == null)
                throw new ArgumentException(HistoricalPsvUID.GetNonEmpty("", 60347), HistoricalPsvUID.GetNonEmpty("", 61743));

            return new PaceCryptoLic(rsaSource.ExportParameters(true));
        }

        public PaceCryptoLic()
        {
        }

        public PaceCryptoLic(byte[] fileData)
        {
            this.FromFile(new BinaryReader(new MemoryStream(fileData)));
        }

        public PaceCryptoLic(string licFilename)
        {
            // The file stream is disposed once parsing ends, so the file is read fully here and
            // then released.
            using (var s = File.OpenRead(licFilename))
                this.FromFile(new BinaryReader(s));
        }

        public PaceCryptoLic(RSAParameters rsaParameters)
        {
            FromRSAParameters(rsaParameters);
        }


        public void FromRSAParameters(RSAParameters rsaParameters)
        {
            keyBlob = null;
            Exponent = rsaParameters.Exponent;
            Modulus = rsaParameters.Modulus;
            P = rsaParameters.P;
            Q = rsaParameters.Q;
            DP = rsaParameters.DP;
            DQ = rsaParameters.DQ;
            InverseQ = rsaParameters.InverseQ;
            D = rsaParameters.D;
        }


        public void FromFile(BinaryReader rsaKey)
        {
            try
            {
                // The header is checked field by field in blob order: type, version, a reserved
                // 16-bit value that is skipped, one of two accepted algorithm ids, a magic value,
                // and the bit length.
                keyBlob = null;
                // read out the key type (7)
                if (rsaKey.ReadByte() != 7)
                {
                    throw new InvalidOperationException(HistoricalPsvUID.GetNonEmpty("", 61826));
                }

                if (rsaKey.ReadByte() != 2)
                {
                    throw new InvalidOperationException(HistoricalPsvUID.GetNonEmpty("", 61926));
                }

                rsaKey.ReadUInt16();

                uint keyAlg = rsaKey.ReadUInt32();
                if (keyAlg != 0x00002400U && keyAlg != 0x0000A400U)
                {
                    throw new InvalidOperationException(HistoricalPsvUID.GetNonEmpty("", 58361));
                }

                if (rsaKey.ReadUInt32() != 0x32415352U)
                {
                    throw new InvalidOperationException(HistoricalPsvUID.GetNonEmpty("", 60568));
                }

                uint cbitsDWORD = rsaKey.ReadUInt32();
                Exponent = KeyReader.ReadExact(rsaKey, 4);

                // Component sizes come from the bit length. For a 2048-bit key, the modulus and D
                // are 256 bytes each, and P, Q, DP, DQ and InverseQ are 128 bytes each.
                int cbModulus = (int)(cbitsDWORD / 8);
                int cbPrime = (int)(cbitsDWORD / 16);

                Modulus = KeyReader.ReadExact(rsaKey, cbModulus);
                P = KeyReader.ReadExact(rsaKey, cbPrime);
                Q = KeyReader.ReadExact(rsaKey, cbPrime);
                DP = KeyReader.ReadExact(rsaKey, cbPrime);
                DQ = KeyReader.ReadExact(rsaKey, cbPrime);
                InverseQ = KeyReader.ReadExact(rsaKey, cbPrime);
                D = KeyReader.ReadExact(rsaKey, cbModulus);
            }
            catch (IOException ex)
            {
                // Only IO errors, such as a truncated stream, are wrapped here. Header mismatches
                // already throw InvalidOperationException directly.
                throw new InvalidOperationException(HistoricalPsvUID.GetNonEmpty("", 60960), ex);
            }
        }

        public RSA ToRSA()
        {
            var rsaKeyInfo = new RSAParameters();

            rsaKeyInfo.Exponent = Exponent;
            rsaKeyInfo.Modulus = Modulus;
            rsaKeyInfo.P = P;
            rsaKeyInfo.Q = Q;
            rsaKeyInfo.DP = DP;
            rsaKeyInfo.DQ = DQ;
            rsaKeyInfo.InverseQ = InverseQ;
            rsaKeyInfo.D = D;
            // The caller owns and must dispose the returned provider. If the import is rejected,
            // the provider is disposed here before rethrowing, so nothing leaks.
            var rsa = new RSACryptoServiceProvider();

            try
            {
                rsa.ImportParameters(rsaKeyInfo);
            }
            catch
            {
                rsa.Dispose();
                throw;
            }

            return rsa;
        }
    }
}
