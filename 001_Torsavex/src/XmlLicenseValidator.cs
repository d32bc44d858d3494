/*
 * Handles licenses that LicenseValidator.Create judged to be XML, following the same steps as the
 * string validator but with an XmlLicenseManager. If LicenseServices.Current supplies a wohvulrl,
 * the manager gets a wohvulrr around the factory and the text's derived string, and each outcome
 * is reported back to the wohvulrl. Without that service the plain LicenseFactory is used
 * directly.
 */
using System;
using Torsavex.Licensing;

internal sealed class XmlLicenseValidator : LicenseValidator
{
	public override ILicense Validate(string licenseText, ILicenseContext context, Type type, object instance)
	{
		wohvulrl tracker = null;
		XmlLicenseManager xmlLicenseManager = new XmlLicenseManager();
		xmlLicenseManager.CurrentContext = context;
		xmlLicenseManager.SignatureProvider = this.SignatureProvider;
		// The service lookup decides which factory the manager gets, so it comes before the
		// factory assignment.
		tracker = (wohvulrl)LicenseServices.Current.GetService(typeof(wohvulrl));
		bool flag = null != tracker;
		if (flag)
		{
			return this.ValidateWithTracker(xmlLicenseManager, tracker, licenseText, type, instance);
		}
		xmlLicenseManager.LicenseFactory = this.LicenseFactory;
		return xmlLicenseManager.Validate(licenseText, type, instance);
	}

	private ILicense ValidateWithTracker(XmlLicenseManager manager, wohvulrl tracker, string licenseText, Type type, object instance)
	{
		// The same derived string feeds the wrapping factory and the success and failure reports.
		string text = tracker.vchhgymn(licenseText);
		manager.LicenseFactory = new wohvulrr(this.LicenseFactory, text);
		ILicense result;
		try
		{
			ILicense license = manager.Validate(licenseText, type, instance);
			bool flag = null != license;
			if (flag)
			{
				tracker.vchhgymo(text, license);
			}
			result = license;
		}
		catch (Exception ex)
		{
			// The exception is passed to vchhgymp and then rethrown, so reporting does not swallow
			// the error.
			tracker.vchhgymp(text, ex);
			throw;
		}
		return result;
	}
}
