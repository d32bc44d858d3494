/*
 * Restricts a license to listed machines. The current machine ID and machine code, both taken from
 * the LicenseState service, must each appear in their comma- or semicolon-separated list, or
 * Validate returns 3. A null or empty list skips that check, and a missing LicenseState throws.
 * When both checks pass, the base validator decides the result.
 */
using System;

internal sealed class MachineCodeValidator : ValidatorBase
{
	private string machineIds;

	private string machineCodes;

	private bool? validateRootMachineCode;

	public override string Name => "MachineCodeValidator";

	public string MachineIds
	{
		get
		{
			return machineIds;
		}
		set
		{
			machineIds = value;
		}
	}

	public string MachineCodes
	{
		get
		{
			WarnObsoleteProperty(new object[2] { Name, "MachineCodeValidator" });
			return machineCodes;
		}
		set
		{
			machineCodes = value;
		}
	}

	public bool? ValidateRootMachineCode
	{
		get
		{
			WarnObsoleteProperty(new object[2] { Name, "ValidateRootMachineCode" });
			return validateRootMachineCode;
		}
		set
		{
			validateRootMachineCode = value;
		}
	}

	public MachineCodeValidator()
	{
	}

	public override int Validate(ValidationContext context, Type type, object instance)
	{
		if (context == null)
		{
			throw new ArgumentNullException("context");
		}
		LicenseState state = (LicenseState)context.GetService(typeof(LicenseState));
		if (state == null)
		{
			throw new InvalidOperationException();
		}
		string text3 = machineIds;
		if (!string.IsNullOrEmpty(text3))
		{
			string[] array = text3.Split(',', ';');
			string text = state.GetMachineId(context);
			int num = default(int);
			// Entries are trimmed and compared without regard to case, so the list "abc ; DEF"
			// matches "def"; the loop breaks on a match, so the index stays below the length only
			// when an entry was found.
			while (num < array.Length)
			{
				if (string.Equals(array[num].Trim(), text, StringComparison.OrdinalIgnoreCase))
				{
					break;
				}
				num = checked(num + 1);
			}
			if (num == array.Length)
			{
				return 3;
			}
		}
		string text4 = machineCodes;
		if (!string.IsNullOrEmpty(text4))
		{
			string[] array2 = text4.Split(',', ';');
			string text2 = state.MachineCode;
			int num2 = default(int);
			while (num2 < array2.Length)
			{
				if (string.Equals(array2[num2].Trim(), text2, StringComparison.OrdinalIgnoreCase))
				{
					break;
				}
				num2 = checked(num2 + 1);
			}
			if (num2 == array2.Length)
			{
				return 3;
			}
		}
		// Setting ValidateRootMachineCode to false turns the use of a root machine code into an
		// exception rather than a result code.
		if (validateRootMachineCode.HasValue && !validateRootMachineCode.Value && state.UsesRootMachineCode)
		{
			throw new InvalidOperationException();
		}
		return base.Validate(context, type, instance);
	}
}
