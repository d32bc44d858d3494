/*
 * Concrete provider whose GetLicense and private ValidateLicense forward to Dispatcher2.Invoke
 * with the provider first, then the remaining arguments in declaration order. ValidateLicense
 * returns an int, and being private it is reached only from within this class's dispatched code.
 */
using System;
using Torsavex.Licensing;
using LicenseContext = System.ComponentModel.LicenseContext;

sealed class StringLicenseProvider : LicenseProviderBase
{
    public override ILicense GetLicense(string licenseHost, LicenseContext context, Type type, object instance)
    {
        return (ILicense)Dispatcher2.Invoke("\uE22C", new object[] { this, licenseHost, context, type, instance });
    }
    private int ValidateLicense(LicenseStore store, StringLicense license, LicenseContext context, Type type, object instance)
    {
        return (int)Dispatcher2.Invoke("\uE22D", new object[] { this, store, license, context, type, instance });
    }
    public StringLicenseProvider()
    {
    }
}
