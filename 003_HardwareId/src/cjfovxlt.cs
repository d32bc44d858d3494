/// <summary>
/// Bundles a cjfovxlr and a cjfovxls, each created fresh by the constructor and replaceable through
/// a write-only property.
/// </summary>
internal sealed class cjfovxlt
{
	public cjfovxlt()
	{
		this.ukatjrwh = new cjfovxlr();
		this.ukatjrwi = new cjfovxls();
	}

	public cjfovxlr ukatjrwh
	{
		set
		{
			this.options = value;
		}
	}

	public cjfovxls ukatjrwi
	{
		set
		{
			this.switches = value;
		}
	}

	private cjfovxlr options;

	private cjfovxls switches;
}
