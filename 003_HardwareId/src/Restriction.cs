/*
 * The base for license restrictions. It holds a name, an optional expiration date and the owning
 * license, and keeps a list of listeners that property getters notify through NotifyAccess.
 * Validate returns 0 when the restriction holds and 2 when the expiration check fails. Subclasses
 * add their own checks and then call it.
 */
using System;
using System.Collections.Generic;
using System.IO;

internal abstract class Restriction : ITrackable {
    private string name;

    private DateTime? expirationDate;

    private License license;

    private List<IAccessListener> listeners = new List<IAccessListener>();

    public abstract string TypeId {
        get;
    }

    public License License {
        get {
            return license;
        }
        internal set {
            license = value;
        }
    }

    public virtual string Name {
        get {
            return name;
        }
        set {
            name = value;
        }
    }

    public virtual DateTime? ExpirationDate {
        get {
            // Reports the access with an empty member label.
            NotifyAccess(TypeId, string.Empty);
            return expirationDate;
        }
        set {
            expirationDate = value;
        }
    }

    protected Restriction() {
    }

    /// <summary>
    /// With no expiration date the result is 0. With one, a tampered ClockGuard returns 2 when the
    /// options enable CheckClock. Otherwise a TimeCheckpoint keyed by RestrictionKey decides: a
    /// reset clock, or a recorded last time already past the expiry, returns 2. Both times are
    /// compared in UTC.
    /// </summary>
    public virtual int Validate(IValidationContext context, Type type, object instance) {
        if (expirationDate.HasValue) {
            ClockGuard clockGuard = (ClockGuard)context.GetService(typeof(ClockGuard));
            try {
                if (context.Options != null && context.Options.CheckClock) {
                    if (clockGuard != null && clockGuard.IsTampered) {
                        return 2;
                    }
                }
                TimeCheckpoint checkpoint = new TimeCheckpoint(RestrictionKey.Compute(this, clockGuard));
                DateTime value = expirationDate.Value;
                if (checkpoint.IsClockReset || checkpoint.LastTime.ToUniversalTime() > value.ToUniversalTime()) {
                    return 2;
                }
            } catch (IOException) {
                if (DateTime.UtcNow > expirationDate.Value.ToUniversalTime()) {
                    return 2;
                }
            }
        }
        return 0;
    }

    public virtual void AddListener(IAccessListener listener) {
        if (listener == null) {
            throw new ArgumentNullException("");
        }
        listeners.Add(listener);
    }

    public virtual void RemoveListener(IAccessListener listener) {
        if (listener == null) {
            throw new ArgumentNullException("");
        }
        listeners.Remove(listener);
    }

    /// <summary>
    /// Each listener gets this restriction as the source along with args. Subclasses pass the type
    /// id and a member label, and TrackingFactory adds the license id after those.
    /// </summary>
    public virtual void NotifyAccess(params object[] args) {
        foreach (IAccessListener listener in listeners) {
            listener.OnAccessed(this, args);
        }
    }
}
