using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Implements translation of a string license.
    /// </summary>
    internal sealed class StringLicenseReader : gaohjekb
    {
        #region Fields
        /// <summary>
        /// The factory used to construct actual fields, features, restrictions.
        /// </summary>
        private ILicenseFactory factory;

        /// <summary>
        /// The encoding scheme used to encode the license data.
        /// </summary>
        private IEncoding encoding;

        /// <summary>
        /// Provides signatures for verification of license data.
        /// </summary>
        private ISignatureProvider signatureProvider;

        /// <summary>
        /// The nested licenses if the license data contains any.
        /// </summary>
        private List<ILicense> licenses;

        /// <summary>
        /// The key used to encrypt / decrypt the license data.
        /// </summary>
        private byte[] licenseKey;

        /// <summary>
        /// Key used to generate the signature of the license data.
        /// </summary>
        private byte[] signatureKey;

        /// <summary>
        /// The size of the license mask.
        /// </summary>
        private int maskSize;

        #endregion

        #region Properties
        /// <summary>
        /// Gets the signature provider.
        /// </summary>
        /// <value>The signature provider.</value>
        public ISignatureProvider SignatureProvider
        {
            // The signatureProvider field is never assigned in the shown code. The value comes
            // from the call.
            get { return (ISignatureProvider)gaohjexx.ioqrfqgq(4546820, null, this, null); }
        }

        /// <summary>
        /// Gets the license key used for encryption.
        /// </summary>
        /// <value>The license key.</value>
        public byte[] LicenseKey
        {
            get { return (byte[])gaohjexx.ioqrfqgq(4547739, null, this, null); }
        }

        /// <summary>
        /// Gets the inner key.
        /// </summary>
        /// <value>The inner key.</value>
        public byte[] InnerKey
        {
            get { return (byte[])gaohjexx.ioqrfqgq(4548066, null, this, null); }
        }

        /// <summary>
        /// Gets the signature key.
        /// </summary>
        /// <value>The key.</value>
        public byte[] SignatureKey
        {
            get { return (byte[])gaohjexx.ioqrfqgq(4547893, null, this, null); }
        }

        /// <summary>
        /// Indicates whether this licence has nested licences.
        /// </summary>
        /// <value><c>true</c> if contains nested licenses; otherwise, <c>false</c>.</value>
        public bool HasNestedLicenses
        {
            get { return (bool)gaohjexx.ioqrfqgq(4549266, null, this, null); }
        }

        /// <summary>
        /// Gets or sets the license mask size.
        /// </summary>
        /// <value>The license mask size.</value>
        public int MaskSize
        {
            get { return this.maskSize; }
            set { this.maskSize = value; }
        }

        /// <summary>
        /// Gets a collection of licenses that are associated with this License file.
        /// </summary>
        /// <value>The nested licenses contained in this license.</value>
        public IList<ILicense> Licenses
        {
            get
            {
                return (IList<ILicense>)gaohjexx.ioqrfqgq(4549628,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }

        /// <summary>
        /// Gets a collection of licenses that are associated with this License file.
        /// </summary>
        /// <value>The nested licenses contained in this license.</value>
        IEnumerable<ILicense> gaohjekb.ugpuuftv
        {
            get
            {
                return (IEnumerable<ILicense>)gaohjexx.ioqrfqgq(4548823,
                        MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                        this, null);
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="StringLicenseReader"/> class.
        /// </summary>
        /// <param name="factory">The factory that contains the production capability for this license.</param>
        public StringLicenseReader(ILicenseFactory factory) : this(factory, (IEncoding)null) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="StringLicenseReader"/> class.
        /// </summary>
        /// <param name="factory">The factory that contains the production capability for this license.</param>
        /// <param name="encoding">The encoding to use.</param>
        public StringLicenseReader(ILicenseFactory factory, IEncoding encoding)
        {
            this.encoding = encoding;
            this.factory = factory;
            // The mask size starts at StringLicense.DefaultMaskSize and can later be replaced
            // through MaskSize, for example with a value read from the license.
            this.MaskSize = StringLicense.DefaultMaskSize;

            // The nested list exists from construction and is empty until licenses are extracted.
            // HasNestedLicenses has a list to inspect even before Verify.
            this.licenses = new List<ILicense>();
        }
        #endregion

        #region Methods

        #region VerifyLicense
        /// <summary>
        /// Verifies the license.
        /// </summary>
        /// <param name="license">The license.</param>
        public void Verify(string license)
        {
            // Verification takes the raw license string. Nested extraction, signature lookup and
            // section reading all work on this reader's state, so one reader should verify one
            // license at a time.
            gaohjexx.ioqrfqgq(4548965,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { license });
        }
        #endregion

        #region ExtractLicences
        /// <summary>
        /// Extracts nested licences from the parent's license.
        /// </summary>
        /// <param name="nested">The nested licences.</param>
        /// <param name="license">The license.</param>
        private void ExtractLicenses(List<ILicense> nested, string license)
        {
            // The caller supplies the list to fill, so extraction can target this.licenses or
            // another collection.
            gaohjexx.ioqrfqgq(4550265,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { nested, license });
        }
        #endregion

        #region GetSignature
        /// <summary>
        /// Gets the signature contained in the input <paramref name="license"/>.
        /// </summary>
        /// <param name="license">The license data.</param>
        /// <returns>The signature.</returns>
        private string GetSignature(string license)
        {
            return (string)gaohjexx.ioqrfqgq(4550020, null, this, new object[] { license });
        }
        #endregion

        #region VerifyLicenses
        /// <summary>
        /// Verifies the licenses.
        /// </summary>
        /// <param name="nested">The licenses.</param>
        /// <param name="signature">The signature.</param>
        private void VerifyLicenses(IList<ILicense> nested, string signature)
        {
            // Nested licenses are checked against a signature taken from the parent string, so
            // they are verified after GetSignature.
            gaohjexx.ioqrfqgq(4552472,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { nested, signature });
        }
        #endregion

        #region ReadContent
        /// <summary>
        /// Reads the license content.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="environment">The environment.</param>
        private void ReadContent(StringLicense license, gaohjenp environment)
        {
            // Every section reader takes the same license and environment pair, so they share one
            // read position or state held in environment.
            gaohjexx.ioqrfqgq(4553438,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { license, environment });
        }
        #endregion

        #region ReadRestrictions
        /// <summary>
        /// Reads the restrictions.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="environment">The environment.</param>
        private void ReadRestrictions(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4553164,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { license, environment });
        }
        #endregion

        #region ReadFeatures
        /// <summary>
        /// Reads the features.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="environment">The environment.</param>
        private void ReadFeatures(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4554605, null, this, new object[] { license, environment });
        }
        #endregion

        #region ReadFields
        /// <summary>
        /// Reads the fields.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="environment">The environment.</param>
        private void ReadFields(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4553986,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { license, environment });
        }
        #endregion

        #region ReadSections
        private void ReadHeader(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4489347, null, this, new object[] { license, environment });
        }

        private void ReadProduct(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4492181, null, this, new object[] { license, environment });
        }

        private void ReadVersion(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4491249, null, this, new object[] { license, environment });
        }

        private void ReadLicensee(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4538126, null, this, new object[] { license, environment });
        }

        private void ReadCompany(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4575848,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { license, environment });
        }

        private void ReadIssueDate(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4576868,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { license, environment });
        }

        private void ReadExpireDate(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4576541,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { license, environment });
        }

        private void ReadDescription(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4577503, null, this, new object[] { license, environment });
        }

        private void ReadSignatureData(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4578973, null, this, new object[] { license, environment });
        }
        #endregion

        #region ReadRestriction
        /// <summary>
        /// Reads the restriction.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <returns>A new <see cref="Restriction"/>.</returns>
        private Restriction ReadRestriction(gaohjenp environment)
        {
            return (Restriction)gaohjexx.ioqrfqgq(4578466, null, this, new object[] { environment });
        }
        #endregion

        #region ReadFeature
        /// <summary>
        /// Reads the feature.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <returns>A new feature.</returns>
        private Restriction ReadFeature(gaohjenp environment)
        {
            // The declared return type is Restriction even for features, so callers receive it
            // typed as Restriction.
            return (Restriction)gaohjexx.ioqrfqgq(4580023, null, this, new object[] { environment });
        }
        #endregion

        #region ReadField
        /// <summary>
        /// Reads the field.
        /// </summary>
        /// <param name="environment">The environment.</param>
        /// <returns>A new field.</returns>
        private Restriction ReadField(gaohjenp environment)
        {
            // Fields are also returned typed as Restriction, matching ReadRestriction and
            // ReadFeature.
            return (Restriction)gaohjexx.ioqrfqgq(4579419, null, this, new object[] { environment });
        }
        #endregion

        #region ReadEntries
        private Restriction ReadNestedRestriction(gaohjenp environment)
        {
            return (Restriction)gaohjexx.ioqrfqgq(4581241,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { environment });
        }

        private Restriction ReadCustomRestriction(gaohjenp environment)
        {
            return (Restriction)gaohjexx.ioqrfqgq(4580655,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { environment });
        }

        private Restriction ReadExtendedRestriction(gaohjenp environment)
        {
            return (Restriction)gaohjexx.ioqrfqgq(4581551, null, this, new object[] { environment });
        }

        private Restriction ReadDefaultRestriction(gaohjenp environment)
        {
            return (Restriction)gaohjexx.ioqrfqgq(4583367, null, this, new object[] { environment });
        }
        #endregion

        #region ReadFormat
        /// <summary>
        /// Reads the format portion of a restriction, feature or field.
        /// </summary>
        /// <param name="environment">Details of the pending license.</param>
        /// <param name="restriction">The restriction to be populated.</param>
        private void ReadFormat(gaohjenp environment, Restriction restriction)
        {
            // The restriction is passed in already created and is filled in place. Nothing is
            // returned.
            gaohjexx.ioqrfqgq(4582457,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { environment, restriction });
        }
        #endregion

        #region ReadParameters
        private void ReadParameters(StringLicense license, gaohjenp environment)
        {
            gaohjexx.ioqrfqgq(4583978, null, this, new object[] { license, environment });
        }
        #endregion

        #region VerifySignature
        /// <summary>
        /// Verifies the signature of the <paramref name="environment"/>.
        /// </summary>
        /// <param name="provider">The signature provider.</param>
        /// <param name="environment">The environment.</param>
        private static void VerifySignature(ISignatureProvider provider, gaohjenp environment)
        {
            // The method is static, so it reads no reader fields. Everything it needs comes from
            // the provider and the environment.
            gaohjexx.ioqrfqgq(4583427, null, null, new object[] { provider, environment });
        }
        #endregion

        #region MatchSignatureProvider
        /// <summary>
        /// Finds the <see cref="ISignatureProvider"/> matching the specified <paramref name="type"/>.
        /// </summary>
        /// <param name="type">The name or type of license parameter.</param>
        /// <returns>The matching signature provider.</returns>
        private ISignatureProvider MatchSignatureProvider(string type)
        {
            // The type string selects a provider. No match may give null, so check the result
            // before verifying.
            return (ISignatureProvider)gaohjexx.ioqrfqgq(4583916, null, this, new object[] { type });
        }
        #endregion

        #region ReadMaskSize
        /// <summary>
        /// Reads the size of the mask.
        /// </summary>
        /// <param name="license">The license.</param>
        /// <param name="environment">The environment containing the license data.</param>
        /// <returns>The mask size found in the license.</returns>
        private int ReadMaskSize(StringLicense license, gaohjenp environment)
        {
            // The mask size read from the license can differ from DefaultMaskSize. Passing it to
            // FitsMask keeps checks consistent with the license itself.
            return (int)gaohjexx.ioqrfqgq(4575434, null, this, new object[] { license, environment });
        }

        /// <summary>
        /// Compares the mask with the value which is being masked.
        /// </summary>
        /// <param name="mask">The mask.</param>
        /// <param name="value">The masked value.</param>
        /// <returns>The result of the comparison.</returns>
        private static bool FitsMask(int mask, int value)
        {
            // The method is static, and both ints are boxed into the argument array in the order
            // mask then value. Swapping them changes the comparison.
            return (bool)gaohjexx.ioqrfqgq(4574630, null, null, new object[] { mask, value });
        }
        #endregion
        #endregion
    }
}
