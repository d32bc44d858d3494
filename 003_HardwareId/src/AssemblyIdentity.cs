/// <summary>
/// Holds the parts of an assembly display name and converts between them and a single string. Parse
/// splits text on commas, takes the first part as the name and maps each later key=value pair onto
/// a setter. FullName joins the stored parts with strings from vnydalay.kaikkoud and caches the
/// result in fullName. Every setter clears that cache, so the next FullName read rebuilds it.
/// </summary>
internal sealed class AssemblyIdentity
{
    private string name;
    private string culture;
    private string version;
    private string publicKeyToken;
    /// <summary>
    /// Cached FullName result; null means it must be rebuilt.
    /// </summary>
    private string fullName;
    private bool retargetable;
    private bool windowsRuntime;
    public string Name { get { return name; } set { name = value; fullName = null; } }
    public string Culture { get { return culture; } set { culture = value; fullName = null; } }
    public string Version { get { return version; } set { version = value; fullName = null; } }
    public string PublicKeyToken { get { return publicKeyToken; } set { publicKeyToken = value; fullName = null; } }
    /// <summary>
    /// Retargetable and WindowsRuntime are write-only; their values show only in FullName.
    /// </summary>
    public bool Retargetable { set { retargetable = value; fullName = null; } }
    public bool WindowsRuntime { set { windowsRuntime = value; fullName = null; } }
    public string FullName
    {
        get {
            if (fullName != null) {
                return fullName;
            }
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            builder.Append(name);
            // Version is skipped when null or empty, while culture and token below are skipped
            // only when null. An empty culture or token is written as a fixed substitute string
            // instead.
            if (!string.IsNullOrEmpty(version)) {
                builder.Append(vnydalay.kaikkoud("", 61498));
                builder.Append(vnydalay.kaikkoud("", 61914));
                builder.Append(version);
            }
            if (culture != null) {
                builder.Append(vnydalay.kaikkoud("", 61498));
                builder.Append(vnydalay.kaikkoud("", 58699));
                builder.Append((culture.Length == 0) ? vnydalay.kaikkoud("", 60280) : culture);
            }
            if (publicKeyToken != null) {
                builder.Append(vnydalay.kaikkoud("", 61498));
                builder.Append(vnydalay.kaikkoud("", 60118));
                builder.Append((publicKeyToken.Length == 0) ? vnydalay.kaikkoud("", 60272) : publicKeyToken);
            }
            if (retargetable) {
                builder.Append(vnydalay.kaikkoud("", 61425));
            }
            if (windowsRuntime) {
                builder.Append(vnydalay.kaikkoud("", 57376));
            }
            // A null name appends nothing, so the result can begin directly with the version part.
            return fullName = builder.ToString();
        }
    }
    public static AssemblyIdentity Parse(string text)
    {
        if (text == null) {
            throw new System.ArgumentNullException(vnydalay.kaikkoud("", 61806));
        }
        if (text.Length == 0) {
            throw new System.ArgumentException(vnydalay.kaikkoud("", 63464));
        }
        AssemblyIdentity identity = new AssemblyIdentity();
        // A name containing a comma cannot be parsed, because every comma starts a new part.
        string[] parts = text.Split(new char[] { ',' });
        for (int i = 0; i < parts.Length; ++i) {
            string part = parts[i].Trim();
            if (i == 0) {
                identity.Name = part;
            } else {
                // Only the whole part was trimmed, so spaces around '=' stay in the key and value.
                // A part such as "a=b=c", or one with no '=', throws.
                string[] pair = part.Split(new char[] { '=' });
                if (pair.Length != 2) {
                    throw new System.ArgumentException(vnydalay.kaikkoud("", 62039));
                }
                // Keys match case-insensitively. Unrecognised keys are ignored, and a repeated key
                // overwrites the earlier value.
                string key = pair[0].ToLowerInvariant();
                if (key == vnydalay.kaikkoud("", 61428)) {
                    identity.Version = pair[1];
                } else if (key == vnydalay.kaikkoud("", 59144) || key == vnydalay.kaikkoud("", 60444)) {
                    identity.Culture = pair[1];
                } else if (key == vnydalay.kaikkoud("", 59642)) {
                    identity.PublicKeyToken = pair[1];
                } else if (key == vnydalay.kaikkoud("", 61143)) {
                    string retargetableValue = pair[1];
                    // Any value other than the compared string, ignoring case, sets the flag
                    // false.
                    identity.Retargetable = vnydalay.kaikkoud("", 58457).Equals(retargetableValue, System.StringComparison.OrdinalIgnoreCase);
                } else if (key == vnydalay.kaikkoud("", 59183)) {
                    string windowsRuntimeValue = pair[1];
                    identity.WindowsRuntime = vnydalay.kaikkoud("", 58637).Equals(windowsRuntimeValue, System.StringComparison.OrdinalIgnoreCase);
                }
            }
        }
        return identity;
    }
    /// <summary>
    /// Used by Parse; unlike the public constructors, it leaves name null.
    /// </summary>
    internal AssemblyIdentity()
    {
    }
    public AssemblyIdentity(string name)
    {
        if (name == null) {
            throw new System.ArgumentNullException(vnydalay.kaikkoud("", 60177));
        }
        this.name = name;
    }
    public AssemblyIdentity(string name, string version)
    {
        if (name == null) {
            throw new System.ArgumentNullException(vnydalay.kaikkoud("", 57961));
        }
        this.name = name;
        this.version = version;
    }
    public override string ToString()
    {
        return FullName;
    }
}
