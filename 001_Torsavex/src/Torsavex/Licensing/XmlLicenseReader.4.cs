/*
 * Reads tokens from a text reader and turns each into a key object according to its name. Names
 * ending in "=" become key pairs or private keys, ".META." becomes a public key, and ".SIGNATURE."
 * becomes an RSA public key. GetNextItem returns null at the end of input and throws IOException
 * for any other name.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Torsavex.Licensing
{
    internal sealed class XmlLicenseReader
		: ReadFilterTextReader
	{
        public XmlLicenseReader(TextReader inner)
            : base(inner)
        { }

		public object GetNextItem()
		{
			ReadToken t;
			t = this.ReadNextToken();
			if (t == null)
				return null;
			else if (t.Value.EndsWith("="))
                return GetKeyInformation(t);
            else if (t.Value == ".META.")
                return GetMetaInformation(t);
			else if (t.Value == ".SIGNATURE.")
                return GetSignature(t);
			else
                throw new IOException("Unknown package: " + t.Value);
		}

		private AsymmetricKey GetSignature(ReadToken t)
		{
			RsaPublicKeyStructure data = RsaPublicKeyStructure.GetInstance(Asn1Object.FromByteArray(t.Binary));
			return new RsaKey(false, data.Modulus, data.PublicExponent);
		}

		private AsymmetricKey GetMetaInformation(ReadToken t)
		{
			return PublicKeyFactory.CreateKey(t.Binary);
		}

		private object GetKeyInformation(ReadToken token)
		{
			// The type is the name without its trailing "=", trimmed; for example "RSA=" gives
			// "RSA", and "=" alone gives an empty type.
			string type = token.Value.Substring(0, token.Value.Length - "=".Length).Trim();
			byte[] b = token.Binary;
			IDictionary fields = new Dictionary<object, object>();
			// A header name that repeats keeps its last value.
			foreach (TokenHeader header in token.Headers)
				fields[header.Name] = header.Value;

			// Through the non-generic IDictionary indexer, a missing ENCRYPTION header reads as
			// null, so only an explicit ENCRYPTED value is refused.
			if ((string)fields["ENCRYPTION"] == "ENCRYPTED")
				throw new NotSupportedException("Encrypted keys are not supported.");

			object result;
			try
			{
				Asn1Sequence sequence = (Asn1Sequence)Asn1Object.FromByteArray(b);
				AsymmetricKey publicKey;
				AsymmetricKey privateKey;
				if (type == "RSA")
				{
					// Nine elements match the PKCS#1 RSAPrivateKey layout of a version plus eight
					// integers; any other count is rejected.
					if (sequence.Count != 9)
						throw new InvalidOperationException("Malformed sequence in RSA private key.");

					RsaPrivateKeyStructure rsa = new RsaPrivateKeyStructure(sequence);
					publicKey = new RsaKey(false, rsa.Modulus, rsa.PublicExponent);
					privateKey = new RsaPrivateCrtKey(rsa.Modulus, rsa.PublicExponent, rsa.PrivateExponent, rsa.Prime1, rsa.Prime2, rsa.Exponent1, rsa.Exponent2, rsa.Coefficient);
				}
				else if (type == "EC")
				{
					EcPrivateKeyStructure ec = new EcPrivateKeyStructure(sequence);
					AlgorithmIdentifier algorithm = new AlgorithmIdentifier(EcAlgorithm.Identifier, ec.GetParameters());
					privateKey = PrivateKeyFactory.CreateKey(new PrivateKeyInfo(algorithm, ec.ToAsn1Object()));
					DerBitString publicKeyBits = ec.GetPublicKey();
					// When the EC structure carries no public key bits, the public key is derived
					// from the private key.
					if (publicKeyBits != null)
						publicKey = PublicKeyFactory.CreateKey(new SubjectPublicKeyInfo(algorithm, publicKeyBits.GetBytes()));
					else
						publicKey = EcKeyFactory.GetPublicKey((EcPrivateKey)privateKey);
				}
				else if (type.Length == 0)
				{
					// An empty type returns just the private key, not an AsymmetricKeyPair.
					return PrivateKeyFactory.CreateKey(PrivateKeyInfo.GetInstance(sequence));
				}
				else
				{
					throw new ArgumentException("Unknown key type: " + type, "type");
				}
				result = new AsymmetricKeyPair(publicKey, privateKey);
			}
			catch (IOException)
			{ throw; }
			catch (Exception e)
			{
				// IOException passes through unchanged, while every other failure, including the
				// unknown-type and malformed-RSA exceptions above, is rethrown as
				// InvalidOperationException naming the type.
				throw new InvalidOperationException("Error reading licensing information! The error is on the format of the " + type + " key! The following exception was reported:" + e.ToString());
			}
			return result;
		}
	}
}
