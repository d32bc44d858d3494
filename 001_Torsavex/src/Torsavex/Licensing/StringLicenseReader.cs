using System;

namespace Torsavex.Licensing
{
    /// <summary>
    /// Has a public override that takes an ILicenseContext and a private overload that takes a
    /// StringLicenseManager. They differ only by parameter types, so overload resolution picks
    /// between them.
    /// </summary>
    internal sealed class StringLicenseReader : LicenseReaderBase
    {
        /// <summary>
        ///    Deserializes a license into an object of type <see cref="ILicense" />.
        /// </summary>
        /// <param name="value">
        ///     The string contained within the license file.
        /// </param>
        /// <param name="context">
        ///     An object that contains license-related information based on the runtime
        ///     environment.
        /// </param>
        /// <param name="type">
        ///     The type of license to be deserialized.
        /// </param>
        /// <param name="instance">
        ///     An instance of the object utilizing licensing restrictions.
        /// </param>
        /// <returns>
        ///    An object of type <see cref="ILicense" />.
        /// </returns>
        public override ILicense DeserializeLicense(string value, ILicenseContext context, Type type, object instance)
        {
            var args = new object[] { value, context, type, instance };
            // Unlike the private overload, this one receives the context but no manager.
            return (ILicense)kqbemosj.uivysoxr(3365240, null, this, args);
        }

        private ILicense DeserializeLicense(StringLicenseManager licenseManager, kqbemoex licensedItem, string value, Type type, object instance)
        {
            var args = new object[] { licenseManager, licensedItem, value, type, instance };
            // The private overload's argument order is manager, kqbemoex, value, type, instance.
            return (ILicense)kqbemosj.uivysoxr(3365695, null, this, args);
        }
    }
}
