/*
 * Signs and verifies license data with ECDSA over a SHA-1 hash, packs key pairs into a small
 * binary layout, and turns validation outcomes into status codes and exceptions. LicenseKeySigner
 * holds the curve parameters that Sign and Verify use, and DecodeKeyPair replaces them with the
 * curve named in the decoded data. Sign draws its nonce from a FixedRandom filled from NonceSeed,
 * checks the resulting r against the stored SignatureR and returns only s, and Verify rebuilds r
 * from that same SignatureR. LicenseError wraps an integer code that GetStatus maps to a
 * LicenseStatus, and LicenseErrors keeps shared instances for the codes that carry no extra
 * detail. StringLicenseProvider runs a StringLicenseManager and reports to a validation tracker
 * when one is registered.
 */
using System;
using System.IO;
using System.Linq;

namespace Torsavex.Licensing
{
    internal sealed class LicenseKeySigner
    {
        /// <summary>
        /// Passed to the key generator in GenerateKeyPair; signing does not use it.
        /// </summary>
        private RandomSource random;
        /// <summary>
        /// Supplies the curve, domain parameters, nonce seed and expected r value; DecodeKeyPair
        /// can overwrite it.
        /// </summary>
        private CurveParameters parameters;

        public CurveParameters Parameters => parameters;

        public LicenseKeySigner(CurveParameters parameters)
        {
            random = new RandomSource();
            this.parameters = parameters;
        }

        /// <summary>
        /// Layout: int16 key size, int32 public key length, public key bytes, then an int32 length
        /// and the private key bytes only when PrivateKey is non-empty. Example: a public key that
        /// decodes to 49 bytes with no private key gives 2 + 4 + 49 = 55 bytes.
        /// </summary>
        public byte[] EncodeKeyPair(KeyPairText keyPair)
        {
            Base32Encoding encoding = null;
            byte[] publicKey = null;

            MemoryStream ms = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(ms);

            try
            {
                writer.Write((short)parameters.KeySize);

                encoding = new Base32Encoding();
                publicKey = encoding.Decode(keyPair.PublicKey);

                writer.Write(publicKey.Length);
                writer.Write(publicKey);

                if (!string.IsNullOrEmpty(keyPair.PrivateKey))
                {
                    byte[] privateKey = encoding.Decode(keyPair.PrivateKey);

                    writer.Write(privateKey.Length);
                    writer.Write(privateKey);
                }
            }
            finally
            {
                // Disposing the writer also closes the MemoryStream, but ToArray still returns its
                // contents after close.
                writer?.Dispose();
            }

            return ms.ToArray();
        }

        /// <summary>
        /// Reads the layout written by EncodeKeyPair and returns both keys as Base32 text again;
        /// the private key stays null when nothing follows the public key.
        /// </summary>
        public KeyPairText DecodeKeyPair(byte[] data)
        {
            KeyPairText result = default(KeyPairText);

            MemoryStream ms = new MemoryStream(data);
            BinaryReader reader = new BinaryReader(ms);

            try
            {
                var keySize = (Torsavex.Licensing.ECDsaKeySize)reader.ReadInt16();
                // Side effect: the signer switches to the curve stored in the data, so Sign and
                // Verify called afterwards use that curve.
                parameters = CurveParametersFactory.FromKeySize(keySize);

                int publicLength = reader.ReadInt32();
                byte[] publicKey = new byte[publicLength];
                reader.Read(publicKey, 0, publicLength);

                var encoding = new Base32Encoding();

                result.PublicKey = encoding.Encode(publicKey);

                // The private-key section is optional, so its presence is inferred from whether
                // unread bytes remain.
                if (ms.Position < data.Length)
                {
                    int privateLength = reader.ReadInt32();
                    byte[] privateKey = new byte[privateLength];
                    reader.Read(privateKey, 0, privateLength);

                    result.PrivateKey = encoding.Encode(privateKey);
                }
            }
            finally
            {
                reader?.Dispose();
            }

            return result;
        }

        /// <summary>
        /// Generates a fresh pair on the current curve; the private scalar D is stored as unsigned
        /// big-endian bytes and the public point Q in its encoded point form, both as Base32.
        /// </summary>
        public KeyPairText GenerateKeyPair()
        {
            EcKeyPairGenerator generator = new EcKeyPairGenerator();
            EcKeyGenerationParameters generationParameters =
                new EcKeyGenerationParameters(parameters.DomainParameters, random);
            generator.Init(generationParameters);
            AsymmetricKeyPair keyPair = generator.GenerateKeyPair();

            KeyPairText result = default(KeyPairText);
            Base32Encoding encoding = new Base32Encoding();

            EcPrivateKey privateKey = (EcPrivateKey)keyPair.Private;
            result.PrivateKey = encoding.Encode(privateKey.D.ToByteArrayUnsigned());

            EcPublicKey publicKey = (EcPublicKey)keyPair.Public;
            result.PublicKey = encoding.Encode(publicKey.Q.GetEncoded());

            return result;
        }

