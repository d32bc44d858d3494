/*
 * Wraps an ILicense so it can be passed around as a component-model License, and checks license
 * signatures with ECDSA over curves picked by size. VerifySignature base32-decodes a public key
 * and lets EcdsaCurveSelector choose a curve from the decoded byte length. It then reads the key
 * as a point on that curve, hashes the data and hands the hash to the verifier. Each curve class
 * builds its curve and domain parameters once in its constructor, and the EcdsaCurve members only
 * read them back.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torsavex.Licensing;

/// <summary>
/// Every member forwards to the wrapped license, so each setter changes the inner object. Nothing
/// is stored here besides that reference.
/// </summary>
internal sealed class DelegatingLicense : License, ILicense
{
	private ILicense innerLicense;

	public DelegatingLicense(ILicense license)
	{
		// A null license is rejected here, so the forwarding members below can dereference
		// innerLicense without checking it.
		if (license == null)
		{
			throw new ArgumentNullException(StringLookup.GetString("", 57443));
		}
		innerLicense = license;
	}

	/// <summary>
	/// The finalizer passes false, which skips the inner license because it may already have been
	/// finalized by the time this runs.
	/// </summary>
	~DelegatingLicense()
	{
		Dispose(false);
	}

	public ICollection<string> Assemblies
	{
		get
		{
			return innerLicense.Assemblies;
		}
	}

	public ICollection<string> Components
	{
		get
		{
			return innerLicense.Components;
		}
	}

	public DateTime? ExpireDate
	{
		get
		{
			return innerLicense.ExpireDate;
		}
		set
		{
			innerLicense.ExpireDate = value;
		}
	}

	public DateTime? SupportExpireDate
	{
		get
		{
			return innerLicense.SupportExpireDate;
		}
		set
		{
			innerLicense.SupportExpireDate = value;
		}
	}

	public ICollection<Feature> Features
	{
		get
		{
			return innerLicense.Features;
		}
	}

	public ICollection<Field> Fields
	{
		get
		{
			return innerLicense.Fields;
		}
	}

	public string Id
	{
		get
		{
			return innerLicense.Id;
		}
		set
		{
			innerLicense.Id = value;
		}
	}

	public DateTime? IssueDate
	{
		get
		{
			return innerLicense.IssueDate;
		}
		set
		{
			innerLicense.IssueDate = value;
		}
	}

	public Licensee Licensee
	{
		get
		{
			return innerLicense.Licensee;
		}
		set
		{
			innerLicense.Licensee = value;
		}
	}

	public override string LicenseKey
	{
		get
		{
			return innerLicense.LicenseKey;
		}
	}

	public Product Product
	{
		get
		{
			return innerLicense.Product;
		}
		set
		{
			innerLicense.Product = value;
		}
	}

	public ICollection<Restriction> Restrictions
	{
		get
		{
			return innerLicense.Restrictions;
		}
	}

	public string Type
	{
		get
		{
			return innerLicense.Type;
		}
		set
		{
			innerLicense.Type = value;
		}
	}

	public override void Dispose()
	{
		Dispose(true);
		// Disposal has already run, so the finalizer is suppressed. The inner license is disposed
		// only when it implements IDisposable.
		GC.SuppressFinalize(this);
	}

	private void Dispose(bool disposing)
	{
		if (disposing && innerLicense is IDisposable)
		{
			((IDisposable)innerLicense).Dispose();
		}
	}
}

internal sealed class LicenseSignatureVerifier
{
	public LicenseSignatureVerifier()
	{
	}

	/// <summary>
	/// Returns the verifier's verdict. If the key decodes to a length EcdsaCurveSelector does not
	/// accept, CreateCurveFromEncodedKey throws ArgumentException rather than this method returning
	/// false.
	/// </summary>
	public bool VerifySignature(string encodedKey, byte[] data, byte[] signature)
	{
		Base32Encoding base32 = new Base32Encoding();
		byte[] keyBytes = base32.Decode(encodedKey);
		EcdsaCurve curve = EcdsaCurveSelector.CreateCurveFromEncodedKey(keyBytes);
		// The same decoded key bytes that chose the curve are read as a point on it and paired
		// with that curve's domain parameters.
		EcPublicKey publicKey = new EcPublicKey(curve.CurveDefinition.DecodePoint(keyBytes), curve.DomainParameters);
		EcdsaVerifier verifier = new EcdsaVerifier();
		verifier.Init(false, publicKey);
		DigestAccumulator digest = new DigestAccumulator();
		digest.BlockUpdate(data, 0, data.Length);
		// DoFinal writes the digest into this 20-byte buffer at offset 0, and that buffer is the
		// hash handed to the verifier.
		byte[] hash = new byte[20];
		digest.DoFinal(hash, 0);
		return verifier.VerifySignature(hash, new BigNumber(base32.Decode(curve.CurveName)), new BigNumber(signature));
	}
}

internal static class EcdsaCurveSelector
{
	/// <summary>
	/// Maps each ECDsaKeySize value to its curve class. Any other value throws ArgumentException.
	/// </summary>
	public static EcdsaCurve CreateCurve(ECDsaKeySize keySize)
	{
		switch (keySize)
		{
		case ECDsaKeySize.KeySize112bit:
			return new Ecdsa112BitCurve();
		case ECDsaKeySize.KeySize192bit:
			return new Ecdsa192BitCurve();
		case ECDsaKeySize.KeySize256bit:
			return new EcdsaP256Info();
		case ECDsaKeySize.KeySize384bit:
			return new EcdsaP384Info();
		case ECDsaKeySize.KeySize521bit:
			return new EcdsaP521Info();
		default:
			throw new ArgumentException(StringLookup.GetString("", 62794));
		}
	}

	/// <summary>
	/// Picks the curve from the decoded key length, each range allowing two to four byte counts.
	/// For example, a 65-byte key falls in 64 to 65 and gives EcdsaP256Info. A 50-byte key matches
	/// no range and throws, with the length formatted into the message.
	/// </summary>
	public static EcdsaCurve CreateCurveFromEncodedKey(byte[] encodedKey)
	{
		int length = encodedKey.Length;
		if (length >= 28 && length <= 29)
		{
			return new Ecdsa112BitCurve();
		}
		if (length >= 48 && length <= 49)
		{
			return new Ecdsa192BitCurve();
		}
		if (length >= 64 && length <= 65)
		{
			return new EcdsaP256Info();
		}
		if (length >= 96 && length <= 97)
		{
			return new EcdsaP384Info();
		}
		if (length >= 130 && length <= 133)
		{
			return new EcdsaP521Info();
		}
		throw new ArgumentException(string.Format(StringLookup.GetString("", 57374), length));
	}

	/// <summary>
	/// Uses the same scheme for signature bytes with smaller ranges. A 33-byte signature gives
	/// EcdsaP256Info, and a 48-byte one gives EcdsaP384Info.
	/// </summary>
	public static EcdsaCurve CreateCurveFromEncodedSignature(byte[] encodedSignature)
	{
		int length = encodedSignature.Length;
		if (length >= 12 && length <= 14)
		{
			return new Ecdsa112BitCurve();
		}
		if (length >= 23 && length <= 25)
		{
			return new Ecdsa192BitCurve();
		}
		if (length >= 32 && length <= 33)
		{
			return new EcdsaP256Info();
		}
		if (length >= 48 && length <= 49)
		{
			return new EcdsaP384Info();
		}
		if (length >= 65 && length <= 66)
		{
			return new EcdsaP521Info();
		}
		throw new ArgumentException(string.Format(StringLookup.GetString("", 62885), length));
	}
}

/// <summary>
/// All setup happens in the constructor, and the properties only return the stored fields
/// afterwards.
/// </summary>
internal sealed class Ecdsa112BitCurve : EcdsaCurve
{
	private byte[] encodedParameters;
	private Curve curveDefinition;
	private DomainParameters domainParameters;
	private string curveName;

	public ECDsaKeySize KeySize
	{
		get
		{
			return ECDsaKeySize.KeySize112bit;
		}
	}

	public byte[] EncodedParameters
	{
		get
		{
			return encodedParameters;
		}
	}

	public Curve CurveDefinition
	{
		get
		{
			return curveDefinition;
		}
	}

	public DomainParameters DomainParameters
	{
		get
		{
			return domainParameters;
		}
	}

	public string CurveName
	{
		get
		{
			return curveName;
		}
	}

	public Ecdsa112BitCurve()
	{
		// EncodedParameters comes from the same lookup entry that Ecdsa192BitCurve uses.
		encodedParameters = BigNumberConverter.ToByteArray(new BigNumber(StringLookup.GetString("", 60467)));
		curveName = StringLookup.GetString("", 62498);
		// The prime curve is assembled from hex prime and coefficient values, and then the base
		// point is decoded on that curve. DomainParameters is built here without a cofactor
		// argument.
		BigNumber prime = new BigNumber(StringLookup.GetString("", 59521), 16);
		BigNumber coefficientA = new BigNumber(StringLookup.GetString("", 58017), 16);
		BigNumber coefficientB = new BigNumber(StringLookup.GetString("", 58086), 16);
		BigNumber order = new BigNumber(StringLookup.GetString("", 57845), 16);
		curveDefinition = new PrimeCurve(prime, coefficientA, coefficientB);
		CurvePoint basePoint = curveDefinition.DecodePoint(HexConverter.Decode(StringLookup.GetString("", 63667)));
		domainParameters = new DomainParameters(curveDefinition, basePoint, order);
	}
}

internal sealed class Ecdsa192BitCurve : EcdsaCurve
{
	private byte[] encodedParameters;
	private Curve curveDefinition;
	private DomainParameters domainParameters;
	private string curveName;

	public ECDsaKeySize KeySize
	{
		get
		{
			return ECDsaKeySize.KeySize192bit;
		}
	}

	public byte[] EncodedParameters
	{
		get
		{
			return encodedParameters;
		}
	}

	public Curve CurveDefinition
	{
		get
		{
			return curveDefinition;
		}
	}

	public DomainParameters DomainParameters
	{
		get
		{
			return domainParameters;
		}
	}

	public string CurveName
	{
		get
		{
			return curveName;
		}
	}

	public Ecdsa192BitCurve()
	{
		encodedParameters = BigNumberConverter.ToByteArray(new BigNumber(StringLookup.GetString("", 60467)));
		curveName = StringLookup.GetString("", 62213);
		// These parameters come from a named set instead of hex constants. Its cofactor H is
		// passed to DomainParameters along with G and N.
		CurveParameterSet parameters = CurveParameterSetLoader.GetByName(StringLookup.GetString("", 63137));
		curveDefinition = parameters.Curve;
		domainParameters = new DomainParameters(parameters.Curve, parameters.G, parameters.N, parameters.H);
	}
}
