using System;
using System.Collections.Generic;
using System.Reflection;

namespace Torsavex.Licensing
{
    /// <summary>
    ///    The base implementation for reading licenses.
    /// </summary>
    internal abstract class LicenseReaderBase
    {
        /// <summary>
        /// Both fields are written only by the property setters. The getters return whatever
        /// kqbemosj.uivysoxr yields.
        /// </summary>
        private ILicenseFactory licenseFactory;
        private ISignatureProvider signatureProvider;

        /// <summary>
        ///     Deserializes a license into an object of type <see cref="ILicense" />.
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
        ///     An object of type <see cref="ILicense" />.
        /// </returns>
        public abstract ILicense DeserializeLicense(string value, ILicenseContext context, Type type, object instance);

        /// <summary>
        ///    Creates a license reader based on the configuration element.
        /// </summary>
        /// <param name="value">
        ///     The name of the element found in the configuration file.
        /// </param>
        public static LicenseReaderBase CreateFromConfigurationElement(string value)
        {
            // The cast to LicenseReaderBase accepts null and any subclass. Any other returned type
            // throws InvalidCastException here.
            var args = new object[] { value };
            return (LicenseReaderBase)kqbemosj.uivysoxr(3290016, null, null, args);
        }

        /// <summary>
        ///    Gets or sets an instance of an <see cref="ILicenseFactory" />.
        /// </summary>
        public ILicenseFactory LicenseFactory
        {
            get { return (ILicenseFactory)kqbemosj.uivysoxr(3289728, null, this, null); }
            set => licenseFactory = value;
        }

        /// <summary>
        ///    Gets or sets an instance of an <see cref="ISignatureProvider" />.
        /// </summary>
        public ISignatureProvider SignatureProvider
        {
            get { return (ISignatureProvider)kqbemosj.uivysoxr(3289703, null, this, null); }
            set => signatureProvider = value;
        }

        /// <summary>
        ///    Returns a value indicating whether a license manager exists in the configuration with
        ///    the specified value.
        /// </summary>
        /// <param name="value">
        ///     The name of the license manager found in the configuration file.
        /// </param>
        public static bool IsValidConfigurationElementName(string value)
        {
            var args = new object[] { value };
            // Unboxing to bool requires a boxed bool. A null return throws NullReferenceException,
            // and any other boxed type throws InvalidCastException.
            return (bool)kqbemosj.uivysoxr(3290557, null, null, args);
        }

        /// <summary>
        ///     Validates a license using the specified instance.
        /// </summary>
        /// <param name="value">
        ///     An instance of an <see cref="ILicense" />.
        /// </param>
        /// <param name="context">
        ///     An object that contains license-related information based on the runtime
        ///     environment.
        /// </param>
        /// <param name="type">
        ///     The type of the licensed object.
        /// </param>
        /// <param name="instance">
        ///     An instance of the object utilizing licensing restrictions.
        /// </param>
        /// <returns>
        ///     An object that contains the result of the validation of the license.
        /// </returns>
        public static ValidationOutcome Validate(ILicense value, ILicenseContext context, Type type, object instance)
        {
            // The array order value, context, type, instance matches the parameter order. Null
            // elements are passed through as they are.
            var args = new object[] { value, context, type, instance };
            return (ValidationOutcome)kqbemosj.uivysoxr(3290402, null, null, args);
        }

        private static ValidationOutcome LoadLicense(ILicense value, ILicenseContext context, Type type, object instance)
        {
            var args = new object[] { value, context, type, instance };
            // The current method is resolved from its own handle together with LicenseReaderBase's
            // type handle, so the callee gets the exact MethodBase of LoadLicense. This call must
            // stay inside this method.
            return (ValidationOutcome)kqbemosj.uivysoxr(3279602, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseReaderBase).TypeHandle), null, args);
        }

        /// <summary>
        ///     Returns a string that represents the type of the license.
        /// </summary>
        /// <param name="type">
        ///     The <see cref="Type"/> of object being licensed.
        /// </param>
        public static string GetLicenseTypeHeader(Type type)
        {
            var args = new object[] { type };
            return (string)kqbemosj.uivysoxr(3280027, null, null, args);
        }

        /// <summary>
        /// Takes the list of outcomes as one argument. The list itself is passed, not a copy, so
        /// the callee sees later changes to it.
        /// </summary>
        public static Exception HandleCommonResult(List<ValidationOutcome> validationResults)
        {
            var args = new object[] { validationResults };
            // Same pattern as LoadLicense: the MethodBase passed here is the one for
            // HandleCommonResult.
            return (Exception)kqbemosj.uivysoxr(3280663, MethodBase.GetMethodFromHandle(MethodBase.GetCurrentMethod().MethodHandle, typeof(LicenseReaderBase).TypeHandle), null, args);
        }

        /// <summary>
        ///    Sets a reference to an <see cref="ISignatureProvider" />.
        /// </summary>
        /// <param name="value">
        ///    An instance of an <see cref="ISignatureProvider" />.
        /// </param>
        public static void SetSignatureProvider(ISignatureProvider value)
        {
            // Static and shared by every reader. The value passed here is not stored in the
            // instance field signatureProvider.
            var args = new object[] { value };
            kqbemosj.uivysoxr(3280496, null, null, args);
        }

        /// <summary>
        ///    Gets a reference to an instance of the <see cref="RSASignature"/> class.
        /// </summary>
        /// <param name="type">
        ///     The <see cref="Type"/> of object being licensed.
        /// </param>
        public static RSASignature GetRSASignature(Type type)
        {
            var args = new object[] { type };
            return (RSASignature)kqbemosj.uivysoxr(3277310, null, null, args);
        }
    }
}
