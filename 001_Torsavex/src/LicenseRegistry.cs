/*
 * Holds the state of one licensing session: the current license, the last recorded exception, and
 * three separate dictionaries. Each dictionary maps a KeyPair of strings to an AccessValue. All
 * three are created once in the constructor and exposed directly, so callers add and look up
 * entries in place. No property replaces them.
 */
using System.Collections.Generic;

using Torsavex.Licensing;

internal sealed class LicenseRegistry
{
    private ILicense license;

    private System.Exception lastException;

    private readonly Dictionary<KeyPair, AccessValue>
            primaryEntries;

    private readonly Dictionary<KeyPair, AccessValue>
            secondaryEntries;

    private readonly Dictionary<KeyPair, AccessValue>
            tertiaryEntries;

    public ILicense License
    {
        get { return this.license; }
        set { this.license = value; }
    }

    public System.Exception LastException
    {
        // Write-only here; nothing in this class reads the stored exception.
        set { this.lastException = value; }
    }

    public Dictionary<KeyPair, AccessValue> PrimaryEntries
    {
        get
        {
            return this.primaryEntries;
        }
    }

    public Dictionary<KeyPair, AccessValue> SecondaryEntries
    {
        get
        {
            return this.secondaryEntries;
        }
    }

    public Dictionary<KeyPair, AccessValue> TertiaryEntries
    {
        get
        {
            return this.tertiaryEntries;
        }
    }

    public LicenseRegistry()
    {
        this.primaryEntries = new Dictionary<KeyPair, AccessValue>();
        this.secondaryEntries = new Dictionary<KeyPair, AccessValue>();
        this.tertiaryEntries = new Dictionary<KeyPair, AccessValue>();
    }
}
