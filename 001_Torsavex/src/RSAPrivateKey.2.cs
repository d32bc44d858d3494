/*
 * Loads an RSA private key from a PFX file or bytes, a raw private key blob file or bytes, or a
 * named machine key container, and turns it into an RSA provider. Every source ends in
 * DeserializeRSAPrivateKey, which fills the key-component fields from a private key blob, whether
 * the blob is read directly or produced by ExportCspBlob(true).
 * GetPrivateCryptoProviderForRSAPrivateKey then copies those fields into RSAParameters and imports
 * them, so it needs a successful deserialization first.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

sealed class RSAPrivateKey {
  byte[] keyHex;
  
  byte[] keyID;
  
  byte[] keyPhex;
  
  byte[] keyQhex;
  
  byte[] keyDphex;
  
  byte[] keyDqhex;
  
  byte[] keyQinvhex;
  
  byte[] keyDhex;
  
  byte[] keyExponent;

  /// <summary>
  /// A null or empty provider name selects the file path route. Any failure, including a missing
  /// container, is wrapped in InvalidOperationException, while an empty path returns null rather
  /// than throwing.
  /// </summary>
  public static RSAPrivateKey Load(string rsaProviderName, string path, string pfxFilePassword) {
    try {
      if (string.IsNullOrEmpty(rsaProviderName))
        return RSAPrivateKey.FromPublicPfxFile(path, pfxFilePassword);
      return RSAPrivateKey.FromRSACryptoServiceProvider(rsaProviderName);
    } catch (Exception ex) {
      throw new InvalidOperationException("Error while loading the private key", ex);
    }
  }

  public static RSAPrivateKey FromPublicPfxFile(byte[] bytes, string pfxFilePassword) {
    if (bytes == null || bytes.Length == 0)
      return (RSAPrivateKey) null;
    // Without a password the bytes are taken as a raw private key blob rather than as a PFX.
    if (pfxFilePassword == null)
      return new RSAPrivateKey(bytes);
    // Exportable is required so that ExportCspBlob(true) below may include the private parameters.
    X509Certificate2 x509Certificate2 = new X509Certificate2(bytes, pfxFilePassword, X509KeyStorageFlags.Exportable);
    // The cast yields null when the certificate has no private key or its key is not a CSP-backed
    // RSA key, and that case throws.
    RSACryptoServiceProvider rsaCryptoServiceProvider = x509Certificate2.PrivateKey as RSACryptoServiceProvider;
    if (rsaCryptoServiceProvider == null) {
      throw new ArgumentException("The certificate is not RSA", "rsaCertificate");
    }
    return new RSAPrivateKey(rsaCryptoServiceProvider.ExportCspBlob(true));
  }

  public static RSAPrivateKey FromPublicPfxFile(string path, string pfxFilePassword) {
    if (string.IsNullOrEmpty(path))
      return (RSAPrivateKey) null;
    if (pfxFilePassword != null) {
      X509Certificate2 x509Certificate2 = new X509Certificate2(path, pfxFilePassword, X509KeyStorageFlags.Exportable);
      RSACryptoServiceProvider rsaCryptoServiceProvider = x509Certificate2.PrivateKey as RSACryptoServiceProvider;
      if (rsaCryptoServiceProvider == null) {
        throw new ArgumentException("The certificate is not RSA", "rsaCertificate");
      }
      return new RSAPrivateKey(rsaCryptoServiceProvider.ExportCspBlob(true));
    }
    // A null password means the path names a raw private key blob file.
    return new RSAPrivateKey(path);
  }

  public static RSAPrivateKey FromRSACryptoServiceProvider(string rsaProviderName) {
    if (rsaProviderName == null)
      return (RSAPrivateKey) null;
    return new RSAPrivateKey(RSAPrivateKey.New_RSA_CryptoService_Provider(rsaProviderName).ExportCspBlob(true));
  }

  private static RSACryptoServiceProvider New_RSA_CryptoService_Provider(string keyStoreName) {
    // UseExistingKey makes construction fail rather than create a new key when the named container
    // does not exist; UseMachineKeyStore looks the container up in the machine store instead of
    // the user's.
    return new RSACryptoServiceProvider(new CspParameters(1) { Flags = CspProviderFlags.UseExistingKey | CspProviderFlags.UseMachineKeyStore, KeyContainerName = keyStoreName, KeyNumber = 2 });
  }

  public RSAPrivateKey() {
  }

  public RSAPrivateKey(byte[] dataBlock) {
    this.DeserializeRSAPrivateKey(new BinaryReader(new MemoryStream(dataBlock)));
  }

  public RSAPrivateKey(string pvkFilePath) {
    FileStream stream = File.OpenRead(pvkFilePath);
    try {
      this.DeserializeRSAPrivateKey(new BinaryReader(stream));
    }
    finally {
      if (stream != null)
        stream.Dispose();
    }
  }

  /// <summary>
  /// Unlike the public blob, there is no prefix, so the reader must start at the blob header.
  /// Fields read before a failure stay assigned.
  /// </summary>
  public void DeserializeRSAPrivateKey(BinaryReader pvkReader) {
    try {
      this.keyID = null;
      if (pvkReader.ReadByte() != 7)
        throw new InvalidOperationException("Invalid blob type");
      if (pvkReader.ReadByte() != 2)
        throw new InvalidOperationException("Version not Supported");
      pvkReader.ReadUInt16();
      uint keyAlg = pvkReader.ReadUInt32();
      // Two algorithm values are accepted here, unlike the single value required for public keys.
      if (keyAlg != 9216U && keyAlg != 41984U)
        throw new InvalidOperationException("Wrong Magic value");
      if (pvkReader.ReadUInt32() != 843141970U)
        throw new InvalidOperationException("Not an RSA private key");
      uint num2 = pvkReader.ReadUInt32();
      this.keyExponent = ArrayUtil.ReadAndReverse(pvkReader, 4);
      int CountBytes = (int) (num2 / 8U);
      // Prime-sized components are half the modulus length. For 2048 bits that is 256 bytes each
      // for the modulus and D, and 128 each for P, Q, DP, DQ and InverseQ, or 1172 bytes in all
      // with the 20 header bytes.
      int num3 = (int) (num2 / 16U);
      this.keyHex = ArrayUtil.ReadAndReverse(pvkReader, CountBytes);
      this.keyPhex = ArrayUtil.ReadAndReverse(pvkReader, num3);
      this.keyQhex = ArrayUtil.ReadAndReverse(pvkReader, num3);
      this.keyDphex = ArrayUtil.ReadAndReverse(pvkReader, num3);
      this.keyDqhex = ArrayUtil.ReadAndReverse(pvkReader, num3);
      this.keyQinvhex = ArrayUtil.ReadAndReverse(pvkReader, num3);
      this.keyDhex = ArrayUtil.ReadAndReverse(pvkReader, CountBytes);
    } catch (IOException ex) {
      throw new InvalidOperationException("Error while parsing", ex);
    }
  }

  public RSA GetPrivateCryptoProviderForRSAPrivateKey() {
    RSAParameters parameters = new RSAParameters();
    parameters.Exponent = this.keyExponent;
    parameters.D = this.keyDhex;
    parameters.DP = this.keyDphex;
    parameters.DQ = this.keyDqhex;
    parameters.InverseQ = this.keyQinvhex;
    parameters.Modulus = this.keyHex;
    parameters.P = this.keyPhex;
    parameters.Q = this.keyQhex;
    // The caller owns the returned provider and must dispose it. If ImportParameters rejects the
    // values, for example null fields from an instance that was never deserialized, the provider
    // is disposed before the exception is rethrown.
    RSACryptoServiceProvider cryptoServiceProvider = new RSACryptoServiceProvider();
    try {
      cryptoServiceProvider.ImportParameters(parameters);
      return (RSA) cryptoServiceProvider;
    }
    catch {
      ((IDisposable)cryptoServiceProvider).Dispose();
      throw;
    }
  }
}
