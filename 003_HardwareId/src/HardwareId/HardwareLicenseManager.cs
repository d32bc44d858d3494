/*
 * Checks a signed license text and returns the first license in it that passes evaluation.
 * Validate parses the text with a LicenseReader, whose ReaderResolver resolves ids through this
 * manager's Resolver and its ProviderResolve and VerifierResolve events. It then picks a signature
 * verifier, checks the signature and evaluates the licenses, filtered by type, against Context.
 * Resolver, Verifier and Context are state shared across calls. A verifier chosen during one call
 * is stored in Verifier and reused by every later call.
 */
using System;
using System.Collections.Generic;

namespace HardwareId
{
    internal sealed partial class HardwareLicenseManager : ILicenseManager, IHardwareLicenseManager
    {
        private ILicenseResolver resolver;

        private ISignatureVerifier verifier;

        private IEvaluationContext context;

        public event EventHandler<ProviderResolveEventArgs> ProviderResolve;

        /// <summary>
        /// The handler is copied to a local before the null check, so an unsubscribe between the
        /// check and the call cannot turn it into a null invocation.
        /// </summary>
        protected void OnProviderResolve(ProviderResolveEventArgs e)
        {
            EventHandler<ProviderResolveEventArgs> handler = ProviderResolve;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called by ReaderResolver when no resolver supplies a value provider for an id; handlers
        /// answer by setting the Provider property on the arguments.
        /// </summary>
        internal void RaiseProviderResolve(ProviderResolveEventArgs e)
        {
            OnProviderResolve(e);
        }

        public event EventHandler<VerifierResolveEventArgs> VerifierResolve;

        protected void OnVerifierResolve(VerifierResolveEventArgs e)
        {
            EventHandler<VerifierResolveEventArgs> handler = VerifierResolve;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        /// <summary>
        /// Called by ReaderResolver when the Resolver property is null or returns no verifier for
        /// an id.
        /// </summary>
        internal void RaiseVerifierResolve(VerifierResolveEventArgs e)
        {
            OnVerifierResolve(e);
        }

        public ILicenseResolver Resolver
        {
            get
            {
                return resolver;
            }
            set
            {
                resolver = value;
            }
        }

        public ISignatureVerifier Verifier
        {
            get
            {
                return verifier;
            }
            set
            {
                verifier = value;
            }
        }

        public IEvaluationContext Context
        {
            // Created lazily on first read; assigning null makes the next read fall back to the
            // default context again.
            get
            {
                if (object.ReferenceEquals(context, null))
                {
                    context = ContextFactory.Default.Context;
                }

                return context;
            }
            set
            {
                context = value;
            }
        }

        /// <summary>
        /// The license text must not be null. When type is null, licenses are not filtered by
        /// target type and no member-based value providers are created.
        /// </summary>
        public HardwareLicense Validate(string licenseText, Type type = null, object instance = null)
        {
            if (object.ReferenceEquals(licenseText, null))
            {
                throw new ArgumentNullException(StringResources.Get("", 58922));
            }

            LicenseReader reader = new LicenseReader(new ReaderResolver(this, type, instance));
            reader.Load(licenseText);

            // An explicitly set Verifier takes precedence. Otherwise the order is: the verifier
            // keyed to the type, else the verifier the license text itself resolved.
            ISignatureVerifier signatureVerifier = Verifier;
            if (object.ReferenceEquals(signatureVerifier, null))
            {
                KeyedVerifier typeVerifier = LicenseValidation.GetTypeVerifier(type);
                if (object.ReferenceEquals(typeVerifier, null))
                {
                    signatureVerifier = reader.Verifier;
                }
                else
                {
                    signatureVerifier = typeVerifier;
                    // If the type has a keyed verifier and the license declared a public-key
                    // verifier, the type's public key is copied into the license's verifier, so
                    // the license's verifier is used with the key fixed by the type.
                    if (reader.Verifier is PublicKeyVerifier publicKeyVerifier)
                    {
                        publicKeyVerifier.PublicKey = typeVerifier.PublicKey;
                        signatureVerifier = reader.Verifier;
                    }
                }

                if (object.ReferenceEquals(signatureVerifier, null))
                {
                    throw LicenseErrors.VerifierMissing.ToException(null);
                }

                // Cached on the manager, so later calls skip this selection, even when they pass a
                // different type.
                Verifier = signatureVerifier;
            }

            LicenseValidation.CheckVerifier(signatureVerifier);

            LicenseCanonicalizer canonicalizer = new LicenseCanonicalizer();
            // The signature is verified over the canonicalized bytes returned by GetSignedData,
            // not over the raw string.
            byte[] signedData = canonicalizer.GetSignedData(licenseText);
            if (!signatureVerifier.Verify(signedData, reader.Signature))
            {
                throw LicenseErrors.InvalidSignature.ToException(null);
            }

            IEvaluationContext evaluationContext = Context;
            List<ValidationResult> errors = new List<ValidationResult>();
            // The first candidate that validates is returned at once, and the rest are not
            // evaluated.
            foreach (HardwareLicense candidate in LicenseTypeFilter.FilterByType(reader.Licenses, type))
            {
                ValidationResult result = LicenseValidation.Validate(candidate, evaluationContext, type, instance);
                if (result.IsSuccess())
                {
                    return candidate;
                }

                errors.Add(result);
            }

            // One failure is rethrown as its own exception and several are combined into one. If
            // no candidate was evaluated, because the text had no licenses or the type filter
            // removed them all, NoLicense is raised.
            if (errors.Count == 1)
            {
                throw errors[0].ToException(null);
            }

            if (errors.Count > 1)
            {
                throw LicenseValidation.CreateException(errors);
            }

            throw LicenseErrors.NoLicense.ToException(null);
        }
    }
}
