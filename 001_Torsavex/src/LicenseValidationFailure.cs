using System;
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

/// <summary>Represents a failed validation of a restriction.</summary>
internal sealed class LicenseValidationFailure
{
    /// <summary>
    /// The code is fixed at construction and has no setter. Callers select a failure kind through
    /// the constructor argument.
    /// </summary>
    private int code;
    private string restrictionId;
    private string message;
    private string source;
    private Exception innerException;

    /// <summary>
    /// Gets the identifier of the restriction that failed validation.
    /// </summary>
    /// <value>The identifier of the restriction that failed validation.</value>
    public string RestrictionId
    {
        get => this.restrictionId;
        set => this.restrictionId = value;
    }

    /// <summary>Sets the message of the validation failure.</summary>
    /// <value>The message of the validation failure.</value>
    public string Message
    {
        // This property is write-only. The message is only read back through the dispatched
        // members, such as CreateException and ToValidationResult.
        set => this.message = value;
    }

    /// <summary>Gets the source of the validation failure.</summary>
    /// <value>The source of the validation failure.</value>
    public string Source
    {
        get => this.source;
        set => this.source = value;
    }

    /// <summary>
    /// Gets the exception that caused the validation failure.
    /// </summary>
    /// <value>The exception that caused the validation failure.</value>
    public Exception InnerException
    {
        get => this.innerException;
        set => this.innerException = value;
    }

    /// <summary>
    /// Creates a new LicenseValidationFailure instance from the specified restriction and exception.
    /// </summary>
    /// <returns>The new instance.</returns>
    /// <param name="restriction">The license restriction that failed validation.</param>
    /// <param name="exception">The exception encounted during validation.</param>
    public static LicenseValidationFailure FromException(Restriction restriction, Exception exception)
    {
        object obj = gaohjexx.ioqrfqgq(4197901U, (MethodBase)null, (object)null, new object[2]
        {
            (object) restriction,
            (object) exception
        });
        return obj != null ? (LicenseValidationFailure)obj : (LicenseValidationFailure)null;
    }

    /// <summary>
    /// Creates a new LicenseValidationFailure instance from the specified restriction validation result.
    /// </summary>
    /// <returns>The new instance.</returns>
    /// <param name="restriction">The license restriction that failed validation.</param>
    /// <param name="result">The restriction validation result.</param>
    /// <param name="exception">The exception encountered during validation.</param>
    public static LicenseValidationFailure FromResult(
      Restriction restriction,
      ValidationResult result,
      Exception exception = null)
    {
        object obj = gaohjexx.ioqrfqgq(4197834U, (MethodBase)null, (object)null, new object[3]
        {
            (object) restriction,
            (object) result,
            (object) exception
        });
        return obj != null ? (LicenseValidationFailure)obj : (LicenseValidationFailure)null;
    }

    /// <summary>
    /// Use this for errors that cannot be attributed to a specific restriction.
    /// </summary>
    public static LicenseValidationFailure FromError(Exception exception)
    {
        object obj = gaohjexx.ioqrfqgq(4199165U, (MethodBase)null, (object)null, new object[1]
        {
            (object) exception
        });
        return obj != null ? (LicenseValidationFailure)obj : (LicenseValidationFailure)null;
    }

    /// <summary>
    /// Initializes a new instance of the LicenseValidationFailure class.
    /// </summary>
    public LicenseValidationFailure(int code)
    {
        this.code = code;
    }

    /// <summary>
    /// Creates a LicenseValidationResult from the license validation data.
    /// </summary>
    /// <returns>The license validation result.</returns>
    public LicenseValidationResult ToValidationResult() => (LicenseValidationResult)gaohjexx.ioqrfqgq(4199264U, (MethodBase)null, (object)this, (object[])null);

    /// <summary>
    /// This is internal so that resolvers can filter failure records before building results.
    /// </summary>
    internal bool IsFailure() => (bool)gaohjexx.ioqrfqgq(4198491U, (MethodBase)null, (object)this, (object[])null);

    /// <summary>
    /// When an exception is given, it is handed to the dispatcher together with this instance.
    /// </summary>
    public Exception CreateException(Exception exception = null)
    {
        object obj = gaohjexx.ioqrfqgq(4200375U, (MethodBase)null, (object)this, new object[1]
        {
            (object) exception
        });
        return obj != null ? (Exception)obj : (Exception)null;
    }

    private LicenseStatus GetLicenseStatus() => (LicenseStatus)gaohjexx.ioqrfqgq(4199777U, (MethodBase)null, (object)this, (object[])null);
}
