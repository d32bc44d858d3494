/*
 * Wraps a public key as a SubjectPublicKeyInfo. RSA keys become rsaEncryption with NULL parameters
 * plus a modulus and exponent structure. GOST EC keys become a 64-byte raw X||Y octet string.
 * Other EC keys carry X9.62 parameters, either a named set or explicit domain values. Null,
 * private or other key types are rejected.
 */
using System;
using Torsavex.Licensing.core.cryptography;
using Torsavex.Licensing.core.os;

namespace Torsavex.Licensing.core.math
{
	internal sealed class SubjectPublicKeyInfoFactory
	{
		private SubjectPublicKeyInfoFactory() { }

		public static SubjectPublicKeyInfo CreateSubjectPublicKeyInfo(AsymmetricKeyParameter publicKey)
		{
			if (publicKey == null)
				throw new ArgumentNullException(nameof(publicKey));
			if (publicKey.IsPrivate)
				throw new ArgumentException(Constants.PrivateKeyNotExpectedMessage, nameof(publicKey));
			if (publicKey is RsaKeyParameters)
			{
				var rsaKey = ((RsaKeyParameters)publicKey);
				var rsaStructure = new RsaPublicKeyStructure(rsaKey.Modulus, rsaKey.Exponent);
				return new SubjectPublicKeyInfo(new AlgorithmIdentifier(PkcsObjectIdentifiers.RsaEncryption, DerNull.Instance), rsaStructure.ToAsn1Object());
			}
			if (publicKey is ECPublicKeyParameters)
			{
				var ecKey = ((ECPublicKeyParameters)publicKey);
				// The GOST branch needs a named parameter set; without one it throws
				// NotImplementedException.
				if (ecKey.AlgorithmName == (Constants.GostAlgorithmName))
				{
					if (ecKey.PublicKeyParamSet == null)
						throw Platform.CreateNotImplementedException(Constants.GostParamSetRequiredMessage);

					var point = ecKey.Q;
					var x = point.AffineXCoord.ToBigInteger();
					var y = point.AffineYCoord.ToBigInteger();
					// X fills bytes 0-31 and Y fills bytes 32-63. Bytes that ExtractBytes does not
					// write stay zero.
					var encoded = new byte[64];
					ExtractBytes(encoded, 0, x);
					ExtractBytes(encoded, 32, y);
					var gostParams = new Gost3410PublicKeyAlgParameters(ecKey.PublicKeyParamSet, CryptoProObjectIdentifiers.GostR3411x94CryptoProParamSet);
					var algorithm = new AlgorithmIdentifier(
						CryptoProObjectIdentifiers.GostR3410x2001,
						gostParams.ToAsn1Object());
					return new SubjectPublicKeyInfo(
						algorithm,
						new DerOctetString(encoded));
				}
				else
				{
					X962Parameters x962;
					if (ecKey.PublicKeyParamSet == null)
					{
						// With no named set, the curve, generator, order, cofactor and seed are
						// embedded explicitly.
						var domain = ecKey.Parameters;
						var ecParameters = new X9ECParameters(
							domain.Curve,
							domain.G,
							domain.N,
							domain.H,
							domain.GetSeed());
						x962 = new X962Parameters(ecParameters);
					}
					else
					{
						x962 = new X962Parameters(ecKey.PublicKeyParamSet);
					}
					// The encoded point's raw octets become the key bits.
					var pointOctets = (Asn1OctetString)new X9ECPoint(ecKey.Q).ToAsn1Object();
					var algorithm = new AlgorithmIdentifier(X9ObjectIdentifiers.IdECPublicKey, x962.ToAsn1Object());
					return new SubjectPublicKeyInfo(algorithm, pointOctets.GetOctets());
				}
			}
			else
			{
				throw new ArgumentException(Constants.UnsupportedKeyTypeMessage + publicKey.GetType().FullName);
			}
		}

		/// <summary>
		/// Writes the magnitude with the least significant byte first. For 0x0102, bytes={01,02}:
		/// i=1 writes 01 to offset+1, then i=0 writes 02 to offset. A zero value writes nothing.
		/// </summary>
		private static void ExtractBytes(byte[] encKey, int offset, BigInteger value)
		{
			var bytes = value.ToByteArrayUnsigned();
			for (var i = (value.BitLength + 7) / 8; --i >= 0;)
			{
				encKey[offset + i] = bytes[bytes.Length - 1 - i];
			}
		}
	}
}