        /// <summary>
        /// Returns only the s half of the signature; the r half is not returned, because Verify
        /// takes it from parameters.SignatureR.
        /// </summary>
        public byte[] Sign(string privateKeyText, byte[] data)
        {
            if (privateKeyText == null)
                throw new ArgumentNullException(Strings.Get("", 60075));

            if (privateKeyText.Length == 0)
                throw new ArgumentException(Strings.Get("", 60075));

            Base32Encoding encoding = new Base32Encoding();

            EcPrivateKey privateKey = new EcPrivateKey(
                new BigNumber(encoding.Decode(privateKeyText)),
                parameters.DomainParameters);

            // The nonce source is a fixed byte sequence rather than live randomness, so the nonce
            // and therefore r depend only on NonceSeed and the curve.
            RandomSource nonce = FixedRandom.Create(parameters.NonceSeed);

            ParametersWithRandom signingParameters =
                new ParametersWithRandom(privateKey, nonce);

            EcdsaSigner signer = new EcdsaSigner();
            signer.Init(true, signingParameters);

            Sha1Digest digest = new Sha1Digest();
            digest.BlockUpdate(data, 0, data.Length);
            // SHA-1 output is always 20 bytes, which is why the buffer is sized to 20.
            byte[] hash = new byte[20];
            digest.DoFinal(hash, 0);

            BigNumber[] signature = signer.GenerateSignature(hash);

            // Fails with InvalidOperationException when the produced r, in Base32, differs from
            // SignatureR, since a signature whose r disagrees could not be checked by Verify.
            if (encoding.Encode(signature[0].ToByteArrayUnsigned())
                != parameters.SignatureR)
                throw new InvalidOperationException(Strings.Get("", 58676));

            return signature[1].ToByteArrayUnsigned();
        }

        /// <summary>
        /// Checks a signature produced by Sign: the caller supplies only s, and r is decoded from
        /// the configured SignatureR. A null or empty key and a null data or signature array throw
        /// before any decoding.
        /// </summary>
        public bool Verify(string publicKeyText, byte[] data, byte[] signature)
        {
            if (publicKeyText == null)
                throw new ArgumentNullException(Strings.Get("", 58956));

            if (publicKeyText.Length == 0)
                throw new ArgumentException(Strings.Get("", 58956));

            if (data == null)
                throw new ArgumentNullException(Strings.Get("", 58092));

            if (signature == null)
                throw new ArgumentNullException(Strings.Get("", 58444));

            Base32Encoding encoding = new Base32Encoding();

            // The Base32 text must decode to a point encoding the curve accepts, as produced by
            // GenerateKeyPair.
            EcPublicKey publicKey = new EcPublicKey(
                parameters.Curve.DecodePoint(encoding.Decode(publicKeyText)),
                parameters.DomainParameters);

            EcdsaSigner signer = new EcdsaSigner();
            signer.Init(false, publicKey);

            Sha1Digest digest = new Sha1Digest();
            digest.BlockUpdate(data, 0, data.Length);
            byte[] hash = new byte[20];
            digest.DoFinal(hash, 0);

            return signer.VerifySignature(hash,
                new BigNumber(encoding.Decode(parameters.SignatureR)),
                new BigNumber(signature));
        }
    }

    /// <summary>
    /// Serves bytes from a preset buffer in order, so each reader sees a deterministic stream;
    /// position only advances and is never reset.
    /// </summary>
    internal sealed class FixedRandom : RandomSource
    {
        private byte[] data;
        private int position;

        private FixedRandom(byte[] data)
        {
            this.data = data;
        }

        /// <summary>
        /// Concatenates the parts in the given order into one buffer; with no parts the buffer is
        /// empty.
        /// </summary>
        public static FixedRandom Create(params byte[][] parts)
        {
            MemoryStream ms = new MemoryStream();

            for (int i = 0; i < parts.Length; i++)
            {
                try
                {
                    byte[] part = parts[i];
                    ms.Write(part, 0, part.Length);
                }
                catch (IOException)
                {
                    throw new ArgumentException(Strings.Get("", 63638));
                }
            }

            return new FixedRandom(ms.ToArray());
        }

