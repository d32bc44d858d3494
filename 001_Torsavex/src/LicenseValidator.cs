/*
 * Base for license validators. Create picks the XML or the string validator from the text, and the
 * static helpers check an already parsed ILicense and build exceptions. ValidateLicenseCore tests
 * expiry, including optional clock-rollback detection, then the component list, then each
 * restriction in order. It returns the first failing LicenseCheckResult or the shared Valid
 * result. Subclasses implement Validate using the LicenseFactory and SignatureProvider set on the
 * instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torsavex.Licensing;

internal abstract class LicenseValidator
{
	public static LicenseValidator Create(string licenseText)
	{
		if (null == licenseText)
		{
			throw new ArgumentNullException(wohvumdg.wwilrnpc("", 57642));
		}
		LicenseValidator result;
		// A substring test decides XML, and empty text is never treated as XML.
		if (LicenseValidator.IsXmlLicense(licenseText))
		{
			result = new XmlLicenseValidator();
		}
		else
		{
			result = new StringLicenseValidator();
		}
		return result;
	}

	public abstract ILicense Validate(string licenseText, ILicenseContext context, Type type, object instance);

	public ILicenseFactory LicenseFactory
	{
		get
		{
			return this.licenseFactory;
		}
		set
		{
			this.licenseFactory = value;
		}
	}

	public ISignatureProvider SignatureProvider
	{
		get
		{
			return this.signatureProvider;
		}
		set
		{
			this.signatureProvider = value;
		}
	}

	public static bool IsXmlLicense(string licenseText)
	{
		return !string.IsNullOrEmpty(licenseText) && licenseText.Contains(wohvumdg.wwilrnpc("", 61697));
	}

	/// <summary>
	/// Any exception from the core check becomes a code-0 result, which reports InternalError. The
	/// finally block then writes the license id onto whatever result came back, including the
	/// shared objects in LicenseCheckResults.
	/// </summary>
	public static LicenseCheckResult ValidateLicense(ILicense license, ILicenseContext context, Type type, object instance)
	{
		LicenseCheckResult result = null;
		try
		{
			result = LicenseValidator.ValidateLicenseCore(license, context, type, instance);
		}
		catch (Exception exception)
		{
			result = LicenseCheckResult.FromException(exception);
		}
		finally
		{
			result.LicenseId = license.Id;
		}
		return result;
	}

	private static LicenseCheckResult ValidateLicenseCore(ILicense license, ILicenseContext context, Type type, object instance)
	{
		string text = license.Id;
		if (null == text)
		{
			text = string.Empty;
		}
		string licenseId = text;
		// Expiry checks run only when the license has an expiry date.
		DateTime? expireDate = license.ExpireDate;
		if (expireDate.HasValue)
		{
			// Rollback is checked only when the settings enable it and an IEnvironmentInformation
			// service is present. It is tested before expiry.
			if (context.Settings != null && context.Settings.CheckSystemTimeRoollback)
			{
				IEnvironmentInformation environmentInformation = (IEnvironmentInformation)context.GetService(typeof(IEnvironmentInformation));
				if (environmentInformation != null && environmentInformation.IsSystemClockRollback)
				{
					return LicenseCheckResults.TimeRollback;
				}
			}
			// The wohvuluh built from the license id supplies a flag and a time. Either the flag,
			// or that time falling after the expiration when both are compared in UTC, yields
			// LicenseExpired.
			wohvuluh timeTracker = new wohvuluh(licenseId);
			expireDate = license.ExpireDate;
			DateTime expiration = expireDate.Value;
			if (timeTracker.luhuwtkd || timeTracker.luhuwtkf.ToUniversalTime() > expiration.ToUniversalTime())
			{
				return LicenseCheckResults.LicenseExpired;
			}
		}
		if (null != type)
		{
			// A missing or empty component list licenses every type. Otherwise the special entry
			// or an exact, case-sensitive match on the component name is needed.
			if (license.Components != null && license.Components.Count > 0)
			{
				bool licensed = false;
				string componentName = LicenseValidator.GetComponentName(type);
				foreach (string component in license.Components)
				{
					if (component.Equals(wohvumdg.wwilrnpc("", 61788), StringComparison.Ordinal) || component.Equals(componentName, StringComparison.Ordinal))
					{
						licensed = true;
						break;
					}
				}
				if (!licensed)
				{
					return LicenseCheckResults.ComponentNotLicensed;
				}
			}
		}
		if (license.Restrictions != null)
		{
			// Restrictions run in list order, and the first non-valid result or thrown exception
			// ends the check, so later restrictions are never evaluated.
			foreach (Restriction restriction in license.Restrictions)
			{
				try
				{
					ValidationResult validationResult = restriction.Validate(context, type, instance);
					LicenseCheckResult checkResult = LicenseCheckResult.FromValidationResult(restriction, validationResult, null);
					if (!checkResult.IsValid())
					{
						return checkResult;
					}
				}
				catch (Exception exception)
				{
					return LicenseCheckResult.FromRestrictionException(restriction, exception);
				}
			}
		}
		return LicenseCheckResults.Valid;
	}

	/// <summary>
	/// Prefers the class name from the type descriptor and falls back to Type.FullName when that
	/// name is null or empty.
	/// </summary>
	public static string GetComponentName(Type type)
	{
		string text = null;
		TypeDescriptionProvider provider = TypeDescriptor.GetProvider(type);
		bool flag = null != provider;
		if (flag)
		{
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(type);
			bool flag2 = null != typeDescriptor;
			if (flag2)
			{
				text = typeDescriptor.GetClassName();
			}
		}
		bool flag3 = string.IsNullOrEmpty(text);
		if (flag3)
		{
			text = type.FullName;
		}
		return text;
	}

	/// <summary>
	/// Each result becomes a LicenseValidationResult holding its id and exception, and all of them
	/// go into one combined exception.
	/// </summary>
	public static Exception CreateMultipleLicenseException(List<LicenseCheckResult> results)
	{
		List<LicenseValidationResult> list = new List<LicenseValidationResult>();
		foreach (LicenseCheckResult checkResult in results)
		{
			list.Add(checkResult.ToValidationResult());
		}
		return new TorsavexMultipleLicenseException(list);
	}

	/// <summary>
	/// Only providers that implement ISignatureKeyInfo are checked, so any other provider passes.
	/// </summary>
	public static void EnsurePublicKey(ISignatureProvider provider)
	{
		bool flag = provider is ISignatureKeyInfo;
		if (flag)
		{
			bool flag2 = ((ISignatureKeyInfo)provider).HasPublicKey;
			if (!flag2)
			{
				throw LicenseCheckResults.NoPublicKey.ToException(null);
			}
		}
	}

	/// <summary>
	/// Returns null for a null type or when wohvulss yields no key bytes.
	/// </summary>
	public static RSASignature GetStrongNameSignature(Type type)
	{
		bool flag = null == type;
		if (flag)
		{
			return null;
		}
		byte[] array = wohvulss.rmjbtvty(type);
		bool flag2 = null == array;
		if (flag2)
		{
			return null;
		}
		return RSASignature.FromStrongNamePublicKey(array);
	}

	private ILicenseFactory licenseFactory;

	private ISignatureProvider signatureProvider;
}
