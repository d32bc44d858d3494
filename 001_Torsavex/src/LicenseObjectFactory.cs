/*
 * Turns type-name strings into new license objects: restrictions, features, fields and signature
 * providers, each looked up by an exact string match. A name with no matching case, or a
 * constructor that throws, yields null instead of an exception. The methods are virtual, so a
 * subclass such as ObservableLicenseObjectFactory can call the base version first and ask another
 * factory whenever null comes back.
 */
using System;

using Torsavex.Licensing;

#pragma warning disable CA2200

/// <summary>
/// Provides a default implementation of factory classes to be used
/// within object deserialization operations.
/// </summary>
internal class LicenseObjectFactory :
    ILicenseFactory,
    ISignatureProviderFactory,
    IRestrictionFactory
{
    /// <summary>
    /// Creates a new restriction instance.
    /// </summary>
    public virtual Restriction CreateRestriction(String typeName)
    {
        // The catch turns any exception thrown by a constructor into null, so a caller cannot tell
        // a failed construction from an unknown name.
        try
        {
            // String switch cases compare exactly and case-sensitively, so "deviceid" matches
            // nothing here, and a null typeName also falls through to default.
            switch (typeName)
            {
                case "DeviceId":
                    return new iovmorcg();
                case "DateEquals":
                    return new iovmotop();
                case "DateIsAfter":
                    return new iovmotpf();
                case "DateIsBefore":
                    return new iovmotqa();
                case "FieldEquals":
                    return new iovmotqv();
                case "FieldGreaterThan":
                    return new iovmoturq();
                case "FieldLessThan":
                    return new iovmouspa();
                case "DeviceCount":
                    return new iovmousrw();
                case "EnvironmentVariable":
                    return new iovmoussl();
                case "MaxAppCount":
                    return new iovmouthd();
                case "MaxUserCount":
                    return new iovmoutib();
                case "OsMajor":
                    return new iovmoutvf();
                case "OsMinor":
                    return new iovmouuki();
                case "PersistentId":
                    return new iovmouvcx();
                case "RegExMatch":
                    return new iovmouvta();
                case "StringEquals":
                    return new iovmouwqi();
                case "WmiQueries":
                    return new iovmouwsd();
                // Returning null for an unknown name is the signal a subclass uses to try another
                // factory instead.
                default:
                    return null;
            }
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Creates a new feature instance.
    /// </summary>
    public virtual Feature CreateFeature(String typeName)
    {
        try
        {
            switch (typeName)
            {
                // Only this one feature name is recognized; any other name returns null.
                case "BindingFeature":
                    return new iovmorby();
                default:
                    return null;
            }
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Creates a new field instance.
    /// </summary>
    public virtual Field CreateField(String typeName)
    {
        try
        {
            switch (typeName)
            {
                case "BindingField":
                    return new iovmorbx();
                default:
                    return null;
            }
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Creates a new signature provider instance.
    /// </summary>
    public virtual ISignatureProvider CreateSignatureProvider(String typeName)
    {
        try
        {
            switch (typeName)
            {
                // Two provider names are recognized here; every other name returns null.
                case "CommaValidationCodeProvider":
                    return new iovmouqia();
                case "GuidValidationCodeProvider":
                    return new iovmoussu();
                default:
                    return null;
            }
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// Always returns null in this class; a subclass has to override it to supply custom
    /// restrictions.
    /// </summary>
    public virtual Restriction CreateCustomRestriction(String typeName)
    {
        return null;
    }

    /// <summary>
    /// Like CreateCustomRestriction, this returns null unless it is overridden.
    /// </summary>
    public virtual ISignatureProvider CreateCustomSignatureProvider(String typeName)
    {
        return null;
    }
}