        /// <summary>
        /// Reading past the end of the buffer makes Array.Copy throw an ArgumentException instead
        /// of producing more bytes.
        /// </summary>
        public override void NextBytes(byte[] buffer)
        {
            Array.Copy(data, position, buffer, 0, buffer.Length);
            position += buffer.Length;
        }

        public override void NextBytes(byte[] buffer, int offset, int count)
        {
            Array.Copy(data, position, buffer, offset, count);
            position += count;
        }
    }

    /// <summary>
    /// Pairs an integer code with optional message, restriction details and cause; GetStatus
    /// decides the public status from the code alone.
    /// </summary>
    internal sealed class LicenseError
    {
        private int errorCode;
        private string message;
        private string restrictionId;
        private string restrictionName;
        private Exception exception;

        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        public string RestrictionId
        {
            set { restrictionId = value; }
        }

        public string RestrictionName
        {
            get { return restrictionName; }
            set { restrictionName = value; }
        }

        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }

        /// <summary>
        /// Maps a restriction check to a code: Valid returns the shared Success instance, BadFormat
        /// gives 5, Expired gives 11, Invalid gives 7, and any other result throws. Non-success
        /// cases are new instances because they carry the restriction's id and name.
        /// </summary>
        public static LicenseError FromRestriction
            (Torsavex.Licensing.Restriction restriction,
            Torsavex.Licensing.ValidationResult result)
        {
            if (result == Torsavex.Licensing.ValidationResult.Valid)
                return LicenseErrors.Success;

            LicenseError error;

            switch (result)
            {
                case
            Torsavex.Licensing.ValidationResult.BadFormat:
                    error = new
                        LicenseError(5);
                    break;

                case
            Torsavex.Licensing.ValidationResult.Expired:
                    error = new
                        LicenseError(11);
                    break;

                case
            Torsavex.Licensing.ValidationResult.Invalid:
                    error = new
                        LicenseError(7);
                    break;

                default:
                    throw new
                        ArgumentException
                        (Strings.Get("",
                        58958));
            }

            error.RestrictionId = restriction.Id;

            error.RestrictionName = restriction.Name;

            return error;
        }

        /// <summary>
        /// Code 0 has no case in GetStatus, so an error built here reports InternalError with the
        /// given exception attached.
        /// </summary>
        public static LicenseError FromException
            (Exception exception) =>
            new LicenseError(0)
            {
                Exception = exception
            };

        public LicenseError
            (int errorCode) => this.errorCode = errorCode;

        /// <summary>
        /// A null message becomes an empty string; the exception is built from the same code, and
        /// the restriction name is copied onto the result.
        /// </summary>
        public Torsavex.Licensing.LicenseValidationResult
            ToValidationResult()
        {
            var text = Message;

            if (text == null)
                text = string.Empty;

            var error = ToException();

            return new
                Torsavex.Licensing.LicenseValidationResult
                (text, error)
            {
                Restriction = RestrictionName
            };
        }

        /// <summary>
        /// Code 1 is the one LicenseErrors.Success uses; every other code counts as failure.
        /// </summary>
        internal bool IsSuccess() =>
            errorCode == 1;

        /// <summary>
        /// An explicit inner exception wins over the stored Exception; when neither is set the
        /// exception has no inner cause.
        /// </summary>
        public Exception ToException
            (Exception innerException = null)
        {
            if (innerException != null)
                return new
                    Torsavex.Licensing.TorsavexLicenseException
                    (GetStatus(), innerException);

            if (Exception != null)
                return new
                    Torsavex.Licensing.TorsavexLicenseException
                    (GetStatus(), Exception);

            return new
                Torsavex.Licensing.TorsavexLicenseException
                (GetStatus(), innerException);
        }

