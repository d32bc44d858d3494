/*
 * Loads an RSA key in one of three ways: from a named key container, from a key file, or from a
 * .p12 file whose certificate is found through the native crypt32 PFX import functions. For a .p12
 * file, LoadRsaProvider calls ImportPfx. ImportPfx imports the file into a temporary certificate
 * store and keeps the first certificate that has a readable key-provider property, together with
 * that property's container and provider details. Dispose then uses those details to clear the key
 * container.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;
using System.IO;

internal sealed class PfxCertificateLoader :
    IDisposable
{
    /// <summary>
    /// Set only by ImportPfx, and null until a .p12 load finds a certificate with a readable
    /// key-provider property.
    /// </summary>
    private X509Certificate2 certificate;
    /// <summary>
    /// The container, provider name and provider type all come from the same certificate's provider
    /// info, and they are what Dispose passes to RsaKeyHelper.ClearKeyContainer.
    /// </summary>
    private string containerName;
    private string providerName;
    private uint providerType;
    private uint keySpec;
    /// <summary>
    /// Non-null only after the .p12 branch of LoadRsaProvider, and Dispose takes it as the sign
    /// that a container must be cleared.
    /// </summary>
    private RSACryptoServiceProvider rsaProvider;

    /// <summary>
    /// Filled from unmanaged memory by Marshal.PtrToStructure, so field order and types must keep
    /// the native layout. The strings arrive as wide-character pointers.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct KeyProviderInfo
    {
        [MarshalAs(UnmanagedType.LPWStr)]
        public string ContainerName;

        [MarshalAs(UnmanagedType.LPWStr)]
        public string ProviderName;

        public uint ProviderType;

        public uint Flags;

        public uint ProvParamCount;

        public IntPtr ProvParams;

        public uint KeySpec;
    }

    /// <summary>
    /// A length-and-pointer pair passed by reference to PFXIsPFXBlob and PFXImportCertStore. Data
    /// points at unmanaged memory that ImportPfx allocates and frees.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct DataBlob
    {
        public int Size;
        public IntPtr Data;
    }

    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern bool CertCloseStore(IntPtr store, uint flags);

    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern bool CertFreeCertificateContext(IntPtr certContext);

    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern IntPtr CertEnumCertificatesInStore(IntPtr store, IntPtr previousContext);

    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern bool CertGetCertificateContextProperty(IntPtr certContext, uint propertyId, IntPtr data, ref uint dataSize);

    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern IntPtr PFXImportCertStore(ref DataBlob pfx, IntPtr password, uint flags);

    [DllImport("crypt32.dll", SetLastError = true)]
    public static extern bool PFXIsPFXBlob(ref DataBlob pfx);

    /// <summary>
    /// Passes false, so finalization never clears the key container; only an explicit Dispose does.
    /// </summary>
    ~PfxCertificateLoader()
    {
        Dispose(false);
    }

    public void Dispose()
    {
        GC.SuppressFinalize(this);
        Dispose(true);
    }

    private void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (((rsaProvider != null)))
            {
                RsaKeyHelper.ClearKeyContainer(ContainerName, ProviderName, (int)ProviderType);
            }
        }
    }

    public string ContainerName
    {
        get
        {
            return containerName;
        }
    }

    public string ProviderName
    {
        get
        {
            return providerName;
        }
    }

    public uint ProviderType
    {
        get
        {
            return providerType;
        }
    }

    public X509Certificate2 Certificate
    {
        get
        {
            return certificate;
        }
    }

    /// <summary>
    /// A non-empty keyContainer wins, and path and password are then ignored. Otherwise path must
    /// be non-empty. Only a .p12 extension, compared case-insensitively, goes through ImportPfx and
    /// requires a non-null password; every other extension goes to RsaKeyHelper.LoadKeyFile. Only
    /// the .p12 branch sets rsaProvider.
    /// </summary>
    public RSACryptoServiceProvider LoadRsaProvider(string path, string keyContainer, SecureString password)
    {
        if (string.IsNullOrEmpty(keyContainer))
        {
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("Invalid file path to the certificate");
            }
            if ((Path.GetExtension(path).Equals(".p12", StringComparison.OrdinalIgnoreCase)))
            {
                if (((password != null)))
                {
                    ImportPfx(path, password);
                    // The private key of the certificate chosen by ImportPfx is cast to
                    // RSACryptoServiceProvider, so a key of another type throws
                    // InvalidCastException here.
                    rsaProvider = (RSACryptoServiceProvider)Certificate.PrivateKey;
                    return rsaProvider;
                }
                throw new ArgumentException("Invalid certificate password");
            }
            return RsaKeyHelper.LoadKeyFile(path);
        }
        return RsaKeyHelper.OpenKeyContainer(keyContainer);
    }

    private void ImportPfx(string path, SecureString password)
    {
        DataBlob blob = default(DataBlob);
        byte[] data = RsaKeyHelper.ReadKeyBytes(path);
        blob.Size = data.Length;
        // The file bytes are copied into unmanaged memory because the native calls take a pointer
        // rather than a managed array.
        blob.Data = Marshal.AllocHGlobal(data.Length);
        Marshal.Copy(data, 0, blob.Data, data.Length);
        if (!PFXIsPFXBlob(ref blob))
        {
            throw new InvalidOperationException(string.Format("Invalid cerificate {0}", path));
        }

        // The password is decrypted into unmanaged Unicode memory only for the import. The finally
        // block zeroes and frees it, and frees the PFX copy, whether or not the import succeeds.
        IntPtr passwordPtr = Marshal.SecureStringToCoTaskMemUnicode(password);
        IntPtr store = IntPtr.Zero;
        try
        {
            store = PFXImportCertStore(ref blob, passwordPtr, 4097);
            if (store == IntPtr.Zero)
            {
                throw new System.ComponentModel.Win32Exception(Marshal.GetLastWin32Error());
            }
        }
        finally
        {
            Marshal.FreeHGlobal(blob.Data);
            Marshal.ZeroFreeCoTaskMemUnicode(passwordPtr);
        }

        IntPtr certContext = IntPtr.Zero;
        try
        {
            // Passing the previous context back continues the enumeration. The loop ends with a
            // zero context once the store runs out, so the finally block then only closes the
            // store.
            while ((certContext = CertEnumCertificatesInStore(store, certContext)) != IntPtr.Zero)
            {
                KeyProviderInfo providerInfo;
                uint size = 0;
                // The first call, with a null buffer, only asks for the needed size. Certificates
                // without the property fail here and are skipped.
                if (CertGetCertificateContextProperty(certContext, 2, IntPtr.Zero, ref size))
                {
                    IntPtr buffer = Marshal.AllocHGlobal(((int)(size)));
                    try
                    {
                        if (CertGetCertificateContextProperty(certContext, 2, buffer, ref size))
                        {
                            providerInfo = ((KeyProviderInfo)Marshal.PtrToStructure(buffer, typeof(KeyProviderInfo)));
                            containerName = providerInfo.ContainerName;
                            providerName = providerInfo.ProviderName;
                            providerType = providerInfo.ProviderType;
                            keySpec = providerInfo.KeySpec;
                            // The first certificate whose property read succeeds fills every field
                            // and ends the search. If no certificate succeeds, the fields keep
                            // their previous values.
                            certificate = new X509Certificate2(certContext);
                            return;
                        }
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(buffer);
                    }
                }
            }
        }
        finally
        {
            // Runs on both return and exception: it releases the context still held when the
            // search stopped early, and closes the store that was opened.
            if (certContext != IntPtr.Zero)
            {
                CertFreeCertificateContext(certContext);
            }
            if (store != IntPtr.Zero)
            {
                CertCloseStore(store, 0);
            }
        }
    }
}
