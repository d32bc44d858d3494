/*
 * Checks a set of optional limits in a fixed order and returns 2 or 3 as soon as one is exceeded;
 * if none is, the base class decides the result. The limits are an expiry date from uaxyiimn, a
 * day count and a usage count taken from a usage record, an instance limit, and a run time
 * measured against cjfovxkw.mxshobga. While checking, it keeps the smallest time left in
 * remainingTime and the usages left in remainingUsages.
 */
using System;
using System.IO;
using System.Security.Cryptography;

internal sealed class cjfovxmk : cjfovxmd
{
	public override string yfcxslgx
	{
		get
		{
			return cjfovxsb.gtvsgygr("", 63551);
		}
	}

	public int? bttrvkmy
	{
		get
		{
			return this.days;
		}
		set
		{
			this.days = value;
		}
	}

	public int? bttrvkmz
	{
		get
		{
			return this.instanceLimit;
		}
		set
		{
			this.instanceLimit = value;
		}
	}

	public int? bttrvkna
	{
		get
		{
			return this.usages;
		}
		set
		{
			this.usages = value;
		}
	}

	public TimeSpan? bttrvknb
	{
		get
		{
			return this.runTime;
		}
		set
		{
			this.runTime = value;
		}
	}

	public string bttrvknc
	{
		get
		{
			return this.description;
		}
		set
		{
			this.description = value;
		}
	}

	public cjfovxmk()
	{
	}

	public override int xxntvbiv(cjfovxka context, Type type, object instance)
	{
		if (context == null)
		{
			throw new ArgumentNullException(cjfovxsb.gtvsgygr("", 59683));
		}
		DateTime utcNow = DateTime.UtcNow;
		DateTime? expireDate = this.uaxyiimn;
		if (expireDate.HasValue)
		{
			DateTime expireUtc = expireDate.Value.ToUniversalTime();
			if (utcNow > expireUtc)
			{
				return 2;
			}
			// This sets remainingTime from the expiry gap. The day and run-time checks below only
			// lower it, so it ends as the smallest of the limits that apply.
			this.remainingTime = new TimeSpan?(expireUtc - utcNow);
		}
		cjfovxjs licenseInfo = (cjfovxjs)context.kcohoxno(typeof(cjfovxjs));
		if (this.usages.HasValue || this.days.HasValue)
		{
			try
			{
				// The usage record is read only when a usage or day limit is set. If reading it
				// throws an IOException, the catch swallows it, both limits are skipped and
				// checking goes on.
				cjfovxro usage = new cjfovxro(cjfovxme.cphmylek(this, licenseInfo));
				if (context.nkksbccf != null && context.nkksbccf.gwomsluk && licenseInfo != null && licenseInfo.utemjxdo)
				{
					return 2;
				}
				DateTime date = usage.enqgoeku;
				if (this.days.HasValue)
				{
					// Example: with a record date of the 1st and days = 30, the end date is the
					// 31st, so any UTC time after that returns 2.
					DateTime endDate = date.AddDays((double)this.days.Value);
					if (utcNow > endDate)
					{
						return 2;
					}
					TimeSpan timeSpan = endDate - utcNow;
					if (!this.remainingTime.HasValue || this.remainingTime.Value > timeSpan)
					{
						this.remainingTime = new TimeSpan?(timeSpan);
					}
				}
				if (this.usages.HasValue)
				{
					// A count equal to the limit still passes. Only a count above it returns 2, so
					// remainingUsages is never negative.
					if (usage.enqgoekw > this.usages.Value)
					{
						return 2;
					}
					this.remainingUsages = new int?(this.usages.Value - usage.enqgoekw);
				}
			}
			catch (IOException)
			{
			}
		}
		// This check is skipped when licenseInfo is null, even if an instance limit is set.
		if (this.instanceLimit.HasValue && licenseInfo != null && licenseInfo.utemjxdp > this.instanceLimit.Value)
		{
			return 3;
		}
		if (this.runTime.HasValue)
		{
			TimeSpan elapsed = utcNow - cjfovxkw.mxshobga;
			if (elapsed > this.runTime.Value)
			{
				return 3;
			}
			TimeSpan timeLeft = this.runTime.Value - elapsed;
			if (!this.remainingTime.HasValue || this.remainingTime.Value > timeLeft)
			{
				this.remainingTime = new TimeSpan?(timeLeft);
			}
		}
		return base.xxntvbiv(context, type, instance);
	}

	private string description;

	private int? days;

	private int? instanceLimit;

	private int? usages;

	private int? remainingUsages;

	private TimeSpan? runTime;

	private TimeSpan? remainingTime;
}
