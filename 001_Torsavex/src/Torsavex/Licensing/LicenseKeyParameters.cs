using System;
using System.IO;
using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Holds the RSA key parameters used to validate licenses.
    /// </summary>
    internal sealed partial class LicenseKeyParameters
    {
        /// <summary>
        /// Loads parameters from key contents.
        /// </summary>
        /// <param name="keyContents">Public XML key contents.</param>
        /// <returns>A <see cref="LicenseKeyParameters"/> object.</returns>
        public static LicenseKeyParameters Load(string keyContents)
        {
            // Any exception from parsing, whatever its type, surfaces as one
            // InvalidOperationException, with the cause kept as the inner exception.
            try
            {
                return Parse(keyContents);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("The specified license data was not valid.", ex);
            }
        }
        /// <summary>
        /// Loads specified RSA parameters into the class.
        /// </summary>
        /// <param name="args">Arguments to copy from.</param>
        public LicenseKeyParameters(RSAParameters args)
        {
            ImportParameters(args);
        }
        /// <summary>
        /// Loads a public key from the specified file.
        /// </summary>
        /// <param name="fileName">File to load from.</param>
        public LicenseKeyParameters(string fileName)
        {
            // The stream is disposed once reading ends, even if ReadFrom throws; the reader itself
            // is never disposed.
            using (FileStream fileStream = File.OpenRead(fileName))
                ReadFrom(new BinaryReader(fileStream));
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseKeyParameters"/> class.
        /// </summary>
        public LicenseKeyParameters()
        {
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="LicenseKeyParameters"/> class from key data.
        /// </summary>
        public LicenseKeyParameters(byte[] keyData)
        {
            // Reading happens in memory; a null array makes the MemoryStream constructor throw.
            ReadFrom(new BinaryReader(new MemoryStream(keyData)));
        }
        /// <summary>
        /// All key parts start null, so the parameterless constructor leaves an instance with no
        /// key material loaded.
        /// </summary>
        byte[] modulus = null;
        byte[] exponent = null;
        byte[] p = null;
        byte[] q = null;
        byte[] dp = null;
        byte[] dq = null;
        byte[] inverseQ = null;
        byte[] d = null;
        byte[] reserved = null;
    }

}
