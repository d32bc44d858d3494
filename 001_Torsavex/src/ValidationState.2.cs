/*
 * Mutable holder for a validation's int return code, result value and last exception.
 */
using System;
using Torsavex.Licensing;

internal sealed class ValidationState
{
	private int returnCode;
	private LicenseValidationResult returnValue;
	private Exception returnException;

	/// <summary>
	/// Gets or sets the return code represented by this instance.
	/// </summary>
	internal int ReturnCode
	{
		get { return this.returnCode; }
		set { this.returnCode = value; }
	}
	internal LicenseValidationResult ReturnValue
	{
		get { return this.returnValue; }
		set { this.returnValue = value; }
	}
	/// <summary>
	/// Write-only: recording an exception turns a ReturnCode that is still zero into -1, so 0
	/// becomes -1 while an earlier code such as 5 stays 5.
	/// </summary>
	internal Exception LastException
	{
		set
		{
			this.returnException = value;
			if (this.ReturnCode == 0)
				this.ReturnCode = -1;
		}
	}

	public ValidationState()
	{
	}
}
