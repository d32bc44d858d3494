/*
 * Collection of ILicense objects that grows as license keys are added as strings.
 */
using System.Collections.Generic;

internal interface ILicenseSet
{
    IEnumerable<Torsavex.Licensing.ILicense> Licenses { get; }

    void AddLicense(string licenseKey);
}
