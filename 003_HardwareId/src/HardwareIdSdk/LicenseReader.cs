/*
 * Base for the two license readers, plus static validation helpers. Create returns
 * AlternateLicenseReader when the name contains a fixed string and StandardLicenseReader
 * otherwise. The derived ReadLicense reads Client and Settings, so both should be set before it is
 * called. Validate runs its checks in order: expiry, allowed type, then each rule. It returns the
 * first result that is not valid, and any thrown exception becomes a status-0 result.
 * CreateException folds a list of results into one xcjfowan.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
namespace HardwareIdSdk
{
	internal abstract class LicenseReader
	{
		private xcjfowcs _settings;
		public abstract xcjfowbz ReadLicense(string name, xcjfowcg context, Type type, object instance);
		public static LicenseReader Create(string name)
		{
			// A null name throws, but an empty name is accepted and yields StandardLicenseReader,
			// because UsesAlternateReader returns false for empty.
			if ((object)name == null)
			{
				throw new ArgumentNullException(xcjfowkc.mpsvpjxl("", 58066));
			}
			if (UsesAlternateReader(name))
			{
				return new AlternateLicenseReader();
			}
			return new StandardLicenseReader();
		}
		public xcjfowcq Client { get; set; }
		public xcjfowcs Settings
		{
			get
			{
				return _settings;
			}
			set
			{
				_settings = value;
			}
		}
		public static bool UsesAlternateReader(string name)
		{
			if (string.IsNullOrEmpty(name))
			{
				return false;
			}
			return name.Contains(xcjfowkc.mpsvpjxl("", 62854));
		}
		public static ValidationResult Validate(xcjfowbz license, xcjfowcg context, Type type, object instance)
		{
			try
			{
				return ValidateCore(license, context, type, instance);
			}
			catch (Exception exception)
			{
				// Any exception in ValidateCore, for example from a null license, becomes a
				// status-0 result that carries the exception and the license.
				return ValidationResult.FromError(exception, license);
			}
		}
		private static ValidationResult ValidateCore(xcjfowbz license, xcjfowcg context, Type type, object instance)
		{
			DateTime t;
			ValidationResult result;
			string ae = license.ymbvjnsx;
			if (ae == null) ae = string.Empty;

			string str = ae;
			DateTime? ac = license.ymbvjntb;
			// Expiry is checked only when ymbvjntb has a value. If context.teycnsgk.fgwomslw is
			// set and the xcjfowby found through context has nwekbqot set, validation stops early
			// with Skipped.
			if (ac.HasValue)
			{
				if (context.teycnsgk != null && context.teycnsgk.fgwomslw)
				{
					xcjfowby designState = (xcjfowby)context.vpuxkyng(typeof(xcjfowby));
					if (designState != null && designState.nwekbqot)
					{
						return ValidationResults.Skipped.WithLicense(license);
					}
				}
				xcjfowju licenseData = new xcjfowju(str);
				t = license.ymbvjntb.Value;
				// The license is Expired when the xcjfowju built from ymbvjnsx (empty if null)
				// reports guohtpqj, or when its guohtpql is later than ymbvjntb, both compared in
				// UTC.
				if (licenseData.guohtpqj || licenseData.guohtpql.ToUniversalTime() > t.ToUniversalTime())
				{
					return ValidationResults.Expired.WithLicense(license);
				}
			}
			// A non-empty ymbvjntg list restricts the types allowed to use the license; a null
			// type or an empty list skips the check. An entry matches if it equals a fixed string
			// or GetClassName(type), compared ordinally.
			if (type != null && (license.ymbvjntg != null && license.ymbvjntg.Count > 0))
			{
				bool flag1 = false;
				string str1 = GetClassName(type);
				foreach (string autConstructorType in license.ymbvjntg)
				{
					if (autConstructorType.Equals(xcjfowkc.mpsvpjxl("", 63526), StringComparison.Ordinal) || autConstructorType.Equals(str1, StringComparison.Ordinal))
					{
						flag1 = true;
						break;
					}
				}
				if (!flag1)
				{
					return ValidationResults.TypeNotAllowed.WithLicense(license);
				}
			}
			if ((object)license.ymbvjntj != null)
			{
				// Rules run in list order, and the first one whose result is not success, or that
				// throws, ends validation with that result. For example, a return of 1 gives
				// status 5 and stops. A return of 4 makes FromRuleResult throw, which is caught as
				// status 7. Each non-throwing rule is first passed its name, a fixed string and
				// the result through pnwohgsi.
				foreach (xcjfowej rule in license.ymbvjntj)
				{
					try
					{
						int num = rule.xbukjdoh(context, type, instance);
						ValidationResult _result = ValidationResult.FromRuleResult(rule, num, license, null);
						rule.pnwohgsi(new object[] { rule.ubttrvks, xcjfowkc.mpsvpjxl("", 57606), _result });
						if (_result.IsSuccess())
						{
							continue;
						}
						result = _result;
					}
					catch (Exception exception)
					{
						result = ValidationResult.FromException(rule, exception, license);
					}
					return result;
				}
			}
			return ValidationResults.Valid.WithLicense(license);
		}
		public static string GetClassName(Type type)
		{
			string str = null;
			// Prefers the class name from the type's TypeDescriptor provider, so a custom
			// descriptor can change the name used for matching; FullName is the fallback when that
			// name is null or empty.
			TypeDescriptionProvider tdp = TypeDescriptor.GetProvider(type);
			if (tdp != null)
			{
				ICustomTypeDescriptor ctd = tdp.GetTypeDescriptor(type);
				if (ctd != null)
					str = ctd.GetClassName();
			}
			// fall back to full name
			if (string.IsNullOrEmpty(str))
				str = type.FullName;
			return str;
		}
		public static Exception CreateException(List<ValidationResult> results)
		{
			List<xcjfowda> list = new List<xcjfowda>();

			foreach (ValidationResult hardwareId in results)
			{
				list.Add(hardwareId.ToFailure());
			}

			return new xcjfowan(list);
		}
		public static void EnsureSettingsAccepted(xcjfowcs settings)
		{
			// Throws only for an xcjfowcr whose rhggktdk is false; any other settings object, and
			// null, passes.
			if (settings is xcjfowcr && !((xcjfowcr)settings).rhggktdk)
			{
				throw ValidationResults.SettingsRejected.ToException(null);
			}
		}
		public static xcjfowbd GetTypeData(Type type)
		{
			if ((object)type == null)
			{
				return null;
			}
			// Returns null for a null type or when ujfhqgsj yields no bytes; otherwise the bytes
			// are given to vdybcwub.
			byte[] data = xcjfowhb.ujfhqgsj(type);
			if (data == null)
			{
				return null;
			}
			return xcjfowbd.vdybcwub(data);
		}
	}
}
