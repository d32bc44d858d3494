using System;
using System.ComponentModel;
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

/// <summary>
/// Provides an ILicenseContext that wraps a System.ComponentModel.LicenseContext.
/// </summary>
internal sealed class LicenseContextAdapter : ILicenseContext, ILicenseServiceProvider
{
    private ILicenseContext fallbackContext;
    private readonly LicenseContext licenseContext;
    private ContextSettings settings;

    /// <summary>Initializes a new instance of the LicenseContextAdapter class.</summary>
    /// <param name="licenseContext">The .NET license context to wrap.</param>
    public LicenseContextAdapter(LicenseContext licenseContext)
    {
        // Validates eagerly, so that later calls can rely on the wrapped context being non-null.
        if (licenseContext == null)
            throw new ArgumentNullException(gaohjexm.ioqrfqfs(41405));
        this.licenseContext = licenseContext;
        // Each adapter starts with its own default settings rather than a shared instance.
        this.settings = new ContextSettings();
    }

    /// <summary>Gets the name of the current context.</summary>
    /// <value>The name of the context.</value>
    public string ContextName
    {
        get => (string)gaohjexx.ioqrfqgq(4335109U, (MethodBase)null, (object)this, (object[])null);
    }

    /// <summary>
    /// Gets or sets a fallback context object that is used when no license was found in the current context.
    /// </summary>
    /// <value>
    /// A fallback context object to be used when no license is available in the current context, or null if no fallback
    /// context is available.
    /// </value>
    public ILicenseContext FallbackContext
    {
        get
        {
            object obj = gaohjexx.ioqrfqgq(4328260U, (MethodBase)null, (object)this, (object[])null);
            return obj != null ? (ILicenseContext)obj : (ILicenseContext)null;
        }
        set => this.fallbackContext = value;
    }

    /// <summary>
    /// Gets or sets settings that configure the general behaviour of the context.
    /// </summary>
    /// <value>A settings instance that configures the general behaviour of the context.</value>
    public ContextSettings Settings
    {
        get => (ContextSettings)gaohjexx.ioqrfqgq(4329154U, (MethodBase)null, (object)this, (object[])null);
        set => this.settings = value;
    }

    /// <summary>
    /// Returns an object representing a service provided by the License object.
    /// </summary>
    /// <returns>
    /// An System.Object that represents a service object, or null if no service object is available.
    /// </returns>
    /// <param name="serviceType">The service type.</param>
    public object GetService(Type serviceType)
    {
        object obj = gaohjexx.ioqrfqgq(4329399U, (MethodBase)null, (object)this, new object[1]
        {
            (object) serviceType
        });
        return obj != null ? (object)obj : (object)null;
    }

    /// <summary>
    /// Returns the license key for the specified component type.
    /// </summary>
    /// <returns>The license key.</returns>
    /// <param name="type">The type of component to retrieve the key for.</param>
    public string LoadLicenseKey(Type type)
    {
        object obj = gaohjexx.ioqrfqgq(4328610U, (MethodBase)null, (object)this, new object[1]
        {
            (object) type
        });
        return obj != null ? (string)obj : (string)null;
    }

    /// <summary>
    /// Stores the specified key for the specified component type within the context.
    /// </summary>
    /// <param name="type">The type of component associated with the key.</param>
    /// <param name="key">The key to store for the component.</param>
    public void SaveLicenseKey(Type type, string key) => gaohjexx.ioqrfqgq(4328832U, (MethodBase) null, (object) this, new object[2]
    {
        (object) type,
        (object) key
    });
}
