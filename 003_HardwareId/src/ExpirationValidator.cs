/*
 * Checks a license against time and usage limits. Validate returns 2 when the expiration date, the
 * days since first use or the run limit is exceeded, or when the usage file can't be read. It
 * returns 3 when the instance count or the time since release is too high, and otherwise returns
 * the base validator's result. Along the way it keeps the shortest time left in remainingTime and
 * the runs left in remainingRuns.
 */
using System;
using System.IO;

internal sealed class ExpirationValidator : ValidatorBase
{
	private string licenseId;

	private int? expirationDays;

	private int? maxInstances;

	private int? maxRuns;

	private int? remainingRuns;

	private TimeSpan? maxTimeSinceRelease;

	/// <summary>
	/// Holds the smallest time left among the checks run so far; a later check replaces it only
	/// with a shorter span.
	/// </summary>
	private TimeSpan? remainingTime;

	public override string Name => "LicenseIdValidator";

	public int? ExpirationDays
	{
		get
		{
			return expirationDays;
		}
		set
		{
			expirationDays = value;
		}
	}

	public int? MaxInstances
	{
		get
		{
			return maxInstances;
		}
		set
		{
			maxInstances = value;
		}
	}

	public int? MaxRuns
	{
		get
		{
			return maxRuns;
		}
		set
		{
			maxRuns = value;
		}
	}

	public TimeSpan? MaxTimeSinceRelease
	{
		get
		{
			return maxTimeSinceRelease;
		}
		set
		{
			maxTimeSinceRelease = value;
		}
	}

	public string LicenseId
	{
		get
		{
			return licenseId;
		}
		set
		{
			licenseId = value;
		}
	}

	public ExpirationValidator()
	{
	}

	public override int Validate(ValidationContext context, Type type, object instance)
	{
		if (context == null)
		{
			throw new ArgumentNullException("context");
		}
		DateTime now = DateTime.UtcNow;
		DateTime? expirationDate = ExpirationDate;
		if (expirationDate.HasValue)
		{
			DateTime expirationUtc = expirationDate.Value.ToUniversalTime();
			if (now > expirationUtc)
			{
				return 2;
			}
			remainingTime = expirationUtc - now;
		}
		LicenseState state = (LicenseState)context.GetService(typeof(LicenseState));
		// The usage file is read only when a run or day limit needs its first-use date or run
		// count, and any IOException while reading it makes the check return 2.
		if (maxRuns.HasValue || expirationDays.HasValue)
		{
			try
			{
				UsageRecord record = new UsageRecord(UsageStore.GetUsageFilePath(this, state));
				if (context.Settings != null && context.Settings.StrictChecks && state != null && state.HasAnomaly)
				{
					return 2;
				}
				DateTime firstUse = record.FirstUse;
				if (expirationDays.HasValue)
				{
					// Days count from the first recorded use: with 30 days and a first use 25 days
					// ago, 5 days remain, but a stored 3 days from the expiration date would be
					// kept instead.
					DateTime endDate = firstUse.AddDays(expirationDays.Value);
					if (now > endDate)
					{
						return 2;
					}
					TimeSpan value = endDate - now;
					if (!remainingTime.HasValue || remainingTime.Value > value)
					{
						remainingTime = new TimeSpan?(value);
					}
				}
				if (maxRuns.HasValue)
				{
					// A count equal to the limit still passes: with MaxRuns 10, a run count of 10
					// leaves 0 runs, while 11 returns 2.
					if (record.RunCount > maxRuns.Value)
					{
						return 2;
					}
					remainingRuns = new int?(maxRuns.Value - record.RunCount);
				}
			}
			catch (IOException)
			{
				return 2;
			}
		}
		if (state != null && maxInstances.HasValue && state.InstanceCount > maxInstances.Value)
		{
			return 3;
		}
		if (maxTimeSinceRelease.HasValue)
		{
			TimeSpan value2 = now - AssemblyInfo.ReleaseDate;
			if (value2 > maxTimeSinceRelease.Value)
			{
				return 3;
			}
			TimeSpan value3 = maxTimeSinceRelease.Value - value2;
			if (!remainingTime.HasValue || remainingTime.Value > value3)
			{
				remainingTime = new TimeSpan?(value3);
			}
		}
		return base.Validate(context, type, instance);
	}
}
