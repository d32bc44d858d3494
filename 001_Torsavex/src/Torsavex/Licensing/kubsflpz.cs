/*
 * Loads an RSA private key from one of several sources and turns it into an
 * RSACryptoServiceProvider. A named machine key container is exported to a blob. A
 * password-protected certificate file or byte array yields RSAParameters through its private key.
 * A file or byte array without a password is parsed directly as a private key blob by lfxxntsb.
 * Each path fills the same key component fields, which lfxxntsc copies into RSAParameters for
 * import.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Torsavex.Licensing
{
    internal sealed class kubsflpz
    {
        private byte[] hqcxitle;
        private byte[] hqcxitlf;
        private byte[] hqcxitlg;
        private byte[] hqcxitlh;
        private byte[] hqcxitli;
        private byte[] hqcxitlj;
        private byte[] hqcxitlk;
        private byte[] hqcxitll;
        private byte[] hqcxitlm;

        public static kubsflpz lfxxntrv(string ydwtrlgf, string ydwtrlgg, string ydwtrlgh)
        {
            try
            {
                // A non-empty container name takes precedence. With no name and an empty path,
                // lfxxntrw returns null, so this method can return null. Any failure, including a
                // parse error, is rewrapped with the original kept as the inner exception.
                if (!string.IsNullOrEmpty(ydwtrlgf))
                {
                    return lfxxntry(ydwtrlgf);
                }
                return lfxxntrw(ydwtrlgg, ydwtrlgh);
            }
            catch (Exception innerException)
            {
                throw new InvalidOperationException(kubsflzz.faodgjsb("Failed to load certificate from store!", 58699), innerException);
            }
        }

        public static kubsflpz lfxxntrw(string ydwtrlgf, string ydwtrlgg)
        {
            if (string.IsNullOrEmpty(ydwtrlgf))
            {
                return null;
            }
            if (ydwtrlgg != null)
            {
                // Exportable is needed because ExportParameters(true) below asks for the private
                // components. The dynamic call binds at run time, and its result must convert to
                // RSAParameters.
                X509Certificate2 x509Certificate = new X509Certificate2(File.ReadAllBytes(ydwtrlgf), ydwtrlgg, X509KeyStorageFlags.Exportable);
                dynamic arg = x509Certificate.PrivateKey;
                return new kubsflpz((RSAParameters)arg.ExportParameters(true));
            }
            // Without a password, the path is read as a raw private key blob through the string
            // constructor.
            return new kubsflpz(ydwtrlgf);
        }

        public static kubsflpz lfxxntrx(byte[] ydwtrlgf, string ydwtrlgg)
        {
            // An empty array is treated like a missing file and yields null.
            if (ydwtrlgf == null || ydwtrlgf.Length == 0)
            {
                return null;
            }
            if (ydwtrlgg != null)
            {
                dynamic arg = new X509Certificate2(ydwtrlgf, ydwtrlgg, X509KeyStorageFlags.Exportable).PrivateKey;
                return new kubsflpz((RSAParameters)arg.ExportParameters(true));
            }
            return new kubsflpz(ydwtrlgf);
        }

        public static kubsflpz lfxxntry(string ydwtrlgf)
        {
            if (ydwtrlgf == null)
            {
                return null;
            }
            // Exporting with private parameters yields the blob format that the byte[] constructor
            // parses with lfxxntsb.
            return new kubsflpz(lfxxntrz(ydwtrlgf).ExportCspBlob(includePrivateParameters: true));
        }

        private static RSACryptoServiceProvider lfxxntrz(string ydwtrlgf)
        {
            // UseExistingKey makes a missing container an error instead of creating a new key, and
            // the container is looked up in the machine store, not the user store.
            return new RSACryptoServiceProvider(new CspParameters(1)
            {
                Flags = CspProviderFlags.UseExistingKey | CspProviderFlags.UseMachineKeyStore,
                KeyContainerName = ydwtrlgf,
                KeyNumber = 2
            });
        }

        public kubsflpz()
        {
        }

        public kubsflpz(byte[] ydwtrlgf)
        {
            lfxxntsb(new BinaryReader(new MemoryStream(ydwtrlgf)));
        }

        public kubsflpz(string ydwtrlgf)
        {
            using (FileStream input = File.OpenRead(ydwtrlgf))
            {
                lfxxntsb(new BinaryReader(input));
            }
        }

        public kubsflpz(RSAParameters ydwtrlgf)
        {
            lfxxntsa(ydwtrlgf);
        }

        public void lfxxntsa(RSAParameters ydwtrlgf)
        {
            hqcxitle = null;
            hqcxitlf = ydwtrlgf.Exponent;
            hqcxitlg = ydwtrlgf.Modulus;
            hqcxitlh = ydwtrlgf.P;
            hqcxitli = ydwtrlgf.Q;
            hqcxitlj = ydwtrlgf.DP;
            hqcxitlk = ydwtrlgf.DQ;
            hqcxitll = ydwtrlgf.InverseQ;
            hqcxitlm = ydwtrlgf.D;
        }

        public void lfxxntsb(BinaryReader ydwtrlgf)
        {
            try
            {
                hqcxitle = null;
                // The header must match what ExportCspBlob produces for a private key. Unlike
                // kubsflpy, which accepts only 9216, this check accepts two algorithm values.
                if (ydwtrlgf.ReadByte() != 7)
                {
                    throw new InvalidOperationException(kubsflzz.faodgjsb("Invalid encryption header!", 59969));
                }
                if (ydwtrlgf.ReadByte() != 2)
                {
                    throw new InvalidOperationException(kubsflzz.faodgjsb("Invalid encryption header!", 60980));
                }
                ydwtrlgf.ReadUInt16();
                uint keyAlg = ydwtrlgf.ReadUInt32();
                if (keyAlg != 9216 && keyAlg != 41984)
                {
                    throw new InvalidOperationException(kubsflzz.faodgjsb("Invalid key metadata!", 60361));
                }
                if (ydwtrlgf.ReadUInt32() != 843141970)
                {
                    throw new InvalidOperationException(kubsflzz.faodgjsb("Invalid key encryption algorithm!", 61057));
                }
                // Field sizes derive from this bit count. For 2048 bits, the modulus and D take
                // 256 bytes each and the five half-size components take 128 bytes each, 1156 bytes
                // after the 4-byte field. The read order must match the blob layout.
                uint num2 = ydwtrlgf.ReadUInt32();
                hqcxitlf = kubsflqn.ueopxmkz(ydwtrlgf, 4);
                int num3 = (int)(num2 / 8u);
                int num4 = (int)(num2 / 16u);
                hqcxitlg = kubsflqn.ueopxmkz(ydwtrlgf, num3);
                hqcxitlh = kubsflqn.ueopxmkz(ydwtrlgf, num4);
                hqcxitli = kubsflqn.ueopxmkz(ydwtrlgf, num4);
                hqcxitlj = kubsflqn.ueopxmkz(ydwtrlgf, num4);
                hqcxitlk = kubsflqn.ueopxmkz(ydwtrlgf, num4);
                hqcxitll = kubsflqn.ueopxmkz(ydwtrlgf, num4);
                hqcxitlm = kubsflqn.ueopxmkz(ydwtrlgf, num3);
            }
            catch (IOException innerException)
            {
                // Truncated input surfaces as EndOfStreamException, an IOException, and becomes
                // this error, while header mismatches above throw without being wrapped.
                throw new InvalidOperationException(kubsflzz.faodgjsb("Invalid key file format!", 58494), innerException);
            }
        }

        public RSA lfxxntsc()
        {
            RSAParameters parameters = default(RSAParameters);
            parameters.Exponent = hqcxitlf;
            parameters.Modulus = hqcxitlg;
            parameters.P = hqcxitlh;
            parameters.Q = hqcxitli;
            parameters.DP = hqcxitlj;
            parameters.DQ = hqcxitlk;
            parameters.InverseQ = hqcxitll;
            parameters.D = hqcxitlm;
            RSACryptoServiceProvider rSACryptoServiceProvider = new RSACryptoServiceProvider();
            try
            {
                // On success, the caller owns the returned provider and must dispose it. On
                // failure, it is disposed here before the exception is rethrown.
                rSACryptoServiceProvider.ImportParameters(parameters);
                return rSACryptoServiceProvider;
            }
            catch
            {
                ((IDisposable)rSACryptoServiceProvider).Dispose();
                throw;
            }
        }
    }
}
