/*
 * Chooses a license reader from raw license text and checks a parsed license against its expiry
 * date, system clock rollback, allowed components and restriction expressions. dseyecil returns
 * kubsflol when the trimmed text starts and ends with two fixed marker strings, and kubsflok
 * otherwise. Subclasses implement kodbaafq to produce an ILicense. dseyecin runs the checks in
 * ValidateCore, turns any thrown exception into a result and stamps the license id on that result.
 * The remaining static helpers resolve a type's class name, wrap results in
 * TorsavexMultipleLicenseException, require a public key from signature key providers and build an
 * RSA signature from a type's strong-name key.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.ComponentModel;
using Torsavex.Licensing;

namespace Torsavex.Licensing
{
    internal abstract class kubsflqa
    {
        /// <summary>
        /// Only the trimmed text is tested, so leading or trailing whitespace around the markers is
        /// ignored. Null or empty input gives false.
        /// </summary>
        public static bool dseyecim(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return false;
            }
            var trimmed = text.Trim();
            if (!trimmed.StartsWith(kubsflzz.faodgjsb("", 60618)))
            {
                return false;
            }

            return trimmed.EndsWith(kubsflzz.faodgjsb("", 61387));
        }

        /// <summary>
        /// This only selects the reader subtype from the markers and does not parse the text. Null
        /// throws, but an empty string yields kubsflok.
        /// </summary>
        public static kubsflqa dseyecil(string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException(kubsflzz.faodgjsb("", 57773));
            }
            if (dseyecim(text))
            {
                return new kubsflol();
            }
            return new kubsflok();
        }

        public Torsavex.Licensing.ILicenseFactory qngqlfto { get; set; }

        public abstract Torsavex.Licensing.ILicense kodbaafq(string licenseText, ILicenseContext context, Type type,
            object instance);

        /// <summary>
        /// ValidateCore returns the first failing check, or kubsfloj.qqcasdjq when every check
        /// passes.
        /// </summary>
        public static kubsfloi dseyecin(Torsavex.Licensing.ILicense license, ILicenseContext context, Type type,
            object instance)
        {
            kubsfloi result = null;
            try
            {
                result = ValidateCore(license, context, type, instance);
            }
            catch (Exception e)
            {
                // Any exception from the checks, including one thrown by a restriction's Validate,
                // becomes a result rather than propagating.
                result = kubsfloi.xgnoshuy(e);
            }
            finally
            {
                // This runs in finally, so a result built from an exception also carries the
                // license id.
                result.rxhmoqbr = license.Id;
            }

            return result;
        }

        private static kubsfloi ValidateCore(Torsavex.Licensing.ILicense license, ILicenseContext context, Type type,
            object instance)
        {
            var id = license.Id;
            // A null id is replaced with an empty string before it is used to build kubsflre.
            id = id == null ? string.Empty : id;
            var expireDate = license.ExpireDate;
            if (expireDate.HasValue)
            {
                var value = license.ExpireDate.Value;
                var dateInfo = new kubsflre(id);

                // The rollback check runs only when the settings enable it and the context
                // supplies an IEnvironmentInformation service. A detected rollback is returned
                // before the expiry comparison.
                if (context.Settings != null && context.Settings.CheckSystemTimeRoollback)
                {
                    var environmentInformation =
                        (Torsavex.Licensing.IEnvironmentInformation)context.GetService(typeof(IEnvironmentInformation));

                    if (environmentInformation != null && environmentInformation.IsSystemClockRollback)
                    {
                        return kubsfloj.qqcasdjz;
                    }
                }

                // The license fails with qqcasdjw when dateInfo.gdyinkgr is later than the
                // license's expiry value.
                if (dateInfo.gdyinkgr > value)
                {
                    return kubsfloj.qqcasdjw;
                }
            }

            // The component check is skipped when type is null or the component list is null or
            // empty. Otherwise one entry must equal either a fixed string or the type's class
            // name, compared ordinally.
            if (type != null && license.Components != null && license.Components.Count > 0)
            {
                var found = false;
                var typeName = dseyecip(type);
                foreach (var component in license.Components)
                {
                    if (!component.Equals(kubsflzz.faodgjsb("", 58773), StringComparison.Ordinal) &&
                        !component.Equals(typeName, StringComparison.Ordinal)) continue;
                    found = true;
                    break;
                }

                if (!found)
                {
                    return kubsfloj.qqcasdju;
                }
            }

            // Null restrictions count as a pass. Otherwise the restrictions are validated in
            // order, and the first failing one is returned without running the rest.
            if (license.Restrictions == null) return kubsfloj.qqcasdjq;
            foreach (var expression in license.Restrictions)
            {
                var validationResult = expression.Validate(context, type, instance);
                var validateResult = kubsfloi.xgnoshux(expression, validationResult);
                if (!validateResult.xgnoshva()) return validateResult;
            }

            return kubsfloj.qqcasdjq;
        }

        /// <summary>
        /// The class name reported by the TypeDescriptor custom descriptor takes priority.
        /// Type.FullName is used when that name is null or empty.
        /// </summary>
        public static string dseyecip(Type type)
        {
            string? className = null;
            var typeDescriptionProvider = TypeDescriptor.GetProvider(type);
            if (typeDescriptionProvider != null &&
                typeDescriptionProvider.GetTypeDescriptor(type) is { } customTypeDescriptor)
            {
                className = customTypeDescriptor.GetClassName();
            }

            if (string.IsNullOrEmpty(className))
            {
                className = type.FullName;
            }

            return className;
        }

        /// <summary>
        /// Each result is converted with xgnoshuz, in list order. The exception is returned, not
        /// thrown, so the caller decides whether to throw it.
        /// </summary>
        public static Exception dseyeciq(List<kubsfloi> results)
        {
            var list = new List<Torsavex.Licensing.LicenseValidationResult>();
            {
                using var enumerator = results.GetEnumerator();
                while (enumerator.MoveNext())
                {
                   list.Add(enumerator.Current.xgnoshuz());
                }
            }

            return new Torsavex.Licensing.TorsavexMultipleLicenseException(list);
        }

        /// <summary>
        /// This returns quietly when the provider does not implement ISignatureKeyInfo or already
        /// has a public key. It throws only for a key-info provider that lacks one.
        /// </summary>
        public static void dseyecir(ISignatureProvider provider)
        {
            if (provider is not ISignatureKeyInfo signatureKeyInfo || signatureKeyInfo.HasPublicKey)
            {
                return;
            }

            throw kubsfloj.qqcasdjx.xgnoshvb(null);
        }

        /// <summary>
        /// A null type, or a null key array from kubsflqn.ueopxmlo, gives null instead of a
        /// signature.
        /// </summary>
        public static Torsavex.Licensing.RSASignature? dseyecis(Type type)
        {
            if (type == null)
            {
                return null;
            }

            var array = kubsflqn.ueopxmlo(type);
            return array == null ? null : Torsavex.Licensing.RSASignature.FromStrongNamePublicKey(array);
        }
    }
}
