/*
 * Base for readers that validate a license key; it holds the license factory and signature
 * provider that subclasses hand to their managers. ValidateLicense checks one parsed license in a
 * fixed order: clock rollback and expiration first, then the licensed component list, then each
 * restriction. It stops at the first failure and otherwise ends at Valid. Static helpers derive a
 * component name from a type, bundle several results into one exception, require a public key and
 * read a strong-name signature from a type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Torsavex.Licensing;

internal abstract partial class LicenseReader
{
	private ILicenseFactory licenseFactory;

	private ISignatureProvider signatureProvider;

	public abstract ILicense Validate(string licenseKey, ILicenseContext context, Type type, object instance);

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

	/// <summary>
	/// True only for a non-empty key that contains a fixed marker string, so null and empty keys
	/// are never treated as XML.
	/// </summary>
	public static bool IsXmlLicense(string licenseKey)
	{
		return !string.IsNullOrEmpty(licenseKey) && licenseKey.Contains(efcrdmng.cwdobbgf("", 60809));
	}

	/// <summary>
	/// Any exception thrown by the checks becomes a code-0 result instead of escaping. The finally
	/// block then stamps the license id on whichever result is returned.
	/// </summary>
	public static LicenseCheckResult ValidateLicense(ILicense license, ILicenseContext context, Type type, object instance)
	{
		LicenseCheckResult result = null;
		try
		{
			result = LicenseReader.ValidateLicenseCore(license, context, type, instance);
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
		DateTime expiration = default(DateTime);
		string text = license.Id;
		if (text == null)
		{
			text = string.Empty;
		}
		string id = text;
		DateTime? expireDate = license.ExpireDate;
		// Licenses without an expire date skip the rollback check as well as the expiration
		// checks.
		if (expireDate.HasValue)
		{
			// Rollback is detected only when settings exist, the rollback option is on, and a
			// registered IEnvironmentInformation service reports rollback. A missing service
			// counts as no rollback.
			if (context.Settings != null && context.Settings.CheckSystemTimeRoollback && ((IEnvironmentInformation)context.GetService(typeof(IEnvironmentInformation)))?.IsSystemClockRollback == true)
			{
				return LicenseCheckResults.TimeRollback;
			}
			efcrdmeh expirationTracker = new efcrdmeh(id);
			expireDate = license.ExpireDate;
			expiration = expireDate.Value;
			// A set qclpgpax flag on the efcrdmeh built from the license id ends the check as
			// expired before any date is compared.
			if (expirationTracker.qclpgpax)
			{
				return LicenseCheckResults.LicenseExpired;
			}
			// Both times are compared in UTC, so local and UTC values for the same moment compare
			// equal. The license is expired only when qclpgpaz is strictly later than the expire
			// date.
			if (expirationTracker.qclpgpaz.ToUniversalTime() > expiration.ToUniversalTime())
			{
				return LicenseCheckResults.LicenseExpired;
			}
		}
		// The component check runs only when there is a type and a non-empty component list. A
		// null or empty list licenses every component.
		if (type != null && license.Components != null && license.Components.Count > 0)
		{
			bool flag = false;
			string componentName = LicenseReader.GetComponentName(type);
			using (IEnumerator<string> enumerator = license.Components.GetEnumerator())
			{
				while (enumerator.MoveNext())
				{
					string current = enumerator.Current;
					// An entry matches when it equals, by case-sensitive ordinal comparison,
					// either a fixed string or the type's component name. The first match ends the
					// scan.
					if (!current.Equals(efcrdmng.cwdobbgf("", 63067), StringComparison.Ordinal) && !current.Equals(componentName, StringComparison.Ordinal))
					{
						continue;
					}
					flag = true;
					break;
				}
			}
			if (!flag)
			{
				return LicenseCheckResults.ComponentNotLicensed;
			}
		}
		if (license.Restrictions != null)
		{
			using (IEnumerator<Restriction> enumerator2 = license.Restrictions.GetEnumerator())
			{
				while (enumerator2.MoveNext())
				{
					Restriction restriction = enumerator2.Current;
					try
					{
						// Restrictions are checked in list order, and the first failing or
						// throwing one decides the result without evaluating the rest.
						ValidationResult validationResult = restriction.Validate(context, type, instance);
						LicenseCheckResult checkResult = LicenseCheckResult.FromRestrictionResult(restriction, validationResult);
						if (!checkResult.IsValid())
						{
							return checkResult;
						}
					}
					catch (Exception exception)
					{
						// A thrown exception, including the ArgumentException raised for an
						// unknown ValidationResult, is reported as an invalid restriction carrying
						// that exception.
						return LicenseCheckResult.FromRestrictionException(restriction, exception);
					}
				}
			}
		}
		return LicenseCheckResults.Valid;
	}

	/// <summary>
	/// Prefers the class name from the type's TypeDescriptor. It falls back to Type.FullName when
	/// there is no provider or descriptor, or when the name is null or empty.
	/// </summary>
	public static string GetComponentName(Type type)
	{
		string text = null;
		TypeDescriptionProvider provider = System.ComponentModel.TypeDescriptor.GetProvider(type);
		if (provider != null)
		{
			ICustomTypeDescriptor typeDescriptor = provider.GetTypeDescriptor(type);
			if (typeDescriptor != null)
			{
				text = typeDescriptor.GetClassName();
			}
		}
		if (string.IsNullOrEmpty(text))
		{
			text = type.FullName;
		}
		return text;
	}

	public static Exception CreateMultipleLicenseException(List<LicenseCheckResult> results)
	{
		List<LicenseValidationResult> list = new List<LicenseValidationResult>();
		foreach (LicenseCheckResult item in results)
		{
			list.Add(item.ToValidationResult());
		}
		return new TorsavexMultipleLicenseException(list);
	}

	public static void EnsurePublicKey(ISignatureProvider provider)
	{
		// Only a provider that implements ISignatureKeyInfo and reports no public key fails. A
		// null provider, or one without that interface, passes.
		if (provider is ISignatureKeyInfo signatureKeyInfo && !signatureKeyInfo.HasPublicKey)
		{
			throw LicenseCheckResults.NoPublicKey.CreateException();
		}
	}

	/// <summary>
	/// Returns null for a null type or when efcrdmct.uqpgoenp yields no bytes; otherwise the bytes
	/// are turned into an RSASignature.
	/// </summary>
	public static RSASignature GetStrongNameSignature(Type type)
	{
		if (type == null)
		{
			return null;
		}
		byte[] array = efcrdmct.uqpgoenp(type);
		return (array == null) ? null : RSASignature.FromStrongNamePublicKey(array);
	}
}
