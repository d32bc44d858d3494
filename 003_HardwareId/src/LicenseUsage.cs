/*
 * Holds the usage data that UsageTracker keeps for one license id. This is either the loaded
 * license or the error from loading it, plus three tables of access counters, for features, values
 * and restrictions.
 */
using System;
using System.Collections.Generic;

internal sealed class LicenseUsage {
    private License license;

    private Exception error;

    private readonly Dictionary<UsageKey, UsageEntry> featureUsages;

    private readonly Dictionary<UsageKey, UsageEntry> valueUsages;

    private readonly Dictionary<UsageKey, UsageEntry> restrictionUsages;

    /// <summary>
    /// License and Error can only be set. The tracker sets one or the other when it creates the
    /// record, and nothing here reads them back.
    /// </summary>
    public License License {
        set {
            license = value;
        }
    }

    public Exception Error {
        set {
            error = value;
        }
    }

    public Dictionary<UsageKey, UsageEntry> FeatureUsages {
        get {
            return featureUsages;
        }
    }

    public Dictionary<UsageKey, UsageEntry> ValueUsages {
        get {
            return valueUsages;
        }
    }

    public Dictionary<UsageKey, UsageEntry> RestrictionUsages {
        get {
            return restrictionUsages;
        }
    }

    /// <summary>
    /// The tables are created once and handed out by reference, so the tracker adds entries to them
    /// directly. Their keys compare by both name and member.
    /// </summary>
    public LicenseUsage() {
        featureUsages = new Dictionary<UsageKey, UsageEntry>();
        valueUsages = new Dictionary<UsageKey, UsageEntry>();
        restrictionUsages = new Dictionary<UsageKey, UsageEntry>();
    }
}
