/*
 * Groups three boolean flags, a list of strings, a cjfovxlr and a cjfovxls behind write-only
 * properties. The constructor sets every flag to true and gives each reference field a newly built
 * object, so none of them starts out null.
 */
using System.Collections.Generic;

internal sealed class cjfovxlx
{
	public cjfovxlx()
	{
		this.kdktgiwd = true;
		this.kdktgiwe = true;
		this.kdktgiwf = true;
		this.kdktgiwg = new List<string>();
		this.kdktgiwh = new cjfovxlr();
		this.kdktgiwi = new cjfovxls();
	}

	public bool kdktgiwd
	{
		set
		{
			this.flag1 = value;
		}
	}

	public bool kdktgiwe
	{
		set
		{
			this.flag2 = value;
		}
	}

	public bool kdktgiwf
	{
		set
		{
			this.flag3 = value;
		}
	}

	public List<string> kdktgiwg
	{
		set
		{
			this.items = value;
		}
	}

	public cjfovxlr kdktgiwh
	{
		set
		{
			this.options = value;
		}
	}

	public cjfovxls kdktgiwi
	{
		set
		{
			this.switches = value;
		}
	}

	private bool flag1;

	private bool flag2;

	private bool flag3;

	private List<string> items;

	private cjfovxlr options;

	private cjfovxls switches;
}
