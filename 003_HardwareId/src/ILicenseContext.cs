/*
 * A named context that saves license keys per Type and links to a parent context and a Manager.
 */
using System;

internal interface ILicenseContext : cjfovxks
{
	string GetSavedLicenseKey(Type type);

	void SetSavedLicenseKey(Type type, string key);

	string Name { get; }

	ILicenseContext Parent { get; set; }

	cjfovxjy Manager { get; set; }
}
