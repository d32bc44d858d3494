/*
 * Validates a string license key by passing it to a new StringLicenseManager set up with the
 * caller's context, signature provider and license factory. When LicenseServices.Current offers an
 * ILicenseStore, validation goes through ValidateTracked instead. That path wraps the factory in
 * an efcrdmbs built with the value the store looks up for the key. It stores each non-null license
 * under that value and reports any failure to the store before rethrowing it.
 */
namespace Torsavex.Licensing;

internal sealed class StringLicenseReader : LicenseReader
{
	public override ILicense Validate(string licenseKey, ILicenseContext context, Type type, object instance)
	{
		StringLicenseManager stringLicenseManager = new StringLicenseManager();
		stringLicenseManager.CurrentContext = context;
		stringLicenseManager.SignatureProvider = SignatureProvider;
		ILicenseStore tracker = (ILicenseStore)LicenseServices.Current.GetService(typeof(ILicenseStore));
		// Without a store, the factory is passed through unwrapped and nothing is recorded.
		if (tracker == null)
		{
			stringLicenseManager.LicenseFactory = LicenseFactory;
			return stringLicenseManager.Validate(licenseKey, type, instance);
		}
		return ValidateTracked(stringLicenseManager, tracker, licenseKey, type, instance);
	}

	private ILicense ValidateTracked(StringLicenseManager manager, ILicenseStore tracker, string licenseKey, Type type, object instance)
	{
		string text = tracker.Lookup(licenseKey);
		manager.LicenseFactory = new efcrdmbs(LicenseFactory, text);
		try
		{
			ILicense license = manager.Validate(licenseKey, type, instance);
			// A null license is returned to the caller without being stored.
			if (license != null)
			{
				tracker.Store(text, license);
			}
			return license;
		}
		catch (Exception exception)
		{
			tracker.Report(text, exception);
			// The bare throw rethrows the original exception with its stack trace once the store
			// has been told of it.
			throw;
		}
	}
}
