/*
 * Builds licensing objects by name: features, fields, restrictions and signature providers. An
 * observing factory wraps an optional inner factory and falls back to the default one. It attaches
 * itself as a listener to every feature and field it creates, and to each restriction that is not
 * null. When those objects notify it, it forwards the notification, tagged with its own name, to
 * the current ObjectListenerService unless it is disabled. A helper also hashes a restriction key
 * from application, license and restriction identity, and a provider supplies string license
 * builders.
 */
using System; 
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Torsavex.Licensing
{
    [ExcludeFromCodeCoverage]
    internal sealed class ObservingLicenseFactory : DefaultLicenseFactory, IObjectListener
    {
        /// <summary>
        /// Optional inner factory; when it is null, or when it returns null, the base
        /// DefaultLicenseFactory result is used instead.
        /// </summary>
        private ILicenseFactory _factory;
        private String _name;
        private Boolean _disabled;

        public String Name
        {
            get { return _name; }
        }

        public ObservingLicenseFactory(ILicenseFactory factory, String name)
        {
            this._factory = factory;
            this._name = name;
        }

        public override Feature CreateFeature(String name)
        {
            // The base factory always returns a new Feature, so feature is never null when Attach
            // is called.
            Feature feature = this._factory?.CreateFeature(name) ?? base.CreateFeature(name);
            feature.Attach(this);
            return feature;
        }

        public override Field CreateField(String name)
        {
            Field field = this._factory?.CreateField(name) ?? base.CreateField(name);
            field.Attach(this);
            return field;
        }

        public override Restriction CreateRestriction(String name)
        {
            Restriction restriction = this._factory?.CreateRestriction(name) ?? base.CreateRestriction(name);

            // Unknown names reach CreateCustomRestriction, which returns null by default, so the
            // listener is attached only to real restrictions.
            if (restriction != null)
            {
                restriction.Attach(this);
            }

            return restriction;
        }

        public override ISignatureProvider CreateSignatureProvider(String name)
        {
            // Signature providers are passed through without attaching this listener.
            return this._factory?.CreateSignatureProvider(name) ?? base.CreateSignatureProvider(name);
        }

        public void Disable()
        {
            _disabled = true;
        }

        public void Enable()
        {
            _disabled = false;
        }

        public void Update(IObservableObject sender, params Object[] args)
        {
            // While disabled, notifications are dropped, and Enable does not replay them.
            if (_disabled)
                return;
            var listener = (ObjectListenerService)LicenseServices.Current.GetService(typeof(ObjectListenerService));
            if (listener != null)
            {
                // The args array is copied into a list so the factory name can be appended last;
                // for example, args [a, b] are forwarded as [a, b, Name].
                var list = new List<Object>(args);
                list.Add(this.Name);
                ((IObjectListener)listener).Update(sender, list.ToArray());
            }
        }
    }

    [ExcludeFromCodeCoverage]
    internal static class RestrictionExtensions
    {
        public static String GetKey(this Restriction restriction, IEnvironmentInformation environment)
        {
            // The key combines application name, license id, restriction name and restriction id,
            // in that order.
            var builder = new System.Text.StringBuilder();
            if (environment != null)
            {
                builder.Append(environment.ApplicationName ?? String.Empty);
            }

            var license = restriction.License;
            if (license != null)
            {
                builder.Append(restriction.License.Id ?? String.Empty);
            }

            builder.Append(restriction.Name);
            builder.Append(restriction.Id ?? String.Empty);
            // The parts are joined with no separator, null parts add nothing, and only the hash of
            // the joined string is returned.
            return HashHelper.ComputeHash(builder.ToString());
        }
    }

    [ExcludeFromCodeCoverage]
    internal class DefaultLicenseFactory : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
    {
        public virtual Restriction CreateRestriction(String name)
        {
            // Names are matched with ordinal, case-sensitive equality; any other name falls
            // through to CreateCustomRestriction.
            if (name == "iiykpquc.kgafslmk")
            {
                return new BetaRestriction();
            }
            else if (name == "iiykpqup.klwkpd")
            {
                return new DomainRestriction();
            }
            else if (name == "iiykpqvg.litbtg")
            {
                return new HardwareRestriction();
            }
            else if (name == "iiykpql4.kyrythaf")
            {
                return new TrialRestriction();
            }
            else if (name == "iiykpqmd.clkaipnbq")
            {
                return new UsageRestriction();
            }
            return CreateCustomRestriction(name);
        }

        public virtual Feature CreateFeature(String name)
        {
            return new Feature(name);
        }

        public virtual Field CreateField(String name)
        {
            return new Field(name);
        }

        public virtual ISignatureProvider CreateSignatureProvider(String name)
        {
            // Unlike restriction names, signature names compare case-insensitively, and unmatched
            // names go to CreateCustomSignatureProvider.
            if (EcdsaSignatureConstants.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return new ECDsaSignature();
            }
            else if (RsaSignatureConstants.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
            {
                return new RSASignature();
            }
            return CreateCustomSignatureProvider(name);
        }

        /// <summary>
        /// Extension point for subclasses; by default it returns null, so an unrecognised
        /// restriction name yields null.
        /// </summary>
        public virtual Restriction CreateCustomRestriction(String name)
        {
            return null;
        }

        /// <summary>
        /// Returns null by default, so an unrecognised signature name yields no provider unless a
        /// subclass overrides this.
        /// </summary>
        public virtual ISignatureProvider CreateCustomSignatureProvider(String name)
        {
            return null;
        }
    }

    [ExcludeFromCodeCoverage]
    internal sealed class StringLicenseBuilderProvider : ILicenseBuilderProvider<StringLicense>, ILicenseBuilderProvider
    {
        /// <summary>
        /// Each call returns a new StringLicenseBuilder, so builders are not shared between
        /// callers.
        /// </summary>
        public ILicenseBuilder GetLicenseBuilder()
        {
            return new StringLicenseBuilder();
        }
    }
}
