/*
 * Declares crypt32 functions for certificate stores and PFX blobs, with DataBlob and ProviderInfo
 * structs for marshaling. It exposes a certificate, file and provider names and an RSA provider.
 * Apart from Certificate, which reads its field directly, every member, including the static
 * constructor and both Dispose overloads, forwards to Dispatcher2.Invoke with a key string and an
 * argument array. For instance members that array starts with the instance.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography.X509Certificates;
using System.Security.Cryptography;
using System.Security;

sealed internal class CertificateStore : IDisposable
{
    #region Private Properties

    private static uint _storeFlags;
    private X509Certificate2 _keyStoneX509;
    private string _privateKeyFilename;
    private string _publicKeyFilename;
    private uint _numberOfPublicKeys;
    private uint _keySpec;
    private RSACryptoServiceProvider _provider;
    #endregion Private Properties

    #region PInvoke

    /// <summary>
    /// SetLastError lets callers read the Win32 error with Marshal.GetLastWin32Error after a false
    /// or zero return.
    /// </summary>
    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern bool CertCloseStore(IntPtr hCertStore, uint dwFlags);
    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern bool CertFreeCertificateContext(IntPtr pCertContext);
    /// <summary>
    /// Start with IntPtr.Zero as the previous context; each call releases the context it is given,
    /// so that one must not also go to CertFreeCertificateContext, and IntPtr.Zero marks the end.
    /// </summary>
    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern IntPtr CertEnumCertificatesInStore(IntPtr hCertStore, IntPtr pPrevCertContext);

    /// <summary>
    /// Called first with pvData as IntPtr.Zero, it writes the needed size to pcbData; a second call
    /// with a buffer of that size gets the data.
    /// </summary>
    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern bool CertGetCertificateContextProperty(IntPtr pCertContext, uint dwPropId, IntPtr pvData, ref uint pcbData);

    #endregion

    #region NATIVE METHODS
    /// <summary>
    /// Returns a store handle, to be closed with CertCloseStore, or IntPtr.Zero on failure; the
    /// password is a pointer to a UTF-16 string, not a managed string.
    /// </summary>
    [DllImport("crypt32.dll", SetLastError = true)]
    static public extern IntPtr PFXImportCertStore(
    ref DataBlob pPfx,
    IntPtr szPassword,
    uint dwFlags);

    [DllImport("crypt32.dll", SetLastError = true)]
    static public extern bool PFXIsPFXBlob(
        ref DataBlob pPfx);

    public struct ProviderInfo
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ContainerName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ProviderName;
        public uint ProviderType;
        public uint Flags;
        public uint KeySpec;
        public IntPtr ProviderHandle;
        public uint ProviderVersion;
    };

    /// <summary>
    /// Byte count then pointer, the layout of CRYPT_DATA_BLOB; Data must point to memory that stays
    /// put during the call.
    /// </summary>
    public struct DataBlob
    {
        public int Size;
        public IntPtr Data;
    }
    #endregion NATIVE METHODS

    #region Public Properties

    public string PrivateKeyFilename
    {
        get
        {
            return (string)Dispatcher2.Invoke("\uE13E", new object[] { this });
        }
    }

    public string ProviderName
    {
        get
        {
            return (string)Dispatcher2.Invoke("\uE13F", new object[] { this });
        }
    }

    /// <summary>
    /// The number of public keys in the store
    /// </summary>
    public uint NumberOfPublicKeys
    {
        get
        {
            return (uint)Dispatcher2.Invoke("\uE140", new object[] { this });
        }
    }

    public X509Certificate2 Certificate
    {
        get
        {
            // Reads the field directly, so it is null until something assigns _keyStoneX509.
            return this._keyStoneX509;
        }
    }
    #endregion Public Properties

    #region Constructors

    public CertificateStore()
    {
    }

    static CertificateStore()
    {
        Dispatcher2.Invoke("\uE144", new object[0]);
    }
    #endregion Constructors

    #region Public Methods
    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    public void Dispose()
    {
        Dispatcher2.Invoke("\uE13C", new object[] { this });
    }

    public RSACryptoServiceProvider CreateProvider(
        string filename,
        string providerName,
        SecureString securePassword)
    {
        // A null result passes the cast; any other result that is not an RSACryptoServiceProvider
        // throws InvalidCastException.
        return (RSACryptoServiceProvider)Dispatcher2.Invoke("\uE142", new object[] { this, filename, providerName, securePassword });
    }
    #endregion Public Methods

    #region Private Methods

    private void Dispose(bool disposing)
    {
        Dispatcher2.Invoke("\uE13D", new object[] { this, disposing });
    }

    private void LoadCertificateStore(string filename, SecureString securePassword)
    {
        Dispatcher2.Invoke("\uE143", new object[] { this, filename, securePassword });
    }
    #endregion Private Methods
}
