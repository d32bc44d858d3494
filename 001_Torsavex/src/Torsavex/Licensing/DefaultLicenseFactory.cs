/*
 * Maps names read from a license to restriction, feature and field objects, and signature type
 * names to signature providers. Each Create method switches on the string. Every listed
 * restriction name yields a MutableRestriction. The shared feature and field names yield their
 * mutable counterparts. The two types declared by RsaX509SignatureProvider yield a provider for
 * that type. Unknown restriction and signature names fall to the virtual CreateCustom hooks, which
 * return null here, so subclasses can add their own. Unknown feature and field names return null
 * with no hook.
 */
using Torsavex.Licensing.Version1;

namespace Torsavex.Licensing
{
    internal class DefaultLicenseFactory : ILicenseFactory, ISignatureProviderFactory, IRestrictionFactory
    {
        public virtual Restriction CreateRestriction(string name)
        {
            switch (name)
            {
                case TrackingRestriction.Name:
                case DateRestriction.Name:
                case DateTimeRestriction.Name:
                case EnumRestriction.Name:
                case LicenseAgeRestriction.Name:
                case MachineKeyRestriction.Name:
                case NodeLockRequestRestriction.Name:
                case NodeLockTypeRestriction.Name:
                case NodeLockVersionRestriction.Name:
                case RevocationRestriction.Name:
                case SharedRestriction.Name:
                case StringRestriction.Name:
                case TimeSpanRestriction.Name:
                case UrlRestriction.Name:
                case VersionRestriction.Name:
                    // All fifteen listed names build the same MutableRestriction type, told apart
                    // only by the name passed in.
                    return new MutableRestriction(name);
                default:
                    return CreateCustomRestriction(name) ?? null;
            }
        }

        public virtual Feature CreateFeature(string name)
        {
            switch (name)
            {
                case SharedFeature.Name:
                    return new MutableFeature(name);
                default:
                    return null;
            }
        }

        public virtual Field CreateField(string name)
        {
            switch (name)
            {
                case SharedField.Name:
                    return new MutableField(name);
                default:
                    return null;
            }
        }

        public virtual ISignatureProvider CreateSignatureProvider(string type)
        {
            switch (type)
            {
                case RsaX509SignatureProvider.Sha1Type:
                case RsaX509SignatureProvider.Sha256Type:
                    return new RsaX509SignatureProvider(type);
                default:
                    // The type string is passed on unchanged, so an override sees exactly the name
                    // the license used.
                    return CreateCustomSignatureProvider(type);
            }
        }

        public virtual Restriction CreateCustomRestriction(string name) { return null; }

        public virtual ISignatureProvider CreateCustomSignatureProvider(string type) { return null; }
    }
}
