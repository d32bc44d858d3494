/*
 * Counts the accesses to one name and member pair and records when the first and latest of them
 * happened.
 */
using System;

internal sealed class UsageEntry {
    private DateTime firstAccess;

    private DateTime? lastAccess;

    private string name;

    private string member;

    private int count;

    public string Name {
        set {
            name = value;
        }
    }

    public string Member {
        set {
            member = value;
        }
    }

    public int Count {
        get {
            return count;
        }
        set {
            count = value;
        }
    }

    public UsageEntry(string name, string member) {
        if (name == null) {
            throw new ArgumentNullException("");
        }
        if (member == null) {
            throw new ArgumentNullException("");
        }
        Name = name;
        Member = member;
    }

    /// <summary>
    /// The first call stamps firstAccess, and each later call overwrites lastAccess. After three
    /// calls, Count is 3 and lastAccess holds the third time. Setting Count back to 0 makes the
    /// next call stamp firstAccess again.
    /// </summary>
    public void RegisterAccess() {
        if (Count == 0) {
            firstAccess = DateTime.UtcNow;
        } else {
            lastAccess = DateTime.UtcNow;
        }
        Count++;
    }
}
