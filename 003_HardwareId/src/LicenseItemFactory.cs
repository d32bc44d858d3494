/*
 * Maps restriction type ids and adapter kind strings to concrete license items. The ids "0x0001"
 * to "0x0005", and the kinds "ethernet" and "wifi" (matched ignoring case), get the built-in
 * types. Anything else goes to the Custom hooks, which return null here, so a subclass extends the
 * mapping by overriding them.
 */
using System;

internal class LicenseItemFactory : ILicenseItemFactory, IRestrictionFactory, IAdapterFilterFactory {
    public virtual Restriction CreateRestriction(string typeId) {
        // Ids are compared exactly and case-sensitively, so "0X0001" falls through to
        // CreateCustomRestriction.
        if (typeId == "0x0001") {
            return new HostRestriction();
        }
        if (typeId == "0x0002") {
            return new OperatingSystemRestriction();
        }
        if (typeId == "0x0003") {
            return new ProcessorRestriction();
        }
        if (typeId == "0x0004") {
            return new NetworkRestriction();
        }
        if (typeId == "0x0005") {
            return new UserRestriction();
        }
        return CreateCustomRestriction(typeId);
    }

    public virtual LicenseFeature CreateFeature(string name) {
        return new LicenseFeature(name);
    }

    public virtual LicenseValue CreateValue(string name) {
        return new LicenseValue(name);
    }

    public virtual AdapterFilter CreateAdapterFilter(string kind) {
        if ("ethernet".Equals(kind, StringComparison.OrdinalIgnoreCase)) {
            return new EthernetAdapterFilter();
        }
        if ("wifi".Equals(kind, StringComparison.OrdinalIgnoreCase)) {
            return new WifiAdapterFilter();
        }
        return CreateCustomAdapterFilter(kind);
    }

    /// <summary>
    /// A null result means an unknown id, and callers have to allow for it; TrackingFactory checks
    /// for null before attaching its listener.
    /// </summary>
    public virtual Restriction CreateCustomRestriction(string typeId) {
        return null;
    }

    public virtual AdapterFilter CreateCustomAdapterFilter(string kind) {
        return null;
    }
}
