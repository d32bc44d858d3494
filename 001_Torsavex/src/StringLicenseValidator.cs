/*
 * Validates plain-text licenses through a StringLicenseManager given this validator's context,
 * signature provider and factory. When LicenseServices.Current offers a wohvulrl service,
 * validation goes through ValidateWithTracker. There the manager receives a wohvulrr that wraps
 * the factory with a string derived from the license text, and the wohvulrl is told of the
 * returned license or of the exception thrown.
 */
using System;
using Torsavex.Licensing;

internal sealed class StringLicenseValidator : LicenseValidator
{
	public override ILicense Validate(string licenseText, ILicenseContext context, Type type, object instance)
	{
		wohvulrl tracker = null;
		StringLicenseManager stringLicenseManager = new StringLicenseManager();
		stringLicenseManager.CurrentContext = context;
		stringLicenseManager.SignatureProvider = this.SignatureProvider;
		// The factory is assigned only after this lookup because each path gives the manager a
		// different one.
		tracker = (wohvulrl)LicenseServices.Current.GetService(typeof(wohvulrl));
		bool flag = null != tracker;
		if (flag)
		{
			return this.ValidateWithTracker(stringLicenseManager, tracker, licenseText, type, instance);
		}
		stringLicenseManager.LicenseFactory = this.LicenseFactory;
		return stringLicenseManager.Validate(licenseText, type, instance);
	}

	private ILicense ValidateWithTracker(StringLicenseManager manager, wohvulrl tracker, string licenseText, Type type, object instance)
	{
		// This string is passed both to the wrapping factory and to both report calls, which ties
		// them to this license text.
		string text = tracker.vchhgymn(licenseText);
		manager.LicenseFactory = new wohvulrr(this.LicenseFactory, text);
		ILicense result;
		try
		{
			ILicense license = manager.Validate(licenseText, type, instance);
			bool flag = null != license;
			if (flag)
			{
				// A null license is returned without being reported.
				tracker.vchhgymo(text, license);
			}
			result = license;
		}
		catch (Exception ex)
		{
			// The failure is reported and then rethrown unchanged, so callers still see it.
			tracker.vchhgymp(text, ex);
			throw;
		}
		return result;
	}
}
