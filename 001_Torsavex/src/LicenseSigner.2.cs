using System;
using Torsavex.Licensing;

internal sealed class LicenseSigner {
  /// <summary>
  /// Stores the random source used for key generation.
  /// </summary>
  private RandomBase random;

  /// <summary>
  /// Stores the curve options.
  /// </summary>
  private EcdsaCurve options;

  /// <summary>
  /// Gets the curve options used to sign and verify licenses.
  /// </summary>
  public EcdsaCurve Options {
    get {
      return this.options;
    }
  }

  /// <summary>
  /// Initializes a new instance of the <see cref="LicenseSigner"/> class.
  /// </summary>
  /// <param name="mp">A <see cref="EcdsaCurve"/> object.</param>
  public LicenseSigner(EcdsaCurve mp) {
    this.random = new RandomBase();
    this.options = mp;
  }

  ///<summary>
  /// Generates an ECC key pair.
  ///</summary>
  public LicenseCredentials CreateLicense() {
    LicenseEncoder encoder = new LicenseEncoder();
    LicenseContext2 context = new LicenseContext2(this.options.Parameters, this.random);
    encoder.Init(context);
    LicenseResult pair = encoder.GenerateKeyPair();

    LicenseCredentials credentials = default(LicenseCredentials);
    Base32Encoding base32 = new Base32Encoding();
    LicenseFirstPart privateKey = (LicenseFirstPart)pair.Private;
    credentials.PrivateKey = base32.Encode(privateKey.D.ToByteArray());
    EcPublicKey publicKey = (EcPublicKey)pair.Public;
    credentials.PublicKey = base32.Encode(publicKey.Q.GetEncoded());

    return credentials;
  }

  /// <summary>
  /// Signs a byte array with the specified private key.
  /// </summary>
  /// <param name="privateKey">The Base32 encoded private key.</param>
  /// <param name="plainText">The data to sign.</param>
  /// <returns>The signature.</returns>
  public byte[] SignLicense(string privateKey, byte[] plainText) {
    if (privateKey == null) {
      throw new ArgumentNullException(StringLookup.GetString(string.Empty, 58065));
    }
    int privateKeyLength = privateKey.Length;
    if (privateKeyLength == 0) {
      throw new ArgumentException(StringLookup.GetString(string.Empty, 58065));
    }

    Base32Encoding base32 = new Base32Encoding();
    LicenseFirstPart key = new LicenseFirstPart(new BigNumber(base32.Decode(privateKey)), this.options.Parameters);
    ByteArrayRandom keyRandom = ByteArrayRandom.Concatenate(new byte[][] { this.options.KeyBytes });
    LicenseHasher keyWithRandom = new LicenseHasher(key, keyRandom);

    EcdsaVerifier signer = new EcdsaVerifier();
    signer.Init(true, keyWithRandom);
    DigestAccumulator digest = new DigestAccumulator();
    digest.BlockUpdate(plainText, 0, plainText.Length);
    byte[] hash = new byte[20];
    digest.DoFinal(hash, 0);
    BigNumber[] signature = signer.GenerateSignature(hash);

    if (base32.Encode(signature[0].ToByteArray()) != this.options.Label) {
      throw new InvalidOperationException(StringLookup.GetString(string.Empty, 61347));
    }

    return signature[1].ToByteArray();
  }

  /// <summary>
  /// Verifies a byte array to a signature.
  /// </summary>
  /// <param name="publicKey">The communicating party&#39;s public key.</param>
  /// <param name="data">The data whose authenticity should be verified.</param>
  /// <param name="signature">The signature to verify.</param>
  /// <returns><c>true</c> if the signature is verified, <c>false</c> otherwise.</returns>
  public bool VerifyLicense(string publicKey, byte[] data, byte[] signature) {
    if (publicKey == null) {
      throw new ArgumentNullException(StringLookup.GetString(string.Empty, 63196));
    }
    int publicKeyLength = publicKey.Length;
    if (publicKeyLength == 0) {
      throw new ArgumentException(StringLookup.GetString(string.Empty, 63196));
    }
    if (data == null) {
      throw new ArgumentNullException(StringLookup.GetString(string.Empty, 63221));
    }
    if (signature == null) {
      throw new ArgumentNullException(StringLookup.GetString(string.Empty, 63434));
    }

    Base32Encoding base32 = new Base32Encoding();
    EcPublicKey key = new EcPublicKey(this.options.Header.DecodePoint(base32.Decode(publicKey)), this.options.Parameters);
    EcdsaVerifier verifier = new EcdsaVerifier();
    verifier.Init(false, key);
    DigestAccumulator digest = new DigestAccumulator();
    digest.BlockUpdate(data, 0, data.Length);
    byte[] hash = new byte[20];
    digest.DoFinal(hash, 0);
    return verifier.VerifySignature(hash, new BigNumber(base32.Decode(this.options.Label)), new BigNumber(signature));
  }

}
