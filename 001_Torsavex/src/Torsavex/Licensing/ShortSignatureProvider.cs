/*
 * Creates, serializes and uses key pairs for a signature scheme whose first signature value is
 * fixed by the parameters. CreateKeyPair and ImportKeyPair produce a ktxxmqvg whose strings
 * uvbhwnec and uvbhwned, encoded with Base32Encoding, feed Verify and Sign. ExportKeyPair writes
 * those strings back out as raw bytes. ImportKeyPair replaces the stored parameters with those
 * named in its data, which changes the behaviour of later Sign and Verify calls on the same
 * instance.
 */
using System;
using System.IO;
using Torsavex.Licensing;

namespace Torsavex.Licensing
{
	internal sealed class ShortSignatureProvider
	{
		/// <summary>
		/// Random source used only by CreateKeyPair. Sign builds its own fixed source instead.
		/// </summary>
		private ktxxmqyo random = new ktxxmqyo();

		private ktxxmqss parameters;

		public ktxxmqss Parameters
		{
			get
			{
				return this.parameters;
			}
		}

		public ShortSignatureProvider(ktxxmqss parameters)
		{
			this.parameters = parameters;
		}

		public byte[] ExportKeyPair(ktxxmqvg keyPair)
		{
			MemoryStream instance = new MemoryStream();
			BinaryWriter binaryWriter = new BinaryWriter(instance);
			try
			{
				// Layout: an Int16 from vdlbohfl, then an Int32 length and the decoded uvbhwnec
				// bytes. Only when uvbhwned is non-empty does an Int32 length and its decoded
				// bytes follow.
				binaryWriter.Write((short)this.parameters.vdlbohfl);
				Torsavex.Licensing.Base32Encoding base32Encoding = new Torsavex.Licensing.Base32Encoding();
				byte[] publicKey = base32Encoding.Decode(keyPair.uvbhwnec);
				binaryWriter.Write(publicKey.Length);
				binaryWriter.Write(publicKey);
				if (!string.IsNullOrEmpty(keyPair.uvbhwned))
				{
					byte[] privateKey = base32Encoding.Decode(keyPair.uvbhwned);
					binaryWriter.Write(privateKey.Length);
					binaryWriter.Write(privateKey);
				}
			}
			finally
			{
				if (binaryWriter != null)
				{
					((IDisposable)binaryWriter).Dispose();
				}
			}
			// ToArray still works after disposing the writer has closed the stream.
			return instance.ToArray();
		}

		public ktxxmqvg ImportKeyPair(byte[] data)
		{
			ktxxmqvg keyPair = new ktxxmqvg();
			MemoryStream instance = new MemoryStream(data);
			BinaryReader binaryReader = new BinaryReader(instance);
			try
			{
				// The leading Int16 is read as an ECDsaKeySize and turned into full parameters
				// through ktxxmqst.pjqlkwyw.
				Torsavex.Licensing.ECDsaKeySize keySize = (Torsavex.Licensing.ECDsaKeySize)binaryReader.ReadInt16();
				this.parameters = ktxxmqst.pjqlkwyw(keySize);
				int publicKeyLength = binaryReader.ReadInt32();
				byte[] publicKey = new byte[publicKeyLength];
				binaryReader.Read(publicKey, 0, publicKeyLength);
				Torsavex.Licensing.Base32Encoding base32Encoding = new Torsavex.Licensing.Base32Encoding();
				keyPair.uvbhwnec = base32Encoding.Encode(publicKey);
				// The private part is read only if bytes remain after the public key, which
				// matches the optional block that ExportKeyPair writes.
				if (instance.Position < data.Length)
				{
					int privateKeyLength = binaryReader.ReadInt32();
					byte[] privateKey = new byte[privateKeyLength];
					binaryReader.Read(privateKey, 0, privateKeyLength);
					keyPair.uvbhwned = base32Encoding.Encode(privateKey);
				}
			}
			finally
			{
				if (binaryReader != null)
				{
					((IDisposable)binaryReader).Dispose();
				}
			}
			return keyPair;
		}

