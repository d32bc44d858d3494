/*
 * Carries the outcome of one license check as an integer code, together with the license id,
 * restriction details and any caught exception. It can turn that outcome into an exception or a
 * LicenseValidationResult. Factory methods build results from a failing or throwing restriction,
 * or from an unexpected exception. GetStatus maps the code to a LicenseStatus whenever an
 * exception is built. Only code 1 counts as valid, and codes with no case in GetStatus, including
 * 0 and 1, map to InternalError.
 */
using System;

namespace Torsavex.Licensing;

internal sealed class LicenseCheckResult
{
	/// <summary>
	/// Read only by IsValid and GetStatus, and set once in the constructor.
	/// </summary>
	private int code;

	private string licenseId;

	private string restrictionId;

	private string restrictionName;

	private Exception error;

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
	/// An Ok result returns the shared Valid instance before any restriction field is assigned.
	/// Every other outcome gets a new instance that carries the restriction's id, name and the
	/// optional exception.
	/// </summary>
	public static LicenseCheckResult FromRestrictionResult(Restriction restriction, ValidationResult validationResult, Exception? exception = null)
	{
		if (validationResult == ValidationResult.Ok)
		{
			return LicenseCheckResults.Valid;
		}
		LicenseCheckResult result;
		switch (validationResult)
		{
		case ValidationResult.BadFormat:
			result = new LicenseCheckResult(5);
			break;
		case ValidationResult.Expired:
			result = new LicenseCheckResult(11);
			break;
		case ValidationResult.Invalid:
			result = new LicenseCheckResult(7);
			break;
		default:
			// Any other ValidationResult value is rejected here. Inside ValidateLicenseCore that
			// ArgumentException is caught and reported as an invalid restriction.
			throw new ArgumentException(efcrdmng.cwdobbgf("", 62454));
		}
		result.RestrictionId = restriction.Id;
		result.RestrictionName = restriction.Name;
		result.Error = exception;
		return result;
	}

	/// <summary>
	/// Code 0 has no case in GetStatus, so the exception built from this result carries
	/// InternalError with the caught exception as its inner exception.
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
		// A missing license id becomes an empty string before it is passed to
		// LicenseValidationResult.
		string text = this.LicenseId;
		if (text == null)
		{
			text = string.Empty;
		}
		return new LicenseValidationResult(text, CreateException())
		{
			Restriction = this.RestrictionName
		};
	}

	internal bool IsValid()
	{
		return this.code == 1;
	}

	/// <summary>
	/// An explicit inner exception takes precedence over the restriction name and the stored error,
	/// and the result is wrapped with its status.
	/// </summary>
	public Exception CreateException(Exception? innerException = null)
	{
		if (innerException != null)
		{
			return new TorsavexLicenseException(this.GetStatus(), innerException);
		}
		LicenseStatus licenseStatus = this.GetStatus();
		// Restriction-specific messages are used only when a restriction name is set and the
		// status is restriction-expired or invalid-restriction. A bad-format restriction falls
		// through to the generic path. The name is lowercased for the message, so a restriction
		// named "Trial" appears as "trial".
		if (!string.IsNullOrEmpty(this.RestrictionName))
		{
			switch (licenseStatus)
			{
			case LicenseStatus.RestrictionExpired:
				return new TorsavexLicenseException(string.Format(efcrdmng.cwdobbgf("", 61273), this.RestrictionName.ToLowerInvariant()));
			case LicenseStatus.InvalidRestriction:
				if (this.Error != null)
				{
					return new TorsavexLicenseException(this.Error.Message);
				}
				return new TorsavexLicenseException(string.Format(efcrdmng.cwdobbgf("", 57499), this.RestrictionName.ToLowerInvariant()));
			}
		}
		// Otherwise the stored error, if any, becomes the inner exception. With no stored error,
		// innerException is null here, so only the status is carried.
		if (this.Error != null)
		{
			return new TorsavexLicenseException(this.GetStatus(), this.Error);
		}
		return new TorsavexLicenseException(licenseStatus, innerException);
	}

	private LicenseStatus GetStatus()
	{
		return this.code switch
		{
			2 => LicenseStatus.AssemblyNotLicensed, 
			3 => LicenseStatus.AssemblyNotSigned, 
			4 => LicenseStatus.BadLicenseFormat, 
			5 => LicenseStatus.BadRestrictionFormat, 
			6 => LicenseStatus.ComponentNotLicensed, 
			7 => LicenseStatus.InvalidRestriction, 
			8 => LicenseStatus.InvalidSignature, 
			9 => LicenseStatus.LicenseExpired, 
			12 => LicenseStatus.NoSignature, 
			10 => LicenseStatus.NoPublicKey, 
			11 => LicenseStatus.RestrictionExpired, 
			13 => LicenseStatus.TimeRollback, 
			_ => LicenseStatus.InternalError, 
		};
	}
}
