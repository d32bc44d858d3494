/*
 * Carries the outcome of one license check as an integer code plus an optional license id,
 * restriction details and error, and turns that outcome into a TorsavexLicenseException or a
 * LicenseValidationResult. Results come from the static factories, from the shared instances in
 * LicenseCheckResults or from the public constructor, and IsValid treats only code 1 as success.
 * ToException picks its message from the status and from whether a restriction name or an error is
 * set, and ToValidationResult pairs that exception with the license id.
 */
using System;
using Torsavex.Licensing;

internal sealed class LicenseCheckResult
{
	public string LicenseId
	{
		get
		{
			return this.licenseId;
		}
		set
		{
			this.licenseId = value;
		}
	}

	public string RestrictionId
	{
		set
		{
			this.restrictionId = value;
		}
	}

	public string RestrictionName
	{
		get
		{
			return this.restrictionName;
		}
		set
		{
			this.restrictionName = value;
		}
	}

	public Exception Error
	{
		get
		{
			return this.error;
		}
		set
		{
			this.error = value;
		}
	}

	/// <summary>
	/// Any exception thrown while a restriction validates becomes code 7, which GetStatus maps to
	/// InvalidRestriction.
	/// </summary>
	public static LicenseCheckResult FromRestrictionException(Restriction restriction, Exception exception)
	{
		return new LicenseCheckResult(7)
		{
			RestrictionId = restriction.Id,
			RestrictionName = restriction.Name,
			Error = exception
		};
	}

	/// <summary>
	/// Maps a restriction's ValidationResult to a code: BadFormat gives 5, Expired gives 11 and
	/// Invalid gives 7, and each copies the restriction's id and name. Any other non-success value
	/// throws ArgumentException.
	/// </summary>
	public static LicenseCheckResult FromValidationResult(Restriction restriction, ValidationResult validationResult, Exception exception = null)
	{
		bool flag = ValidationResult.Success == validationResult;
		if (!flag)
		{
			LicenseCheckResult checkResult = null;
			if (validationResult != ValidationResult.BadFormat)
			{
				if (validationResult != ValidationResult.Expired)
				{
					if (validationResult != ValidationResult.Invalid)
					{
						throw new ArgumentException(wohvumdg.wwilrnpc("", 62559));
					}
					checkResult = new LicenseCheckResult(7);
				}
				else
				{
					checkResult = new LicenseCheckResult(11);
				}
			}
			else
			{
				checkResult = new LicenseCheckResult(5);
			}
			checkResult.RestrictionId = restriction.Id;
			checkResult.RestrictionName = restriction.Name;
			checkResult.Error = exception;
			return checkResult;
		}
		// Success hands back the shared LicenseCheckResults.Valid object rather than a new one.
		return LicenseCheckResults.Valid;
	}

	/// <summary>
	/// Code 0 has no case in GetStatus, so it reports InternalError.
	/// </summary>
	public static LicenseCheckResult FromException(Exception exception)
	{
		return new LicenseCheckResult(0)
		{
			Error = exception
		};
	}

	public LicenseCheckResult(int code)
	{
		this.code = code;
	}

	public LicenseValidationResult ToValidationResult()
	{
		// A null LicenseId becomes an empty string before LicenseValidationResult receives it.
		string text = this.LicenseId;
		if (null == text)
		{
			text = string.Empty;
		}
		LicenseValidationResult result = new LicenseValidationResult(text, this.ToException(null))
		{
			Restriction = this.RestrictionName
		};
		return result;
	}

	internal bool IsValid()
	{
		return 1 == this.code;
	}

	/// <summary>
	/// With an inner exception only the status is used. Otherwise, when a restriction name is set,
	/// InvalidRestriction prefers the stored error's message and else formats one with the
	/// lowercased name, and RestrictionExpired always formats one. Every other case wraps the
	/// stored Error when there is one.
	/// </summary>
	public Exception ToException(Exception innerException = null)
	{
		Exception result;
		bool flag2 = null != innerException;
		if (flag2)
		{
			result = new TorsavexLicenseException(this.GetStatus(), innerException);
		}
		else
		{
			LicenseStatus licenseStatus = this.GetStatus();
			bool flag3 = !string.IsNullOrEmpty(this.RestrictionName);
			if (flag3)
			{
				bool flag4 = LicenseStatus.InvalidRestriction == licenseStatus;
				if (flag4)
				{
					bool flag5 = null != this.Error;
					if (flag5)
					{
						result = new TorsavexLicenseException(this.Error.Message);
					}
					else
					{
						result = new TorsavexLicenseException(string.Format(wohvumdg.wwilrnpc("", 59843), this.RestrictionName.ToLowerInvariant()));
					}
				}
				else
				{
					bool flag6 = LicenseStatus.RestrictionExpired == licenseStatus;
					if (flag6)
					{
						result = new TorsavexLicenseException(string.Format(wohvumdg.wwilrnpc("", 57943), this.RestrictionName.ToLowerInvariant()));
					}
					else
					{
						bool flag8 = null != this.Error;
						if (flag8)
						{
							result = new TorsavexLicenseException(this.GetStatus(), this.Error);
						}
						else
						{
							// innerException is null on this branch, so the exception carries only
							// the status.
							result = new TorsavexLicenseException(licenseStatus, innerException);
						}
					}
				}
			}
			else
			{
				bool flag9 = null != this.Error;
				if (flag9)
				{
					result = new TorsavexLicenseException(this.GetStatus(), this.Error);
				}
				else
				{
					result = new TorsavexLicenseException(licenseStatus, innerException);
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Codes 2 through 13 each map to one status. Codes 0 and 1 and any other value fall through to
	/// InternalError, so ToException on a valid result reports InternalError.
	/// </summary>
	private LicenseStatus GetStatus()
	{
		switch (this.code)
		{
		case 2:
			return LicenseStatus.AssemblyNotLicensed;
		case 3:
			return LicenseStatus.AssemblyNotSigned;
		case 4:
			return LicenseStatus.BadLicenseFormat;
		case 5:
			return LicenseStatus.BadRestrictionFormat;
		case 6:
			return LicenseStatus.ComponentNotLicensed;
		case 7:
			return LicenseStatus.InvalidRestriction;
		case 8:
			return LicenseStatus.InvalidSignature;
		case 9:
			return LicenseStatus.LicenseExpired;
		case 10:
			return LicenseStatus.NoPublicKey;
		case 11:
			return LicenseStatus.RestrictionExpired;
		case 12:
			return LicenseStatus.NoSignature;
		case 13:
			return LicenseStatus.TimeRollback;
		}
		return LicenseStatus.InternalError;
	}

	/// <summary>
	/// Status code: 1 means valid, and GetStatus maps the rest.
	/// </summary>
	private int code;

	private string licenseId;

	private string restrictionId;

	private string restrictionName;

	private Exception error;
}
