/*
 * A factory wrapper that asks an inner factory first, then falls back to the LicenseItemFactory
 * mapping. It registers itself as the access listener on every feature and value it returns, and
 * on every non-null restriction. When one of those items reports an access, it adds its license id
 * and forwards the report to the IUsageTracker service from Services.Current. It does nothing when
 * tracking is disabled.
 */
using System.Collections.Generic;

internal sealed class TrackingFactory : LicenseItemFactory, IAccessListener {
    private ILicenseItemFactory innerFactory;

    private string licenseId;

    private bool trackingDisabled;

    public string LicenseId {
        get {
            return licenseId;
        }
    }

    public override LicenseFeature CreateFeature(string name) {
        LicenseFeature feature = ((innerFactory != null) ? innerFactory.CreateFeature(name) : null);
        if (feature == null) {
            feature = base.CreateFeature(name);
        }
        // No null check here, because base.CreateFeature and base.CreateValue always build a new
        // object. Restrictions can be null for unknown ids, which is why CreateRestriction checks
        // first.
        feature.AddListener(this);
        return feature;
    }

    public override LicenseValue CreateValue(string name) {
        LicenseValue value = ((innerFactory != null) ? innerFactory.CreateValue(name) : null);
        if (value == null) {
            value = base.CreateValue(name);
        }
        value.AddListener(this);
        return value;
    }

    public override Restriction CreateRestriction(string typeId) {
        Restriction restriction = ((innerFactory != null) ? innerFactory.CreateRestriction(typeId) : null);
        if (restriction == null) {
            restriction = base.CreateRestriction(typeId);
        }
        if (restriction != null) {
            restriction.AddListener(this);
        }
        return restriction;
    }

    /// <summary>
    /// No listener is attached to adapter filters; the result is returned as is.
    /// </summary>
    public override AdapterFilter CreateAdapterFilter(string kind) {
        AdapterFilter filter = ((innerFactory != null) ? innerFactory.CreateAdapterFilter(kind) : null);
        if (filter != null) {
            return filter;
        }
        return base.CreateAdapterFilter(kind);
    }

    public void OnAccessed(ITrackable source, params object[] args) {
        if (trackingDisabled) {
            return;
        }
        IUsageTracker tracker = (IUsageTracker)Services.Current.GetService(typeof(IUsageTracker));
        if (tracker != null) {
            // The tracker expects three args: name, member and license id. A HostRestriction read,
            // for example, arrives here as ["0x0001", "Name"] and leaves as ["0x0001", "Name",
            // licenseId].
            List<object> list = new List<object>(args);
            list.Add(LicenseId);
            ((IAccessListener)tracker).OnAccessed(source, list.ToArray());
        }
    }
}
