/*
 * Loads an RSA key and certificate from a PFX file and exposes the certificate's issuer, subject
 * and key spec. It declares the crypt32 functions needed to import a PFX blob into a temporary
 * store, walk its certificates, read their properties and release the handles. The constructor is
 * empty. Every other method and property hands this instance and its arguments to
 * CallDispatcher.Invoke and casts the result. The static constructor makes one argument-free
 * dispatcher call before the type is first used.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

internal sealed class CertificateStore : IDisposable {
    /// <summary>
    /// Static, so one value is shared by all instances.
    /// </summary>
    private static uint storeFlags;
    private X509Certificate2 certificate;
    private string issuerName;
    private string subjectName;
    private uint keySpec;
    private uint providerType;
    private RSACryptoServiceProvider rsaProvider;

    /// <summary>
    /// SetLastError on every import lets Marshal.GetLastWin32Error report why a false or zero
    /// result occurred.
    /// </summary>
    [DllImport("crypt32.dll", EntryPoint = "CertCloseStore", SetLastError = true)]
    public static extern bool CertCloseStore(IntPtr storeHandle, uint flags);
    [DllImport("crypt32.dll", EntryPoint = "CertFreeCertificateContext", SetLastError = true)]
    public static extern bool CertFreeCertificateContext(IntPtr certificateContext);
    /// <summary>
    /// Pass IntPtr.Zero first, then the previous context to get the next one. Each call releases
    /// the previous context, and a zero result ends the walk.
    /// </summary>
    [DllImport("crypt32.dll", EntryPoint = "CertEnumCertificatesInStore", SetLastError = true)]
    public static extern IntPtr CertEnumCertificatesInStore(IntPtr storeHandle, IntPtr previousCertificateContext);
    /// <summary>
    /// Called with IntPtr.Zero as data, it only writes the needed buffer size into dataSize, so
    /// callers can allocate and then call again.
    /// </summary>
    [DllImport("crypt32.dll", EntryPoint = "CertGetCertificateContextProperty", SetLastError = true)]
    public static extern bool CertGetCertificateContextProperty(IntPtr certificateContext, uint propertyId, IntPtr data, ref uint dataSize);
    /// <summary>
    /// Returns IntPtr.Zero on failure. A nonzero store handle must later be released with
    /// CertCloseStore.
    /// </summary>
    [DllImport("crypt32.dll", EntryPoint = "PFXImportCertStore", SetLastError = true)]
    public static extern IntPtr PFXImportCertStore(ref DataBlob pfx, IntPtr password, uint flags);
    [DllImport("crypt32.dll", EntryPoint = "PFXIsPFXBlob", SetLastError = true)]
    public static extern bool PFXIsPFXBlob(ref DataBlob pfx);
    /// <summary>
    /// Public Dispose and the private Dispose(bool) overload both forward to the dispatcher under
    /// separate keys.
    /// </summary>
    public void Dispose() {
        CallDispatcher.Invoke("\uE16A", new object[1]{this});
    }
    private void Dispose(bool disposing) {
        CallDispatcher.Invoke("\uE16B", new object[2]{this, disposing});
    }
    public string IssuerName {
        get {
            return (string)CallDispatcher.Invoke("\uE16C", new object[1]{this});
        }
    }
    public string SubjectName {
        get {
            return (string)CallDispatcher.Invoke("\uE16D", new object[1]{this});
        }
    }
    public uint KeySpec {
        get {
            return (uint)CallDispatcher.Invoke("\uE16E", new object[1]{this});
        }
    }
    public X509Certificate2 Certificate {
        get {
            return (X509Certificate2)CallDispatcher.Invoke("\uE16F", new object[1]{this});
        }
    }
    /// <summary>
    /// Returns an RSACryptoServiceProvider, which is IDisposable; nothing shown here disposes it.
    /// </summary>
    public RSACryptoServiceProvider LoadRsaFromPfx(string fileName, string keyContainerName, SecureString password) {
        return (RSACryptoServiceProvider)CallDispatcher.Invoke("\uE170", new object[4]{this, fileName, keyContainerName, password});
    }
    private void ImportPfx(string fileName, SecureString password) {
        CallDispatcher.Invoke("\uE171", new object[3]{this, fileName, password});
    }
    public CertificateStore() {
    }
    static CertificateStore() {
        CallDispatcher.Invoke("\uE172", new object[0]);
    }
    /// <summary>
    /// Marshaled layout of the crypt32 key-provider-info property. Field order and types must not
    /// change, and the two strings are read as UTF-16.
    /// </summary>
    public struct KeyProviderInfo {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ContainerName;
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ProviderName;
        public uint ProviderType;
        public uint Flags;
        public uint ProviderParamCount;
        public IntPtr ProviderParams;
        public uint KeySpec;
    }
    /// <summary>
    /// Byte count followed by a pointer, matching the crypt32 data blob passed by reference to the
    /// PFX functions.
    /// </summary>
    public struct DataBlob {
        public int DataSize;
        public IntPtr DataPointer;
    }
}
