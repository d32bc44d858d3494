using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Implements a license factory that holds a header and another factory.
    /// </summary>
    internal sealed class DelegatingLicenseFactory : LicenseFactoryBase, IObjectListener
    {
        /// <summary>
        /// The factory used to create licence parts.
        /// </summary>
        private ILicenseFactory factory;
        /// <summary>
        /// The header of the licence.
        /// </summary>
        private string header;
        /// <summary>
        /// Whether this factory is enabled.
        /// </summary>
        private bool enabled;

        #region Properties

        #region Header
        /// <summary>
        /// Gets the header value for the license to be generated.
        /// </summary>
        /// <value>The header.</value>
        public string Header
        {
            // The getter does not return the header field directly. Its value comes from the call
            // and may differ from what the constructor stored.
            get { return (string)gaohjexx.ioqrfqgq(4304909, null, this, null); }
        }
        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DelegatingLicenseFactory"/> class.
        /// </summary>
        /// <param name="factory">The factory.</param>
        /// <param name="header">The header.</param>
        public DelegatingLicenseFactory(ILicenseFactory factory, string header)
        {
            // Neither argument is checked here. A null factory or header is accepted and only
            // matters when later used.
            this.factory = factory;
            this.header = header;
        }
        #endregion

        #region Methods

        #region CreateRestriction
        /// <summary>
        /// Creates a new restriction.
        /// </summary>
        /// <param name="name">The name of the restriction.</param>
        /// <returns>
        /// A <see cref="Restriction"/> which represents the restriction.
        /// </returns>
        public override Restriction CreateRestriction(string name)
        {
            // These overrides replace the base-class versions. Only the dispatch ids differ from
            // LicenseFactoryBase, not the signatures.
            return (Restriction)gaohjexx.ioqrfqgq(4353172, null, this, new object[] { name });
        }

        #endregion

        #region CreateFeature
        /// <summary>
        /// Creates a new feature.
        /// </summary>
        /// <param name="id">The id of the feature.</param>
        /// <returns>
        /// A <see cref="Feature"/> which represents the feature.
        /// </returns>
        public override Feature CreateFeature(string id)
        {
            return (Feature)gaohjexx.ioqrfqgq(4352019, null, this, new object[] { id });
        }
        #endregion

        #region CreateField
        /// <summary>
        /// Creates a new field.
        /// </summary>
        /// <param name="id">The id of the field.</param>
        /// <returns>
        /// A <see cref="Field"/> which represents the field.
        /// </returns>
        public override Field CreateField(string id)
        {
            return (Field)gaohjexx.ioqrfqgq(4353912, null, this, new object[] { id });
        }
        #endregion

        #region CreateSignatureProvider
        /// <summary>
        /// Creates a new signature provider from a given name.
        /// </summary>
        /// <param name="name">The name of the signature provider.</param>
        /// <returns>
        /// A <see cref="ISignatureProvider"/> which represents the signature provider.
        /// </returns>
        public override ISignatureProvider CreateSignatureProvider(string name)
        {
            // Signature providers are created by name like the other parts. An unknown name may
            // yield null rather than throwing.
            return (ISignatureProvider)gaohjexx.ioqrfqgq(4353067, null, this, new object[] { name });
        }
        #endregion

        #region ObjectListener.Update(...)
        /// <summary>
        /// Called when an observed object changes.
        /// </summary>
        /// <param name="obj">The <see cref="IObservableObject"/> calling the update.</param>
        /// <param name="fields">The fields being updated.</param>
        public void Update(IObservableObject obj, params object[] fields)
        {
            // This passes the resolved MethodBase, unlike the Create overrides, which pass null.
            gaohjexx.ioqrfqgq(4354656,
                    MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, this.GetType().TypeHandle),
                    this, new object[] { obj, fields });
        }
        #endregion

        /// <summary>
        /// This sets the flag only. Nothing in the shown methods reads it directly.
        /// </summary>
        public void Enable()
        {
            this.enabled = true;
        }

        /// <summary>
        /// Disable can be called repeatedly and leaves the flag false. Enable and Disable do no
        /// validation or notification.
        /// </summary>
        public void Disable()
        {
            this.enabled = false;
        }
        #endregion
    }
}
