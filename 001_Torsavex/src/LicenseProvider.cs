/*
 * Chooses and supports license providers. Create picks a provider by text shape, and Validate2
 * runs the checks on a parsed license: expiry, clock rollback, components, then restrictions. It
 * turns any thrown exception into a result. Helpers resolve component type names, merge several
 * results into one exception, and load an RSA key from a type's assembly.
 */
#region Importing required namespaces

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torsavex.Licensing;

#endregion

abstract class LicenseProvider
{
	private ILicenseFactory _licenseFactory;

	public abstract ILicense CreateLicense(string licenseText, ILicenseContext context, Type type, object instance);

	public static LicenseProvider Create(string license)
	{
		if (license == null)
		{
			throw new ArgumentNullException("license");
		}

		// Text wrapped in file-license tags, ignoring outer whitespace, gets a
		// FileLicenseProvider; any other text, including an empty string, gets a
		// StringLicenseProvider.
		if (LicenseProvider.IsLicenseText(license))
		{
			return new FileLicenseProvider();
		}
		else
		{
			return new StringLicenseProvider();
		}
	}

	public ILicenseFactory LicenseFactory
	{
		get
		{
			return this._licenseFactory;
		}
		set
		{
			this._licenseFactory = value;
		}
	}

	public static bool IsLicenseText(string text)
	{
		if (string.IsNullOrEmpty(text))
		{
			return false;
		}

		string license = text.Trim();

		if (license.StartsWith("<file-license>") && license.EndsWith("</file-license>"))
		{
			return true;
		}

		return false;
	}

	public static LicenseValidationResult2 Validate2(ILicense license, ILicenseContext context, Type type, object instance)
	{
		LicenseValidationResult2 result = null;

		// Errors thrown during validation become a result instead of escaping. The finally block
		// stamps the license id on both the success and failure paths.
		try
		{
			result = LicenseProvider.ValidateCore(license, context, type, instance);
		}
		catch (System.Exception ex)
		{
			result = LicenseValidationResult2.FromException(ex);
		}
		finally
		{
			if (result != null)
			{
				result.LicenseId = license.Id;
			}
		}

		return result;
	}

	private static LicenseValidationResult2 ValidateCore(ILicense license, ILicenseContext context, Type type, object instance)
	{
		string licenseId = license.Id;
		if (licenseId == null)
		{
			licenseId = string.Empty;
		}

		DateTime? expireDate = license.ExpireDate;
		// The expiry checks run only when the license has an expire date. A rollback is reported
		// only if settings exist, the check is enabled, and the context supplies the environment
		// service.
		if (expireDate.HasValue)
		{
			DateTime exDate = expireDate.Value;

			EncryptedUserStore cvr = new EncryptedUserStore(licenseId);

			if (context.Settings != null)
			{
				if (context.Settings.CheckSystemTimeRoollback)
				{
					IEnvironmentInformation environment = (IEnvironmentInformation)context.GetService(typeof(IEnvironmentInformation));

					if (environment != null)
					{
						if (environment.IsSystemClockRollback)
						{
							return ExceptionTranslator.ClockRollback;
						}
					}
				}
			}

			if (cvr.ModifiedUtc > exDate)
			{
				return ExceptionTranslator.Expired;
			}
		}

		// Checks stop at the first failure: expiry, then components, then restrictions in list
		// order. A null or empty component list, or a null type, skips the component check.
		if (type != null && license.Components != null && license.Components.Count > 0)
		{
			bool matched = false;
			string typeFullName = LicenseProvider.GetTypeName(type);

			foreach (string component in license.Components)
			{
				if (component.Equals("<file-license>", StringComparison.Ordinal) || component.Equals(typeFullName, StringComparison.Ordinal))
				{
					matched = true;

					break;
				}
			}

			if (!matched)
			{
				return ExceptionTranslator.ComponentMismatch;
			}
		}

		if (license.Restrictions != null)
		{
			foreach (Restriction rt in license.Restrictions)
			{
				ValidationResult vr = rt.Validate(context, type, instance);
				LicenseValidationResult2 diag = LicenseValidationResult2.FromRestriction(rt, vr);

				if (!diag.IsValid())
				{
					return diag;
				}
			}
		}

		return ExceptionTranslator.Success;
	}

	public static string GetTypeName(Type type)
	{
		string typeFullName = null;

		//
		// Try to get type name from TypeDescriptionProvider.
		//

		TypeDescriptionProvider provider = TypeDescriptor.GetProvider(type);

		// A class name from a registered type description provider takes priority over the CLR
		// full name.
		if (provider != null)
		{
			ICustomTypeDescriptor descriptor = provider.GetTypeDescriptor(type);

			if (descriptor != null)
			{
				typeFullName = descriptor.GetClassName();
			}
		}

		//
		// Use FullName if it's not provided by TypeDescriptionProvider.
		//
		if (string.IsNullOrEmpty(typeFullName))
		{
			typeFullName = type.FullName;
		}

		return typeFullName;
	}

	public static System.Exception CombineResults(List<LicenseValidationResult2> diagnostics)
	{
		List<LicenseValidationResult> results = new List<LicenseValidationResult>();

		foreach (LicenseValidationResult2 diag in diagnostics)
		{
			results.Add(diag.ToValidationResult());
		}

		return new TorsavexMultipleLicenseException(results);
	}

	public static void AssignKeyPair(ISignatureProvider provider, Type type)
	{
		if (type == null)
		{
			return;
		}

		// Only providers that implement IRSAKeys and lack a public key are changed. If the
		// assembly has no public key, an exception is thrown.
		IRSAKeys keys1 = provider as IRSAKeys;

		if (keys1 != null)
		{

			IRSAKeys keys = (IRSAKeys)provider;

			if (keys.HasPublicKey)
			{
				return;
			}

			byte[] pubKey = LicenseProvider.GetStrongNameKeyPair(type);

			keys.KeyPair = pubKey;
		}

	}

	private static byte[] GetStrongNameKeyPair(Type type)
	{
	 	byte[] pubKey = ArrayCheck.GetAssemblyPublicKey(type);

		if (pubKey == null)
		{
			throw ExceptionTranslator.MissingPublicKey.ToException(null);
		}

		return RSASignature.FromStrongNamePublicKey(pubKey).KeyPair;
	}
}
