using System;
using System.ComponentModel;

/// <summary>
/// Provides a license context implementation that is linked to an underlying <see cref="System.ComponentModel.LicenseContext"/>.
/// </summary>
/// <remarks>
/// This class cannot be inherited.
/// </remarks>
internal sealed class LicenseContextAdapter : Torsavex.Licensing.ILicenseContext, Torsavex.Licensing.ILicenseServiceProvider
{
    #region Class level variables

    /// <summary>
    /// The license context to fall back on where applicable.
    /// </summary>
    private Torsavex.Licensing.ILicenseContext fallbackContext;
    /// <summary>
    /// A reference to the license context to which methods calls are passed.
    /// </summary>
    private readonly System.ComponentModel.LicenseContext licenseContext;
    /// <summary>
    /// Settings configuration for the license context.
    /// </summary>
    private Torsavex.Licensing.ContextSettings settings;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LicenseContextAdapter"/> class.
    /// </summary>
    /// <param name="context">The underlying license context.</param>
    public LicenseContextAdapter(global::System.ComponentModel.LicenseContext context)
    {
        // The underlying context is required because every member other than the fallback
        // accessors calls it directly.
        if (context == null)
        {
            throw new global::System.ArgumentNullException(StringTable3.GetString(15372));
        }
        licenseContext = context;
        settings = new Torsavex.Licensing.ContextSettings();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the context name.
    /// </summary>
    public string ContextName
    {
        get
        {
            // Every usage mode other than Runtime maps to the same name, so only Runtime is told
            // apart.
            if (licenseContext.UsageMode != System.ComponentModel.LicenseUsageMode.Runtime)
            {
                return StringTable3.GetString(15364);
            }
            else
            {
                return StringTable3.GetString(15387);
            }
        }
    }

    /// <summary>
    /// Gets or sets the license context to fall back on.
    /// </summary>
    /// <value>The license context to fall back on.</value>
    public Torsavex.Licensing.ILicenseContext FallbackContext
    {
        get
        {
            return fallbackContext;
        }
        set
        {
            fallbackContext = value;
        }
    }

    /// <summary>
    /// Gets or sets the settings configuration for the license context.
    /// </summary>
    /// <remarks>If the fallback context has been specified (i.e. it is not null), the fallback context's settings configuration will override this one.</remarks>
    public Torsavex.Licensing.ContextSettings Settings
    {
        get
        {
            // While a fallback is set, its settings are returned and the local settings are
            // hidden, though a setter still stores them for use once the fallback is cleared.
            if (fallbackContext != null)
            {
                return fallbackContext.Settings;
            }
            return settings;
        }
        set
        {
            settings = value;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Gets the service object of the specified type.
    /// </summary>
    /// <param name="serviceType">An object that specifies the type of service object to get.</param>
    /// <returns>A service object of type serviceType, or <b>null</b> if there is no service object of type serviceType.</returns>
    public object GetService(global::System.Type serviceType)
    {
        // The underlying context is asked first, and the fallback is consulted only when it
        // returns null.
        var service = licenseContext.GetService(serviceType);
        if (service != null)
        {
            return service;
        }
        else if (FallbackContext != null)
        {
            return FallbackContext.GetService(serviceType);
        }
        return null;
    }

    /// <summary>
    /// Returns a saved license key for the specified type, contained within the license context.
    /// </summary>
    /// <param name="type">A type associated with a license key previously saved.</param>
    /// <returns>A saved license key, or <b>null</b> if no license key was previously saved.</returns>
    public string LoadLicenseKey(global::System.Type type)
    {
        // Null is passed as the resource assembly, so the lookup is left to the underlying
        // context's default behaviour.
        return licenseContext.GetSavedLicenseKey(type, null);
    }

    /// <summary>
    /// Saves the specified license key for the specified type within the license context.
    /// </summary>
    /// <param name="type">The type associated with the specified license key.</param>
    /// <param name="key">A license key to be saved.</param>
    public void SaveLicenseKey(global::System.Type type, string key)
    {
        // The key is stored only in the underlying context and is never passed on to the fallback
        // context.
        licenseContext.SetSavedLicenseKey(type, key);
    }

    #endregion
}
