/// <summary>
/// Describes one fixed 521-bit ECDSA curve. The constructor sets every field once: KeyBytes comes
/// from a looked-up string parsed as base-16, and Label is also looked up. A named parameter set is
/// loaded; its curve becomes Header, and its curve, G, N and H form Parameters. KeyBytes returns
/// the stored array itself.
/// </summary>
internal sealed class EcdsaP521Info : EcdsaCurve
{
	private byte[] keyBytes;
	private Curve header;
	private DomainParameters parameters;
	private string label;

	public Torsavex.Licensing.ECDsaKeySize KeySize
	{
		get
		{
			return Torsavex.Licensing.ECDsaKeySize.KeySize521bit;
		}
	}

	public byte[] KeyBytes
	{
		get
		{
			return this.keyBytes;
		}
	}

	public Curve Header
	{
		get
		{
			return this.header;
		}
	}

	public DomainParameters Parameters
	{
		get
		{
			return this.parameters;
		}
	}

	public string Label
	{
		get
		{
			return this.label;
		}
	}

	public EcdsaP521Info()
	{
		CurveParameterSet parameterSet;
		this.keyBytes = BigNumberConverter.ToByteArray(new BigNumber(StringLookup.Get("", 62597), 16));
		this.label = StringLookup.Get("", 61242);
		parameterSet = CurveParameterSetLoader.Load(StringLookup.Get("", 60223));
		this.header = parameterSet.Curve;
		this.parameters = new DomainParameters(parameterSet.Curve, parameterSet.G, parameterSet.N, parameterSet.H);
	}
}
