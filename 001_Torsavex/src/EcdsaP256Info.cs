/// <summary>
/// Describes one fixed 256-bit ECDSA curve. The constructor sets every field once: KeyBytes comes
/// from a number parsed out of a looked-up string, and Label is also looked up. A named parameter
/// set is loaded; its curve becomes Header, and its curve, G, N and H form Parameters. KeyBytes
/// returns the stored array itself.
/// </summary>
internal sealed class EcdsaP256Info : EcdsaCurve
{
	private byte[] keyBytes;
	private Curve header;
	private DomainParameters parameters;
	private string label;

	public Torsavex.Licensing.ECDsaKeySize KeySize
	{
		get
		{
			return Torsavex.Licensing.ECDsaKeySize.KeySize256bit;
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

	public EcdsaP256Info()
	{
		CurveParameterSet parameterSet;
		this.keyBytes = BigNumberConverter.ToByteArray(new BigNumber(StringLookup.Get("", 60467)));
		this.label = StringLookup.Get("", 62770);
		parameterSet = CurveParameterSetLoader.Load(StringLookup.Get("", 60035));
		this.header = parameterSet.Curve;
		this.parameters = new DomainParameters(parameterSet.Curve, parameterSet.G, parameterSet.N, parameterSet.H);
	}
}
