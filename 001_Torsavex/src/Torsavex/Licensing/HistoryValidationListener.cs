namespace Torsavex.Licensing
{
    /// <summary>
    /// Provides a license factory that listens to observed objects.
    /// </summary>
    internal sealed partial class HistoryValidationListener : LicenseFactory, IObjectListener
    {
        /// <summary>
        /// Stores the license factory that is to be listened to.
        /// </summary>
        private ILicenseFactory licenseFactory;

        /// <summary>
        /// Stores the ID of the observed license factory.
        /// </summary>
        private string id;

        /// <summary>
        /// A value indicating whether the validators are ready to listen.
        /// </summary>
        private bool isReady;

        /// <summary>
        /// Initializes a new instance of the <see cref="HistoryValidationListener" /> class.
        /// </summary>
        /// <param name="licenseFactory">The license factory to be observed.</param>
        /// <param name="id">The ID of the observed license factory.</param>
        public HistoryValidationListener(ILicenseFactory licenseFactory, string id)
        {
          // Neither argument is checked for null here.
          this.licenseFactory = licenseFactory;
          // This is the id of the factory being listened to, not an id of this listener.
          this.id = id;
        }

        /// <summary>
        /// Makes the validators ready to listen to any validation.
        /// </summary>
        public void Activate()
        {
          // Activate and Deactivate only flip this flag. They can be called any number of times,
          // in either order, with the same result.
          this.isReady = true;
        }

        /// <summary>
        /// Stops the validators from listening to validations.
        /// </summary>
        public void Deactivate()
        {
          // After this call the listener stays attached to the factory but is no longer ready to
          // listen.
          this.isReady = false;
        }
    }
}
