/*
 * Provides a license factory that forwards every creation request to another ILicenseFactory and
 * keeps a directory path and a flag next to it. RestrictionCodes turns a restriction's binding
 * flags and the current environment into the code string that binding should match. For most
 * combinations the code is built from product, version, runtime and machine values. Combinations
 * that are not listed yield null.
 */
using System;

namespace Torsavex.Licensing
{
    internal sealed class LicenseExports : LicenseFactory, IObjectListener
    {
        /// <summary>
        /// Every overridden Create method forwards here, so the base class lookups through
        /// FindRestriction and FindSignatureProvider are never used by this type.
        /// </summary>
        private ILicenseFactory _factory;
        private string _environmentDirectory;
        private bool _handleGtLicense;

        public string GtLicenseDirectory
        {
            get { return _environmentDirectory; }
        }

        public LicenseExports(ILicenseFactory factory, string environmentDirectory)
        {
            _factory = factory;
            _environmentDirectory = environmentDirectory;
        }

        /// <summary>
        /// Whatever the wrapped factory throws, or returns, reaches the caller unchanged.
        /// </summary>
        public override Feature CreateFeature(string keyMap)
        {
            return _factory.CreateFeature(keyMap);
        }

        public override Field CreateField(string keyMap)
        {
            return _factory.CreateField(keyMap);
        }

        public override Restriction CreateRestriction(string keyMap)
        {
            return _factory.CreateRestriction(keyMap);
        }

        public override ISignatureProvider CreateSignatureProvider(string keyMap)
        {
            return _factory.CreateSignatureProvider(keyMap);
        }

        /// <summary>
        /// This method sets the flag and GTLicenseHandled clears it. Nothing else in this class
        /// reads or writes it.
        /// </summary>
        public void GTLicenseEndedPrematurely()
        {
            _handleGtLicense = true;
        }

        public void GTLicenseHandled()
        {
            _handleGtLicense = false;
        }

        /// <summary>
        /// Registered as an IObjectListener, but it ignores both sender and args.
        /// </summary>
        public void Update(IObservableObject sender, params object[] args)
        {
            
        }
    }

    internal static class RestrictionCodes
    {
        /// <summary>
        /// The switch compares the whole flag value, so only the exact combinations listed match.
        /// For example, Product | Version gives "ProductName.ProductVersion", while Product |
        /// Machine matches no case and returns null.
        /// </summary>
        public static string ComputeRestrictionCode(Restriction restriction, IEnvironmentInformation environment)
        {
            switch (restriction.BindingType)
            {
                // The time-bound form appends the start and end dates in short date format after
                // the hash, using "*" for an open end. For example, with no start date and with an
                // end date, the result is "hash.*-end".
                case Constants.BindingTypes.Product | Constants.BindingTypes.Version | Constants.BindingTypes.Runtime |
                     Constants.BindingTypes.Machine | Constants.BindingTypes.Time:

                    return string.Concat(RuntimeBound.GetHashCode(environment.ProductName, environment.ProductVersion, environment.RuntimeVersion, environment.MachineName), ".",
                            (restriction.StartDateTime == null ? "*" : restriction.StartDateTime.Value.ToString("d")), "-",
                            (restriction.EndDateTime == null ? "*" : restriction.EndDateTime.Value.ToString("d")));

                case Constants.BindingTypes.Product:

                    return environment.ProductName;

                case Constants.BindingTypes.Product | Constants.BindingTypes.Version:

                    return environment.ProductName + "." + environment.ProductVersion;

                case Constants.BindingTypes.Product | Constants.BindingTypes.Version | Constants.BindingTypes.Runtime:

                    return RuntimeBound.GetHashCode(environment.ProductName, environment.ProductVersion, environment.RuntimeVersion);

                case Constants.BindingTypes.Product | Constants.BindingTypes.Version | Constants.BindingTypes.Machine:

                    return RuntimeBound.GetHashCode(environment.ProductName, environment.ProductVersion, environment.MachineName);

                case Constants.BindingTypes.Machine:

                    return environment.MachineName;
            }

            // Reached for any binding combination not listed above.
            return null;
        }
    }
}