		public ktxxmqvg CreateKeyPair()
		{
			ktxxmrak generator = new ktxxmrak();
			ktxxmrab generationParameters = new ktxxmrab(this.parameters.vdlbohfo, this.random);
			generator.scgraare(generationParameters);
			ktxxmqyq generatedPair = generator.scgraarf();
			ktxxmqvg keyPair = new ktxxmqvg();
			Torsavex.Licensing.Base32Encoding base32Encoding = new Torsavex.Licensing.Base32Encoding();
			ktxxmrad privateKey = (ktxxmrad)generatedPair.lfmpywto;
			keyPair.uvbhwned = base32Encoding.Encode(privateKey.fernwfez.wcwaloup());
			ktxxmrae publicKey = (ktxxmrae)generatedPair.lfmpywtn;
			keyPair.uvbhwnec = base32Encoding.Encode(publicKey.tlnrsscm.rekwiklm());
			return keyPair;
		}

		public byte[] Sign(string privateKey, byte[] data)
		{
			if (privateKey == null)
			{
				throw new ArgumentNullException(ktxxmrfd.yrebargx("", 58661));
			}
			if (privateKey.Length == 0)
			{
				throw new ArgumentException(ktxxmrfd.yrebargx("", 58661));
			}
			Torsavex.Licensing.Base32Encoding base32Encoding = new Torsavex.Licensing.Base32Encoding();
			ktxxmrad privateKeyParameters = new ktxxmrad(new ktxxmqwm(base32Encoding.Decode(privateKey)), this.parameters.vdlbohfo);
			// The signer draws its random bytes from vdlbohfm, replayed through FixedSecureRandom,
			// so every call receives the same bytes. The check below depends on the first value
			// that results equalling vdlbohfp.
			ktxxmqyo fixedRandom = FixedSecureRandom.FromBytes(new byte[][] { this.parameters.vdlbohfm });
			ktxxmqzz signingParameters = new ktxxmqzz(privateKeyParameters, fixedRandom);
			ktxxmqzp signer = new ktxxmqzp();
			signer.mfdsiloq(true, signingParameters);
			ktxxmrat digest = new ktxxmrat();
			digest.qcasixwl(data, 0, data.Length);
			// The digest result goes into a 20-byte buffer, and Verify hashes the data the same
			// way.
			byte[] hash = new byte[20];
			digest.toslnryc(hash, 0);
			ktxxmqwm[] signature = signer.mfdsilor(hash);
			// Only the second value is returned. The first must equal the encoded string vdlbohfp,
			// or InvalidOperationException is thrown, so it never needs to be stored.
			if (base32Encoding.Encode(signature[0].wcwaloup()) != this.parameters.vdlbohfp)
			{
				throw new InvalidOperationException(ktxxmrfd.yrebargx("", 63610));
			}
			return signature[1].wcwaloup();
		}

		public bool Verify(string publicKey, byte[] data, byte[] signature)
		{
			if (publicKey == null)
			{
				throw new ArgumentNullException(ktxxmrfd.yrebargx("", 61663));
			}
			if (publicKey.Length == 0)
			{
				throw new ArgumentException(ktxxmrfd.yrebargx("", 61663));
			}
			if (data == null)
			{
				throw new ArgumentNullException(ktxxmrfd.yrebargx("", 58525));
			}
			if (signature == null)
			{
				throw new ArgumentNullException(ktxxmrfd.yrebargx("", 61170));
			}
			Torsavex.Licensing.Base32Encoding base32Encoding = new Torsavex.Licensing.Base32Encoding();
			// The decoded public key bytes pass through vdlbohfn.meabfazc before being paired with
			// vdlbohfo.
			ktxxmrae publicKeyParameters = new ktxxmrae(this.parameters.vdlbohfn.meabfazc(base32Encoding.Decode(publicKey)), this.parameters.vdlbohfo);
			ktxxmqzp signer = new ktxxmqzp();
			signer.mfdsiloq(false, publicKeyParameters);
			ktxxmrat digest = new ktxxmrat();
			digest.qcasixwl(data, 0, data.Length);
			byte[] hash = new byte[20];
			digest.toslnryc(hash, 0);
			// The first signature value is rebuilt from vdlbohfp, so the caller supplies only the
			// bytes that Sign returned.
			return signer.mfdsilos(hash, new ktxxmqwm(base32Encoding.Decode(this.parameters.vdlbohfp)), new ktxxmqwm(signature));
		}
	}
}
