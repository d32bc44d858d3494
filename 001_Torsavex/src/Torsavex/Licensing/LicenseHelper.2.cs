/*
 * Picks an XML or plain-string license helper and runs the shared checks on a parsed license.
 * Create looks at the input text to choose XmlLicenseHelper or StringLicenseHelper, whose
 * GetLicense reads the LicenseFactory and SignatureProvider set on the helper. ValidateLicense
 * runs the expiry, component and restriction checks in that order and stops at the first failure.
 * Any thrown exception becomes a ValidationState, and the result is stamped with the license id.
 * GetException gathers a list of failed states into one exception.
 */
namespace Torsavex.Licensing
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Subclasses implement only GetLicense and read LicenseFactory and SignatureProvider inside
    /// it, so assign both properties before calling GetLicense.
    /// </summary>
    internal abstract class LicenseHelper
    {
        private ILicenseFactory licenseFactory;

        private ISignatureProvider signatureProvider;

        public abstract ILicense GetLicense(string licenseString, ILicenseContext context, Type type, object instance);

        /// <summary>
        /// Null input throws. Any other text that fails IsXmlLicense gets the string helper,
        /// including an empty string. For example, "  &lt;License&gt;..&lt;/License&gt;  " gets
        /// XmlLicenseHelper, because the test trims the text first.
        /// </summary>
        public static LicenseHelper Create(string licenseXmlOrString)
        {
            if (licenseXmlOrString == null)
            {
                throw new ArgumentNullException("licenseXmlOrString");
            }

            bool isXmlLicense = IsXmlLicense(licenseXmlOrString);
            if (isXmlLicense)
            {
                return new XmlLicenseHelper();
            }

            return new StringLicenseHelper();
        }

        public ILicenseFactory LicenseFactory
        {
            get { return this.licenseFactory; }
            set { this.licenseFactory = value; }
        }

        public ISignatureProvider SignatureProvider
        {
            get { return this.signatureProvider; }
            set { this.signatureProvider = value; }
        }

        /// <summary>
        /// The check is a prefix and suffix test on the trimmed text, not an XML parse. Since
        /// "&lt;License" is only a prefix, a longer tag name such as
        /// "&lt;LicenseX&gt;...&lt;/License&gt;" also counts as XML.
        /// </summary>
        public static bool IsXmlLicense(string licenseXmlOrString)
        {
            if (string.IsNullOrEmpty(licenseXmlOrString))
            {
                return false;
            }
            else
            {
                var text = licenseXmlOrString.Trim();
                return text.StartsWith("<License") && text.EndsWith("</License>");
            }
        }

        /// <summary>
        /// An exception from ValidateImp becomes a state with code 0, which GetState reports as
        /// InternalError. The finally block copies license.Id onto whichever state results, so
        /// GetValidationResult can later report which license failed.
        /// </summary>
        public static ValidationState ValidateLicense(ILicense license, ILicenseContext context, Type type, object instance)
        {
            ValidationState checkResult = null;
            try
            {
                checkResult = ValidateImp(license, context, type, instance);
            }
            catch (Exception ex)
            {
                checkResult = ValidationState.CreateException(ex);
            }
            finally
            {
                checkResult.LicenseId = license.Id;
            }

            return checkResult;
        }

        /// <summary>
        /// Checks run in a fixed order and return the first failure: expiry (with the optional
        /// clock-rollback test), then component names, then each restriction in enumeration order.
        /// Valid is returned only when every applicable check passes.
        /// </summary>
        private static ValidationState ValidateImp(ILicense license, ILicenseContext context, Type type, object instance)
        {
            #region Checks

            #region Check Expire Date

            string licenseId = license.Id ?? string.Empty;
            if (license.ExpireDate.HasValue)
            {
                var expireTime = license.ExpireDate.Value;
                var state = new LicenseState(licenseId);

                // Check if system time is rolled back.
                if (context.Settings != null && context.Settings.CheckSystemTimeRoollback)
                {
                    var service = (IEnvironmentInformation)context.GetService(typeof(IEnvironmentInformation));
                    if (service != null && service.IsSystemClockRollback)
                    {
                        return ValidationStates.SystemTimeRollback;
                    }
                }

                // The license is expired only when the state's MaxProductionDate is later than
                // ExpireDate; an equal date passes.
                if (state.MaxProductionDate > expireTime)
                {
                    return ValidationStates.LicenseExpired;
                }
            }

            #endregion

            #region Check Components

            // Check if the components are licensed.
            if (type != null &&
                license.Components != null &&
                license.Components.Count > 0)
            {
                // The whole check is skipped when type is null or the component list is null or
                // empty. The entry "*" matches any type; other entries must equal GetTypeName
                // exactly (ordinal, case-sensitive). Example: components ["A.B", "*"] with type
                // C.D pass through "*".
                bool isOk = false;

                // Get the type name of the component.
                var typeName = GetTypeName(type);
                foreach (var item in license.Components)
                {
                    if (!item.Equals("*", StringComparison.Ordinal))
                    {
                        if (!item.Equals(typeName, StringComparison.Ordinal))
                        {
                            continue;
                        }
                    }

                    isOk = true;
                    break;
                }

                if (!isOk)
                {
                    return ValidationStates.ComponentNotLicensed;
                }
            }

            #endregion

            #region Check Restrictions

            if (license.Restrictions != null)
            {
                foreach (var item in license.Restrictions)
                {
                    try
                    {
                        // A Valid result maps to the shared Valid state. An unknown result makes
                        // Create throw ArgumentException, which the catch below turns into an
                        // exception state for that restriction.
                        var state = ValidationState.Create(item, item.Validate(context, type, instance));
                        if (!state.IsValid())
                        {
                            // The restriction is invalid, return as failed.
                            return state;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Some exception happens during validation.
                        return ValidationState.CreateException(item, ex);
                    }
                }
            }
            #endregion

            #endregion

            return ValidationStates.Valid;
        }

        /// <summary>
        /// A helper method to get a full name of a type.
        /// </summary>
        /// <param name="type">The type to get full name.</param>
        /// <returns>The type name in format: [namespace.]outertype+innertype.</returns>
        public static string GetTypeName(Type type)
        {
            // A name from the type's TypeDescriptor takes priority, so a custom descriptor can
            // change the reported name; Type.FullName is used only when that name is null or
            // empty.
            string typeName = null;
            var provider = System.ComponentModel.TypeDescriptor.GetProvider(type);
            if (provider != null)
            {
                var td = provider.GetTypeDescriptor(type);
                if (td != null)
                {
                    typeName = td.GetClassName();
                }
            }

            if (string.IsNullOrEmpty(typeName))
            {
                typeName = type.FullName;
            }

            return typeName;
        }

        /// <summary>
        /// Each state goes through GetValidationResult, so set LicenseId beforehand or it is
        /// reported as empty. The exception is returned, not thrown; an empty list gives an
        /// exception with no results.
        /// </summary>
        public static Exception GetException(List<ValidationState> errors)
        {
            var results = new List<global::Torsavex.Licensing.LicenseValidationResult>();
            foreach (var item in errors)
            {
                results.Add(item.GetValidationResult());
            }

            return new TorsavexMultipleLicenseException(results);
        }

        /// <summary>
        /// Ensure the public key exists if the provider is an ISignatureKeyInfo instance.
        /// </summary>
        /// <param name="provider">The signature provider.</param>
        public static void EnsurePublicKeyWhenPossible(ISignatureProvider provider)
        {
            // Providers that do not implement ISignatureKeyInfo pass without any check.
            if (provider is ISignatureKeyInfo && !((ISignatureKeyInfo)provider).HasPublicKey)
            {
                throw ValidationStates.NoPubKey.GetLicenseException();
            }
        }

        /// <summary>
        /// Returns null when type is null or no key is loaded for it; otherwise converts the loaded
        /// key with RSASignature.FromStrongNamePublicKey.
        /// </summary>
        public static RSASignature GetKnownPublicKey(Type type)
        {
            if (type != null)
            {
                var key = Util.LoadPublicKey(type);
                if (key != null)
                {
                    return RSASignature.FromStrongNamePublicKey(key);
                }
            }

            return null;
        }
    }
}
