/*
 * Validates an XML license key through a new XmlLicenseManager given the caller's context,
 * signature provider and license factory, following the same flow as StringLicenseReader. When an
 * ILicenseStore service exists, the factory is wrapped in an efcrdmbs built with the store's
 * lookup value for the key. Non-null licenses are stored under that value, and failures are
 * reported to the store and rethrown.
 */
using System;

namespace Torsavex.Licensing;

internal sealed class XmlLicenseReader : LicenseReader
{
	public override ILicense Validate(string licenseKey, ILicenseContext context, Type type, object instance)
	{
		XmlLicenseManager xmlLicenseManager = new XmlLicenseManager();
		xmlLicenseManager.CurrentContext = context;
		xmlLicenseManager.SignatureProvider = SignatureProvider;
		ILicenseStore tracker = (ILicenseStore)LicenseServices.Current.GetService(typeof(ILicenseStore));
		if (tracker == null)
		{
			xmlLicenseManager.LicenseFactory = LicenseFactory;
			return xmlLicenseManager.Validate(licenseKey, type, instance);
		}
		return ValidateTracked(xmlLicenseManager, tracker, licenseKey, type, instance);
	}

	private ILicense ValidateTracked(XmlLicenseManager manager, ILicenseStore tracker, string licenseKey, Type type, object instance)
	{
		string text = tracker.Lookup(licenseKey);
		manager.LicenseFactory = new efcrdmbs(LicenseFactory, text);
		try
		{
			ILicense license = manager.Validate(licenseKey, type, instance);
			// Only a non-null license is stored, and a null one is still returned to the caller.
			if (license != null)
			{
				tracker.Store(text, license);
			}
			return license;
		}
		catch (Exception exception)
		{
			tracker.Report(text, exception);
			// The original exception keeps its stack trace after the store has been told of it.
			throw;
		}
	}
}
