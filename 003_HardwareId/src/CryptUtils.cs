/*
 * Exposes platform and license details as read-only properties, forwarding platform queries to a
 * lazily created Win32PlatformInfo and license queries to static LicenseInfo members. The Platform
 * property builds its object on first access, so reading IsSupported or OSVersion triggers that
 * creation.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

internal sealed class CryptUtils : SysInfo
{
    private PlatformInfo myPlatform;

    public bool IsSupported
    {
        get
        {
            return Platform.IsSupported;
        }
    }

    public string OSVersion
    {
        get
        {
            return Platform.OSVersion;
        }
    }

    public bool IsExpired
    {
        get
        {
            return LicenseInfo.IsExpired(null);
        }
    }

    public string ExpireDate
    {
        get
        {
            return LicenseInfo.ExpireDate;
        }
    }

    public string ValidUntil
    {
        get
        {
            return LicenseInfo.ExpireDate;
        }
    }

    public int Edition
    {
        get
        {
            return LicenseInfo.Edition;
        }
    }

    public string Version
    {
        get
        {
            return LicenseInfo.Version;
        }
    }

    /// <summary>
    /// 64 Bit Process detection, returns TRUE if the process is executing as 64 bit process
    /// </summary>
    public bool Is64BitProcess
    {
        get
        {
            return Environment.Is64BitProcess;
        }
    }

    internal PlatformInfo Platform
    {
        get
        {
            if (myPlatform == null)
            {
                // CompareExchange stores the new object only while the field is still null, so
                // racing threads may each construct one, but only the first stored is kept and
                // returned to all callers.
                Interlocked.CompareExchange<PlatformInfo>(ref myPlatform, new Win32PlatformInfo(), null);
            }

            return myPlatform;
        }
    }

    public string GetProductName(ProductInfo product)
    {
        if (product != null)
        {
            return product.Name;
        }

        // A null product yields an empty string rather than an exception.
        return string.Empty;
    }
}
