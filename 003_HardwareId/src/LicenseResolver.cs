/*
 * Base for license resolvers, with static helpers for validation and error building. Create picks
 * the extended resolver when the key contains a fixed marker string and the standard one
 * otherwise. Validate wraps ValidateCore, turns any exception into an error result and stamps the
 * license id on the result. ValidateCore checks expiry, then allowed type names, then each
 * assertion, and returns the first failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

internal abstract class LicenseResolver
{
	private vnydakto store;

	private vnydaktq settings;

	public vnydakto Store
	{
		get
		{
			return store;
		}
		set
		{
			store = value;
		}
	}

	public vnydaktq Settings
	{
		get
		{
			return settings;
		}
		set
		{
			settings = value;
		}
	}

	public abstract vnydaksx Resolve(string key, vnydakte context, Type type, object instance);

	public static LicenseResolver Create(string key)
	{
		if (key == null)
		{
			throw new ArgumentNullException(vnydalay.kaikkoud("ÿ\u0001áBöV÷P÷Ç@öV÷PßQôK\u009cKÑF", 58843));
		}
		if (IsExtendedFormat(key))
		{
			return new ExtendedLicenseResolver();
		}
		return new StandardLicenseResolver();
	}

	public static bool IsExtendedFormat(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return false;
		}
		return key.Contains(vnydalay.kaikkoud("ãá×Ñÿ\u0001Æ\u0001\u0001ì\u0001\u008cëÛÜáÑÅÿ\u0001´ïñÜìÎ×", 61868));
	}

	public static ValidationResult Validate(vnydaksx license, vnydakte context, Type type, object instance)
	{
		ValidationResult result = null;
		try
		{
			result = ValidateCore(license, context, type, instance);
		}
		catch (Exception ex)
		{
			result = ValidationResult.FromError(ex);
		}
		finally
		{
			result.LicenseId = license.lwqwbmei;
		}
		return result;
	}

	private static ValidationResult ValidateCore(vnydaksx license, vnydakte context, Type type, object instance)
	{
		string text = license.lwqwbmei;
		if (text == null)
		{
			text = string.Empty;
		}
		string licenseId = text;
		DateTime? expires = license.lwqwbmem;
		if (expires.HasValue)
		{
			// The expiry check is bypassed with Skipped only when context.uuatdpes.nysdvdyd is set
			// and the context's vnydaksw service reports vsiusbjv.
			if (context.uuatdpes != null && context.uuatdpes.nysdvdyd)
			{
				vnydaksw service = (vnydaksw)context.vgdfxvmk(typeof(vnydaksw));
				if (service != null && service.vsiusbjv)
				{
					return ValidationResults.Skipped;
				}
			}
			// A stamp built from the license id decides expiry: the license is expired if the
			// stamp flags aaiyktfp or its aaiyktfr time is later than the expiry, both compared in
			// UTC. For example, an expiry of 10:00 UTC and a stamp of 10:05 UTC gives Expired.
			vnydalaq stamp = new vnydalaq(licenseId);
			expires = license.lwqwbmem;
			DateTime expiry = expires.Value;
			if (stamp.aaiyktfp || stamp.aaiyktfr.ToUniversalTime() > expiry.ToUniversalTime())
			{
				return ValidationResults.Expired;
			}
		}
		// The type check runs only when a type is given and the list is non-empty. A list entry
		// allows the type if it equals a fixed string or the class name, using case-sensitive
		// ordinal comparison.
		if (type != null && license.lwqwbmer != null && license.lwqwbmer.Count > 0)
		{
			bool allowed = false;
			string className = GetClassName(type);
			foreach (string current in license.lwqwbmer)
			{
				if (current.Equals(vnydalay.kaikkoud("þ\u0001ÿ\u0001^Ä\u008aÄ`©`Ä\u0001EÄ\u0001ÉM", 58050), StringComparison.Ordinal) || current.Equals(className, StringComparison.Ordinal))
				{
					allowed = true;
					break;
				}
			}
			if (!allowed)
			{
				return ValidationResults.TypeNotAllowed;
			}
		}
		if (license.lwqwbmeu != null)
		{
			// Each assertion's code goes through FromCode, and the first result that is not valid
			// is returned. An exception thrown by an assertion becomes a code-7 result for that
			// assertion.
			foreach (vnydakvf assertion in license.lwqwbmeu)
			{
				try
				{
					int code = assertion.weqtndik(context, type, instance);
					ValidationResult assertionResult = ValidationResult.FromCode(assertion, code);
					if (!assertionResult.IsValid())
					{
						return assertionResult;
					}
				}
				catch (Exception ex)
				{
					return ValidationResult.FromException(assertion, ex);
				}
			}
		}
		return ValidationResults.Valid;
	}

	/// <summary>
	/// Prefers the class name from the TypeDescriptor provider, so a custom descriptor can supply
	/// it. Falls back to FullName when that name is null or empty.
	/// </summary>
	public static string GetClassName(Type type)
	{
		string text = null;
		TypeDescriptionProvider provider = TypeDescriptor.GetProvider(type);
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

	/// <summary>
	/// Converts each result into a failure that carries its own exception, and gathers all of them
	/// into one vnydakrm.
	/// </summary>
	public static Exception CreateException(List<ValidationResult> results)
	{
		List<vnydakty> list = new List<vnydakty>();
		using (List<ValidationResult>.Enumerator enumerator = results.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				ValidationResult current = enumerator.Current;
				list.Add(current.ToFailure());
			}
		}
		return new vnydakrm(list);
	}

	public static void EnsureAllowed(vnydaktq options)
	{
		// Throws only for vnydaktp options whose xwxgcrvy is false; any other options object
		// passes.
		if (options is vnydaktp && !((vnydaktp)options).xwxgcrvy)
		{
			throw ValidationResults.NotPermitted.ToException();
		}
	}

	/// <summary>
	/// Returns null for a null type or when vnydakxx.odpbrhsy finds no bytes. Otherwise the bytes
	/// are parsed by vnydaksc.pcyfjule.
	/// </summary>
	public static vnydaksc ReadEmbeddedData(Type type)
	{
		if (type == null)
		{
			return null;
		}
		byte[] array = vnydakxx.odpbrhsy(type);
		if (array == null)
		{
			return null;
		}
		return vnydaksc.pcyfjule(array);
	}
}
