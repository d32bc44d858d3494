/*
 * Checks a signature over data against a Base32-encoded public key. The decoded key's length picks
 * the curve parameter set, and the key bytes are decoded as a point on that curve. The data is
 * hashed into a 20-byte digest, and a signer set up with the key checks that digest against the
 * signature.
 */
namespace Torsavex.Licensing {
	/// <summary>
	/// Performs signature validation on binary license data.
	/// </summary>
	internal sealed class ktxxmqsr {
		public ktxxmqsr() {
			
		}

		public bool ealulomq(string publicKey, byte[] data, byte[] signature) {
			var encoding = new Base32Encoding();
			
			// decode key
			var keyBytes = encoding.Decode(publicKey);
			var parameters = ktxxmqst.pjqlkwyx(keyBytes);
			var keyParameters = new ktxxmrae(parameters.vdlbohfn.meabfazc(keyBytes), parameters.vdlbohfo);

			var signer = new ktxxmqzp();
			signer.mfdsiloq(false, keyParameters);

			// get digest
			var digest = new ktxxmrat();
			digest.qcasixwl(data, 0, data.Length);
			var hash = new byte[20];
			digest.toslnryc(hash, 0);

			return signer.mfdsilos(hash, new ktxxmqwm(encoding.Decode(parameters.vdlbohfp)), new ktxxmqwm(signature));
		}
	}
}
