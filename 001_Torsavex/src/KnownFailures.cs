/*
 * Holds ten shared LicenseValidationFailure slots as public static fields. A static constructor
 * forwards to gaohjexx.ioqrfqgq with no arguments, and Register forwards a single failure the same
 * way.
 */
using System.Management;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.XPath;
using Torsavex.Licensing;

internal sealed class KnownFailures
{
    /// <summary>
    /// These fields are not readonly, so any code with access can reassign them after the static
    /// constructor has run.
    /// </summary>
    public static LicenseValidationFailure First;
    public static LicenseValidationFailure Second;
    public static LicenseValidationFailure Third;
    public static LicenseValidationFailure Fourth;
    public static LicenseValidationFailure Fifth;
    public static LicenseValidationFailure Sixth;
    public static LicenseValidationFailure Seventh;
    public static LicenseValidationFailure Eighth;
    public static LicenseValidationFailure Ninth;
    public static LicenseValidationFailure Tenth;

    public static void Register(LicenseValidationFailure failure) => gaohjexx.ioqrfqgq(4201162U, (MethodBase) null, (object) null, new object[1]
    {
        (object) failure
    });

    /// <summary>
    /// Because the class declares a static constructor, the runtime runs it once, before the first
    /// access to any of these fields or to Register.
    /// </summary>
    static KnownFailures() => gaohjexx.ioqrfqgq(4200600U, (MethodBase) null, (object) null, (object[]) null);
}
