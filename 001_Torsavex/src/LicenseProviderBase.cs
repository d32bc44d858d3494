/*
 * Abstract base for license providers. Subclasses implement GetLicense, and ResolveProvider
 * returns a provider chosen from the license string. RSA provider lookup and signature checking
 * are protected, so only subclasses call them, and both forward to Dispatcher2.Invoke with the
 * instance first. Each provider owns its own _publicKeys dictionary, which starts empty.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using Torsavex.Licensing;
using LicenseContext = System.ComponentModel.LicenseContext;

abstract class LicenseProviderBase
{
    /// <summary>
    /// Each concrete provider supplies this, and callers obtain one through ResolveProvider.
    /// </summary>
    public abstract ILicense GetLicense(string licenseHost, LicenseContext context, Type type, object instance);
    public static LicenseProviderBase ResolveProvider(string license)
    {
        return (LicenseProviderBase)Dispatcher2.Invoke("\uE209", new object[] { license });
    }
    private static bool IsNullOrEmpty(string value)
    {
        return (bool)Dispatcher2.Invoke("\uE20A", new object[] { value });
    }
    protected RSACryptoServiceProvider GetRsaProvider(Type type)
    {
        return (RSACryptoServiceProvider)Dispatcher2.Invoke("\uE20B", new object[] { this, type });
    }
    /// <summary>
    /// The signature, signing input and key are passed in that order, after the instance.
    /// </summary>
    protected bool VerifySignature(byte[] signature, byte[] signingInput, RSA key)
    {
        return (bool)Dispatcher2.Invoke("\uE20C", new object[] { this, signature, signingInput, key });
    }
    /// <summary>
    /// The field initializer runs before the base constructor body, so the dictionary exists for
    /// any subclass code.
    /// </summary>
    private Dictionary<string, RSACryptoServiceProvider> _publicKeys = new Dictionary<string, RSACryptoServiceProvider>();
    protected LicenseProviderBase()
    {
    }
}
