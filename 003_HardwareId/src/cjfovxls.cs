/// <summary>
/// Holds seven boolean settings. Each is written through its own write-only property into a private
/// field. The constructor sets all seven to true, so a new instance starts with every setting on,
/// and callers can change the values but cannot read them back through this type.
/// </summary>
internal sealed class cjfovxls
{
	public cjfovxls()
	{
		this.bkwmidap = true;
		this.bkwmidaq = true;
		this.bkwmidar = true;
		this.bkwmidas = true;
		this.bkwmidat = true;
		this.bkwmidau = true;
		this.bkwmidav = true;
	}

	public bool bkwmidap
	{
		set
		{
			this.option1Enabled = value;
		}
	}

	public bool bkwmidaq
	{
		set
		{
			this.option2Enabled = value;
		}
	}

	public bool bkwmidar
	{
		set
		{
			this.option3Enabled = value;
		}
	}

	public bool bkwmidas
	{
		set
		{
			this.option4Enabled = value;
		}
	}

	public bool bkwmidat
	{
		set
		{
			this.option5Enabled = value;
		}
	}

	public bool bkwmidau
	{
		set
		{
			this.option6Enabled = value;
		}
	}

	public bool bkwmidav
	{
		set
		{
			this.option7Enabled = value;
		}
	}

	private bool option1Enabled;

	private bool option2Enabled;

	private bool option3Enabled;

	private bool option4Enabled;

	private bool option5Enabled;

	private bool option6Enabled;

	private bool option7Enabled;
}
