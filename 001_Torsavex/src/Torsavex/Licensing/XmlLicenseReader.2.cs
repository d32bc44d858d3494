using System;

namespace Torsavex.Licensing;

internal sealed class XmlLicenseReader : LicenseReader
{
	public override ILicense Validate(string licenseKey, ILicenseContext context, Type type, object instance)
	{
		XmlLicenseManager xmlLicenseManager = new XmlLicenseManager();
		xmlLicenseManager.CurrentContext = context;
		xmlLicenseManager.SignatureProvider = SignatureProvider;
		efcrdmbm tracker = (efcrdmbm)LicenseServices.Current.GetService(typeof(efcrdmbm));
		if (tracker == null)
		{
			xmlLicenseManager.LicenseFactory = LicenseFactory;
			return xmlLicenseManager.Validate(licenseKey, type, instance);
		}
		return ValidateTracked(xmlLicenseManager, tracker, licenseKey, type, instance);
	}

	private ILicense ValidateTracked(XmlLicenseManager manager, efcrdmbm tracker, string licenseKey, Type type, object instance)
	{
		string text = tracker.ydevxwth(licenseKey);
		manager.LicenseFactory = new efcrdmbs(LicenseFactory, text);
		try
		{
			ILicense license = manager.Validate(licenseKey, type, instance);
			if (license != null)
			{
				tracker.ydevxwti(text, license);
			}
			return license;
		}
		catch (Exception exception)
		{
			tracker.ydevxwtj(text, exception);
			throw;
		}
	}
}
