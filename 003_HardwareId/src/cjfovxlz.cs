/*
 * Tracks one call identified by a name and a detail, neither of which may be null. tpcbeuio counts
 * each call and stamps UTC times, taking the first time only while the count is zero. tpcbeuip
 * also stores an integer code, and tpcbeuiq first maps a result's dvisoyqd value to that code.
 */
using System;

internal sealed class cjfovxlz : cjfovxlv
{
	public string nwnkcldk
	{
		get
		{
			return this.name;
		}
		set
		{
			this.name = value;
		}
	}

	public string nwnkcldl
	{
		get
		{
			return this.detail;
		}
		set
		{
			this.detail = value;
		}
	}

	public int nwnkcldm
	{
		get
		{
			return this.callCount;
		}
		set
		{
			this.callCount = value;
		}
	}

	public int? nwnkcldj
	{
		set
		{
			this.resultCode = value;
		}
	}

	public DateTime nwnkcldn
	{
		get
		{
			return this.firstCallUtc;
		}
	}

	public DateTime? nwnkcldo
	{
		get
		{
			return this.lastCallUtc;
		}
	}

	/// <summary>
	/// Null until the first recorded call; after one call it is zero, and after later calls it is
	/// the time from the first call to the last.
	/// </summary>
	public TimeSpan? nwnkcldp
	{
		get
		{
			if (this.lastCallUtc == null)
			{
				return null;
			}
			return new TimeSpan?(this.lastCallUtc.Value - this.firstCallUtc);
		}
	}

	public cjfovxlz(string name, string detail)
	{
		if (name == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("\u0098©\u009d\u0093¢\u009e¬\u009e", 60280));
		}
		if (detail == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("\u009d³¨¤\u0090\u0096¯\u0099\u0096¥\u009f", 60118));
		}
		this.nwnkcldk = name;
		this.nwnkcldl = detail;
	}

	public void tpcbeuio()
	{
		DateTime now = DateTime.UtcNow;
		if (this.nwnkcldm == 0)
		{
			this.firstCallUtc = now;
		}
		this.lastCallUtc = new DateTime?(now);
		this.nwnkcldm++;
	}

	public void tpcbeuip(int code)
	{
		this.tpcbeuio();
		this.nwnkcldj = new int?(code);
	}

	public void tpcbeuiq(cjfovxjg result)
	{
		int code = cjfovxlz.MapResultCode(result.dvisoyqd);
		this.tpcbeuip(code);
	}

	/// <summary>
	/// Maps 1 to 0, 5 to 1 and 11 to 2, and any other value, for example 0 or 7, to 3.
	/// </summary>
	private static int MapResultCode(int value)
	{
		if (value == 1)
		{
			return 0;
		}
		if (value == 5)
		{
			return 1;
		}
		if (value == 11)
		{
			return 2;
		}
		return 3;
	}

	private DateTime firstCallUtc;

	private DateTime? lastCallUtc;

	private string name;

	private string detail;

	private int callCount;

	private int? resultCode;
}
