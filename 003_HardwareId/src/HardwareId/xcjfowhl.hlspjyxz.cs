/*
 * Resolves ids met while a license is read, on behalf of the owning HardwareLicenseManager.
 * Functions, constants and verifiers go first to the manager's Resolver property when it is set.
 * The fallbacks are the base resolver for functions and constants, and the manager's
 * VerifierResolve event for verifiers. Value providers are sought in turn from the Resolver, the
 * single-argument ResolveProvider and, when a type was given, a MemberValueProvider built from the
 * type, the instance and the manager's Context.
 */
using System;

namespace HardwareId
{
    internal sealed partial class HardwareLicenseManager : ILicenseManager, IHardwareLicenseManager
    {
        private sealed class ReaderResolver : ResolverBase, ILicenseReaderResolver, ILicenseResolver, IFunctionResolver, IProviderResolver
        {
            private HardwareLicenseManager owner;

            /// <summary>
            /// Null when Validate was called without a type; member-based providers are then never
            /// created.
            /// </summary>
            private Type type;

            private object instance;

            public ReaderResolver(HardwareLicenseManager owner, Type type, object instance)
            {
                if (object.ReferenceEquals(owner, null))
                {
                    throw new ArgumentNullException(StringResources.Get("", 63372));
                }

                this.owner = owner;
                this.type = type;
                this.instance = instance;
            }

            public IValueProvider ResolveProvider(string id, string memberName)
            {
                // The owner's Resolver is read on every call rather than cached, so changes to the
                // manager's Resolver take effect immediately.
                ILicenseResolver resolver = owner.Resolver;
                IValueProvider resolved;
                if (object.ReferenceEquals(resolver, null))
                {
                    resolved = null;
                }
                else
                {
                    resolved = resolver.ResolveProvider(id);
                }

                IValueProvider provider = resolved;
                if (object.ReferenceEquals(provider, null))
                {
                    provider = ResolveProvider(id);
                }

                // Used only when no other source supplied a provider. It resolves memberName
                // against the type and instance within the manager's evaluation context.
                if (object.ReferenceEquals(provider, null) && !object.ReferenceEquals(type, null))
                {
                    return MemberValueProvider.Create(memberName, owner.Context, type, instance);
                }

                return provider;
            }

            public override FunctionDefinition ResolveFunction(string id)
            {
                ILicenseResolver resolver = owner.Resolver;
                if (object.ReferenceEquals(resolver, null))
                {
                    // Without a Resolver the base class answers. With a Resolver, its answer is
                    // returned as it is, even if null, and the base class is not consulted.
                    return base.ResolveFunction(id);
                }

                return resolver.ResolveFunction(id);
            }

            public override ConstantDefinition ResolveConstant(string id)
            {
                ILicenseResolver resolver = owner.Resolver;
                if (object.ReferenceEquals(resolver, null))
                {
                    return base.ResolveConstant(id);
                }

                return resolver.ResolveConstant(id);
            }

            /// <summary>
            /// Fires the owner's ProviderResolve event and returns whatever a handler stored in the
            /// arguments, or null if no handler set one.
            /// </summary>
            public override IValueProvider ResolveProviderCore(string id)
            {
                ProviderResolveEventArgs args = new ProviderResolveEventArgs(id);
                owner.RaiseProviderResolve(args);
                return args.Provider;
            }

            public override ISignatureVerifier ResolveVerifierCore(string id)
            {
                ISignatureVerifier verifier = null;
                ILicenseResolver resolver = owner.Resolver;
                if (!object.ReferenceEquals(resolver, null))
                {
                    verifier = resolver.ResolveVerifier(id);
                }

                // The event is raised only when there is no Resolver or it returned null, so a
                // Resolver answer always takes precedence over event handlers.
                if (object.ReferenceEquals(verifier, null))
                {
                    VerifierResolveEventArgs args = new VerifierResolveEventArgs(id);
                    owner.RaiseVerifierResolve(args);
                    verifier = args.Verifier;
                }

                return verifier;
            }
        }
    }
}
