/*
 * Carries an internal status code together with the license id, the assertion key and type, and an
 * error, and turns them into exceptions. Only code 1 counts as valid. GetErrorCode translates the
 * internal code into the number given to vnydakrn; for example, 7 becomes 11, 9 becomes 2, and any
 * unlisted code becomes 0.
 */
using System;

internal sealed class ValidationResult
{
	private int code;

	private string licenseId;

	private string assertionKey;

	private string assertionType;

	private Exception error;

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

	public string AssertionKey
	{
		set
		{
			assertionKey = value;
		}
	}

	public string AssertionType
	{
		get
		{
			return assertionType;
		}
		set
		{
			assertionType = value;
		}
	}

	public Exception Error
	{
		get
		{
			return error;
		}
		set
		{
			error = value;
		}
	}

	public static ValidationResult FromException(vnydakvf assertion, Exception exception)
	{
		return new ValidationResult(7)
		{
			AssertionKey = assertion.vvfsqebe,
			AssertionType = assertion.xkxkjitk,
			Error = exception
		};
	}

	/// <summary>
	/// Maps an assertion's result code: 0 returns the shared Valid instance, 1 gives internal code
	/// 5, 2 gives 11, 3 gives 7, and any other value throws ArgumentException.
	/// </summary>
	public static ValidationResult FromCode(vnydakvf assertion, int resultCode, Exception exception = null)
	{
		if (resultCode == 0)
		{
			return ValidationResults.Valid;
		}
		ValidationResult result = null;
		switch (resultCode)
		{
		default:
			throw new ArgumentException(vnydalay.kaikkoud("°·§¿Ôâå\u009eÔ£¿Ó«Ó\u009cÑÃÈ°ÔÄüÓ°á£¼ñÅà\u009cÕº°Üî", 58225));
		case 1:
			result = new ValidationResult(5);
			break;
		case 2:
			result = new ValidationResult(11);
			break;
		case 3:
			result = new ValidationResult(7);
			break;
		}
		result.AssertionKey = assertion.vvfsqebe;
		result.AssertionType = assertion.xkxkjitk;
		result.Error = exception;
		return result;
	}

	public static ValidationResult FromError(Exception exception)
	{
		return new ValidationResult(0)
		{
			Error = exception
		};
	}

	public ValidationResult(int code)
	{
		this.code = code;
	}

	/// <summary>
	/// A null license id becomes an empty string before the failure is built.
	/// </summary>
	public vnydakty ToFailure()
	{
		string text = LicenseId;
		if (text == null)
		{
			text = string.Empty;
		}
		return new vnydakty(text, ToException())
		{
			ebwuyffk = AssertionType
		};
	}

	internal bool IsValid()
	{
		return code == 1;
	}

	/// <summary>
	/// A supplied inner exception takes precedence. Otherwise, when AssertionType is set, error
	/// code 11 (internal 7) uses Error's message or a formatted message with the lowercased type.
	/// Error code 12 (internal 11, from assertion code 2) always uses a formatted message. Failing
	/// those, Error is wrapped, or only the code is used.
	/// </summary>
	public Exception ToException(Exception innerException = null)
	{
		if (innerException != null)
		{
			return new vnydakrn(GetErrorCode(), innerException);
		}
		int num = GetErrorCode();
		if (!string.IsNullOrEmpty(AssertionType))
		{
			if (num == 11)
			{
				if (Error != null)
				{
					return new vnydakrn(Error.Message);
				}
				return new vnydakrn(string.Format(vnydalay.kaikkoud("ºë¡óºû¼Õ¬®°ñ¤ÕÅâ¼±°Ñæùô¯ª·¶ÐæùéÛ³", 61495), AssertionType.ToLowerInvariant()));
			}
			if (num == 12)
			{
				return new vnydakrn(string.Format(vnydalay.kaikkoud("©°®ÉÑ¥¯´Ú§®¹±®¯¾ø§µ°äÃÅµ²³½ë³ô", 59262), AssertionType.ToLowerInvariant()));
			}
		}
		if (Error != null)
		{
			return new vnydakrn(GetErrorCode(), Error);
		}
		// innerException is always null at this point, so only the code is passed.
		return new vnydakrn(num, innerException);
	}

	private int GetErrorCode()
	{
		switch (code)
		{
		default:
			return 0;
		case 2:
			return 5;
		case 3:
			return 4;
		case 4:
			return 3;
		case 5:
			return 10;
		case 6:
			return 6;
		case 7:
			return 11;
		case 8:
			return 9;
		case 9:
			return 2;
		case 12:
			return 7;
		case 10:
			return 8;
		case 11:
			return 12;
		case 13:
			return 1;
		}
	}
}
