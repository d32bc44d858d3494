/*
 * Holds an elliptic-curve key pair as encoded strings and signs or verifies through an EcSigner
 * tied to one curve. The signer is created for a curve index at construction and replaced whenever
 * a public key is loaded, so the curve then follows that key. Keys come in through
 * IPersistable.Read from XML or binary and go out through Write or PEM export. Sign needs the
 * private key and Verify the public key, and each throws InvalidOperationException when its key is
 * empty.
 */
using System;
using System.IO;
using System.Xml;

using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.Utilities.IO.Pem;

internal sealed class EcKey : IEcKey, IPersistable, IKeyMaterial, ISignatureKey
{
	private string publicKey;

	private string privateKey;

	private EcSigner signer;

	private bool includePublicKey;

	public string PublicKey => publicKey;

	public string PrivateKey => privateKey;

	public bool IncludePublicKey
	{
		get
		{
			return includePublicKey;
		}
		set
		{
			includePublicKey = value;
		}
	}

	public bool IsInitialized => signer != null;

	/// <summary>
	/// Maps the signer's curve index to a size in bits, for example index 2 gives 256. With no
	/// signer it is 0, and an index outside 0 to 4 gives -1.
	/// </summary>
	int ISignatureKey.KeySize
	{
		get
		{
			if ((signer == null) ? true : false)
			{
				return 0;
			}
			switch (signer.CurveInfo.CurveIndex)
			{
			case 0:
				return 112;
			case 1:
				return 192;
			case 2:
				return 256;
			case 3:
				return 384;
			case 4:
				return 521;
			default:
				return -1;
			}
		}
	}

	public bool HasPublicKey => false == string.IsNullOrEmpty(PublicKey);

	public bool HasPrivateKey => false == string.IsNullOrEmpty(PrivateKey);

	internal EcSigner Signer => signer;

	/// <summary>
	/// Defaults to curve index 0, which KeySize reports as 112 bits.
	/// </summary>
	public EcKey()
		: this(0)
	{
	}

	public EcKey(int curveIndex)
	{
		signer = new EcSigner(EcCurveInfos.ForIndex(curveIndex));
		IncludePublicKey = true;
	}

	public string AlgorithmName => StringTable.Get("", 58376);

	public byte[] Sign(byte[] data)
	{
		string text = PrivateKey;
		if (true == string.IsNullOrEmpty(text))
		{
			throw new InvalidOperationException(StringTable.Get("", 58548));
		}
		return signer.Sign(text, data);
	}

	public bool Verify(byte[] data, byte[] signature)
	{
		string text = PublicKey;
		if (true == string.IsNullOrEmpty(text))
		{
			throw new InvalidOperationException(StringTable.Get("", 63525));
		}
		return signer.Verify(text, data, signature);
	}

	void IPersistable.Read(object source)
	{
		if (source is XmlReader)
		{
			ReadXml((XmlReader)source);
			return;
		}
		if (source is BinaryReader)
		{
			ReadBinary((BinaryReader)source);
		}
	}

	/// <summary>
	/// The binary form holds only the public key string. An empty string, as WriteBinary emits when
	/// IncludePublicKey is false, leaves the key and signer unchanged.
	/// </summary>
	private void ReadBinary(BinaryReader reader)
	{
		string text = reader.ReadString();
		if (text.Length > 0)
		{
			LoadPublicKey(text);
		}
	}

	/// <summary>
	/// Scans every element to the end of the reader. After a matching element, Read moves onto its
	/// text content, which becomes either the public key (also rebuilding the signer for its curve)
	/// or the private key.
	/// </summary>
	private void ReadXml(XmlReader reader)
	{
		string text = null;
		while (reader.Read())
		{
			if (reader.NodeType != XmlNodeType.Element)
			{
				continue;
			}
			if (reader.Name == StringTable.Get("", 61189))
			{
				if (reader.Read())
				{
					text = reader.ReadContentAsString();
					LoadPublicKey(text);
				}
			}
			else if (reader.Name == StringTable.Get("", 63125) && reader.Read())
			{
				privateKey = reader.ReadContentAsString();
			}
		}
	}

	void IPersistable.Write(object target)
	{
		if (target is XmlWriter)
		{
			WriteXml((XmlWriter)target);
			return;
		}
		if (target is BinaryWriter)
		{
			WriteBinary((BinaryWriter)target);
		}
	}

	/// <summary>
	/// Writes exactly one string on every path, so ReadBinary can read it back even when the key is
	/// absent or withheld.
	/// </summary>
	private void WriteBinary(BinaryWriter writer)
	{
		string text = PublicKey;
		if (text == null)
		{
			text = string.Empty;
		}
		if (true == IncludePublicKey)
		{
			writer.Write(text);
		}
		else
		{
			writer.Write(string.Empty);
		}
	}

	/// <summary>
	/// Writes only the public key element, and only when it is non-blank and IncludePublicKey is
	/// set; the private key is not written here.
	/// </summary>
	private void WriteXml(XmlWriter writer)
	{
		if (true == IncludePublicKey)
		{
			string text = PublicKey;
			if (false == TextHelper.IsBlank(text))
			{
				writer.WriteElementString(StringTable.Get("", 62352), text);
			}
		}
	}

	public void ExportPem(Stream stream, bool exportPublic)
	{
		if (stream == null)
		{
			throw new ArgumentNullException(StringTable.Get("", 59735));
		}
		using StreamWriter streamWriter = new StreamWriter(stream);
		// Disposing the StreamWriter after writing also closes the caller's stream.
		WritePem(streamWriter, exportPublic);
	}

	private void WritePem(TextWriter writer, bool exportPublic)
	{
		PemWriter pemWriter = new PemWriter(writer);
		if (exportPublic)
		{
			EnsurePublicKey();
			KeyEncoding keyEncoding = new KeyEncoding();
			IEcCurveInfo curveInfo = Signer.CurveInfo;
			// The stored public key decodes to bytes that the signer's curve decodes as an encoded
			// point.
			ECPublicKeyParameters publicKeyParameters = new ECPublicKeyParameters(curveInfo.Curve.DecodePoint(keyEncoding.Decode(PublicKey)), curveInfo.DomainParameters);
			pemWriter.WriteObject(new EcPemObject(publicKeyParameters));
			return;
		}
		EnsurePrivateKey();
		KeyEncoding keyEncoding2 = new KeyEncoding();
		IEcCurveInfo curveInfo2 = Signer.CurveInfo;
		// The private key decodes to bytes taken as a BigInteger scalar over the signer's curve
		// domain.
		ECPrivateKeyParameters privateKeyParameters = new ECPrivateKeyParameters(new BigInteger(keyEncoding2.Decode(PrivateKey)), curveInfo2.DomainParameters);
		pemWriter.WriteObject(new EcPemObject(privateKeyParameters));
	}

	/// <summary>
	/// Picks the curve from the decoded key bytes and builds a fresh signer for it before storing
	/// the key, so later signing, verifying and PEM export use that curve.
	/// </summary>
	private void LoadPublicKey(string key)
	{
		KeyEncoding keyEncoding = new KeyEncoding();
		signer = new EcSigner(EcCurveInfos.ForKey(keyEncoding.Decode(key)));
		publicKey = key;
	}

	private void EnsurePublicKey()
	{
		if (true == string.IsNullOrEmpty(PublicKey))
		{
			throw new InvalidOperationException(StringTable.Get("", 57558));
		}
	}

	private void EnsurePrivateKey()
	{
		if (true == string.IsNullOrEmpty(PrivateKey))
		{
			throw new InvalidOperationException(StringTable.Get("", 63726));
		}
	}
}
