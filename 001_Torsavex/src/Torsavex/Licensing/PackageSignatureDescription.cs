using System.Security.Cryptography;

namespace Torsavex.Licensing
{
    internal sealed class PackageSignatureDescription : SignatureDescription
    {
        public PackageSignatureDescription()
        {
            KeyAlgorithm = StringTable.Get(28167);
            DigestAlgorithm = "SHA512";
            base.FormatterAlgorithm = typeof(RSAPKCS1SignatureFormatter).FullName;
            base.DeformatterAlgorithm = typeof(RSAPKCS1SignatureDeformatter).FullName;
        }

        /// <summary>
        /// Returns an AsymmetricSignatureDeformatter object that can be used to verify a digital signature.
        /// </summary>
        /// <param name="key">Key to use with created AsymmetricSignatureDeformatter</param>
        /// <returns>AsymmetricSignatureDeformatter object</returns>
        public override AsymmetricSignatureDeformatter CreateDeformatter(AsymmetricAlgorithm key)
        {
            // The deformatter is created by name from DeformatterAlgorithm, so changing that
            // property changes the type returned here; the cast throws if the name resolves to a
            // non-deformatter.
            var df = (AsymmetricSignatureDeformatter)CryptoConfig.CreateFromName(DeformatterAlgorithm);
            df.SetKey(key);
            // The deformatter is told SHA512 explicitly, matching DigestAlgorithm, even though
            // CreateDigest returns PackageDigest rather than the framework SHA512.
            df.SetHashAlgorithm("SHA512");
            return df;
        }

        /// <summary>
        /// Returns an AsymmetricSignatureFormatter object that is used to create a digital signature.
        /// </summary>
        /// <param name="key">Key to use with created AsymmetricSignatureFormatter</param>
        /// <returns>AsymmetricSignatureFormatter object</returns>
        public override AsymmetricSignatureFormatter CreateFormatter(AsymmetricAlgorithm key)
        {
            // The formatter keeps the base behaviour, which also resolves FormatterAlgorithm and
            // uses DigestAlgorithm for its hash.
            var fmt = base.CreateFormatter(key);
            return fmt;
        }

        /// <summary>
        /// Returns a hash algorithm object that is used in creating the digital signature.
        /// </summary>
        /// <returns>Hash algorithm object</returns>
        public override HashAlgorithm CreateDigest()
        {
            return new PackageDigest();
        }
    }
}
