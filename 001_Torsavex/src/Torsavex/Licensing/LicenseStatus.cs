namespace Torsavex.Licensing
{
    /// <summary>
    /// The outcome of a licence check; the values follow the result codes of LicenseCheckResult.
    /// </summary>
    internal enum LicenseStatus
    {
        InternalError = 0,
        Valid = 1,
        AssemblyNotLicensed = 2,
        AssemblyNotSigned = 3,
        BadLicenseFormat = 4,
        BadRestrictionFormat = 5,
        ComponentNotLicensed = 6,
        InvalidRestriction = 7,
        InvalidSignature = 8,
        LicenseExpired = 9,
        NoPublicKey = 10,
        RestrictionExpired = 11,
        NoSignature = 12,
        TimeRollback = 13,
        MultipleLicenseValidationErrors = 14
    }
}