        /// <summary>
        /// Codes without a case, such as 0 and 1, fall through to InternalError. Example: code 11
        /// from an expired restriction gives RestrictionExpired.
        /// </summary>
        private Torsavex.Licensing.LicenseStatus
        GetStatus()
        {
            switch (errorCode)
            {
                case 2:
                    return
            Torsavex.Licensing.LicenseStatus.AssemblyNotLicensed;

                case 3:
                    return
            Torsavex.Licensing.LicenseStatus.AssemblyNotSigned;

                case 4:
                    return
            Torsavex.Licensing.LicenseStatus.BadLicenseFormat;

                case 5:
                    return
            Torsavex.Licensing.LicenseStatus.BadRestrictionFormat;

                case 6:
                    return
            Torsavex.Licensing.LicenseStatus.ComponentNotLicensed;

                case 7:
                    return
            Torsavex.Licensing.LicenseStatus.InvalidRestriction;

                case 8:
                    return
            Torsavex.Licensing.LicenseStatus.InvalidSignature;

                case 9:
                    return
            Torsavex.Licensing.LicenseStatus.LicenseExpired;

                case 12:
                    return
            Torsavex.Licensing.LicenseStatus.NoSignature;

                case 10:
                    return
            Torsavex.Licensing.LicenseStatus.NoPublicKey;

                case 11:
                    return
            Torsavex.Licensing.LicenseStatus.RestrictionExpired;

                case 13:
                    return
            Torsavex.Licensing.LicenseStatus.TimeRollback;

                default:
                    return
            Torsavex.Licensing.LicenseStatus.InternalError;
            }
        }
    }

    /// <summary>
    /// Shared instances for the codes that need no restriction detail; codes 5, 7 and 11 come only
    /// from LicenseError.FromRestriction.
    /// </summary>
    internal sealed class LicenseErrors
    {
        public static LicenseError Success;
        public static LicenseError AssemblyNotLicensed;
        public static LicenseError AssemblyNotSigned;
        public static LicenseError BadLicenseFormat;
        public static LicenseError ComponentNotLicensed;
        public static LicenseError InvalidSignature;
        public static LicenseError LicenseExpired;
        public static LicenseError NoPublicKey;
        public static LicenseError NoSignature;
        public static LicenseError TimeRollback;

        /// <summary>
        /// Throws for every code except 1, using the error's stored exception as the cause when one
        /// is set.
        /// </summary>
        public static void ThrowIfFailed
            (LicenseError error)
        {
            if (error.IsSuccess()
                == false)
                throw error.ToException();
        }

        static LicenseErrors()
        {
            Success = new
                LicenseError
                (1);
            AssemblyNotLicensed = new
                LicenseError
                (2);
            AssemblyNotSigned = new
                LicenseError
                (3);
            BadLicenseFormat = new
                LicenseError
                (4);
            ComponentNotLicensed = new
                LicenseError
                (6);
            InvalidSignature = new
                LicenseError
                (8);
            LicenseExpired = new
                LicenseError
                (9);
            NoPublicKey = new
                LicenseError(10);
            NoSignature = new
                LicenseError(12);
            TimeRollback = new
                LicenseError(13);
        }
    }

    internal sealed class StringLicenseProvider :
        LicenseProviderBase
    {
        /// <summary>
        /// Creates a new manager for each call and gives it the caller's context before validating.
        /// </summary>
        public override Torsavex.Licensing.ILicense ValidateLicense(
            string licenseKey,
            Torsavex.Licensing.ILicenseContext context,
            Type type, object instance)
        {
            Torsavex.Licensing.StringLicenseManager
                manager = new
                    Torsavex.Licensing.StringLicenseManager
                    ();

            manager.CurrentContext = context;

            // The tracker is optional; when the service lookup returns null, validation uses the
            // plain license factory.
            ILicenseValidationTracker tracker = (ILicenseValidationTracker)
                Torsavex.Licensing.LicenseServices
                .Current.GetService
                (typeof(ILicenseValidationTracker));

            if (tracker != null)
                return ValidateTracked(manager, tracker,
                    licenseKey, type,
                    instance);

            manager.LicenseFactory =
                this.licenseFactory;

            return manager.Validate(
                licenseKey, type, instance);
        }

        private
        Torsavex.Licensing.ILicense
        ValidateTracked
            (Torsavex.Licensing.StringLicenseManager
            manager, ILicenseValidationTracker tracker,
            string licenseKey, Type type,
            object instance)
        {
            // The id returned here links the factory wrapper and the end or fail callback to this
            // one validation.
            var validationId = tracker.BeginValidation(
                licenseKey);

            // Wrapping the factory lets licenses created during validation carry the validation
            // id.
            manager.LicenseFactory =
                new TrackingLicenseFactory(
                    this.licenseFactory, validationId);

            try
            {
                var license =
                    manager.Validate(
                        licenseKey, type,
                        instance);

                // A null license ends without a tracker callback: neither EndValidation nor
                // FailValidation is called.
                if (license != null)
                    tracker.EndValidation(
                        validationId, license);

                return license;
            }

            catch (Exception ex)
            {
                // The failure is reported to the tracker, and the exception is then rethrown
                // unchanged so callers still see it.
                tracker.FailValidation(
                    validationId, ex);

                throw;
            }
        }
    }
}
