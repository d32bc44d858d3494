/*
 * Holds an RSA key either as a byte blob or as an RSA object, and reports whether the public and
 * private parts are present.
 */
using System.Security.Cryptography;

internal interface IRsaKeyHolder
{
	bool HasPublicKey { get; }

	bool HasPrivateKey { get; }

	byte[] KeyBlob { get; set; }

	RSA Rsa { get; set; }
}
