/*
 * Turns an AsymmetricKey into a ReadToken. A private key yields its raw private-key octets under a
 * label ending in "=". A public key yields its DER-encoded public key info under the name
 * ".META.".
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class KeyTokenGenerator : ITokenGenerator
    {
        private AsymmetricKey key;

        public KeyTokenGenerator(AsymmetricKey key)
        {
            this.key = key;
        }

        public ReadToken Generate()
        {
            string name;
            byte[] data;
            string label;
            if (key.IsPrivate)
            {
                data = ReadKey(key, out label);
                // The "=" suffix is what XmlLicenseReader.GetNextItem checks to send a token to
                // key parsing.
                name = label + "=";
            }
            else
            {
                name = ".META.";
                data = PublicKeyInfoFactory.Create(key).GetDerEncoded();
            }
            return new ReadToken(name, data);
        }

        private byte[] ReadKey(AsymmetricKey privateKey, out string label)
        {
            PrivateKeyInfo info = PrivateKeyInfoFactory.Create(privateKey);
            ObjectIdentifier type = info.AlgorithmId.Algorithm;

            // Only RSA and the two EC algorithm identifiers get a label; any other algorithm
            // throws ArgumentException naming the key's runtime type.
            if (type.Equals(RsaAlgorithm.Identifier))
            {
                label = "Using RSA signature";
            }
            else if (type.Equals(ExtendedEcAlgorithm.Identifier) || type.Equals(EcAlgorithm.Identifier))
            {
                label = "Using RSA with specified hash signature";
            }
            else throw new ArgumentException("Cannot support signing using: " + privateKey.GetType().FullName);

            return info.PrivateKey.GetOctets();
        }
    }
}
