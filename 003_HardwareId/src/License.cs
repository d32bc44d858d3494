/// <summary>
/// Holds the contents of one license: identity, dates, quantity, holder, product, and collections
/// of features, restrictions, conditions, limits and parts. Both constructors set the key and then
/// call Initialize, so every collection exists before the instance is used. The collection
/// properties expose the live lists without setters, so callers change their contents in place
/// instead of replacing them. The license key can be set only through the internal constructor and
/// is cleared to null when the finalizer runs.
/// </summary>
internal sealed class License : ILicense
{
    /// <summary>
    /// Set once from the UTC clock when the instance is built and never reassigned.
    /// </summary>
    private readonly System.DateTime createdUtc = System.DateTime.UtcNow;
    private string id;
    private System.DateTime? issueDate;
    private System.DateTime? startDate;
    private System.DateTime? endDate;
    private string description;
    /// <summary>
    /// Null means that no quantity was given, which is kept distinct from zero.
    /// </summary>
    private int? quantity;
    private string licenseKey;
    private LicenseHolder holder;
    private LicenseProduct product;
    private System.Collections.Generic.ICollection<string> features;
    private System.Collections.Generic.ICollection<string> restrictions;
    private System.Collections.Generic.ICollection<ILicenseCondition> conditions;
    private System.Collections.Generic.ICollection<ILicenseLimit> limits;
    private LicensePartCollection parts;

    /// <summary>
    /// Gets the license key.
    /// </summary>
    /// <value>
    /// The license key.
    /// </value>
    public string LicenseKey => licenseKey;

    /// <summary>
    /// Initialize sets this to an empty string, so it starts non-null, but the setter accepts null.
    /// </summary>
    public string Id { get => id; set => id = value; }

    public string Description { get => description; set => description = value; }

    public System.Nullable<int> Quantity { get => quantity; set => quantity = value; }

    public System.Nullable<System.DateTime> IssueDate { get => issueDate; set => issueDate = value; }

    public System.Nullable<System.DateTime> StartDate { get => startDate; set => startDate = value; }

    public System.Nullable<System.DateTime> EndDate { get => endDate; set => endDate = value; }

    public LicenseHolder Holder { get => holder; set => holder = value; }

    public LicenseProduct Product { get => product; set => product = value; }

    public System.Collections.Generic.ICollection<string> Features => features;

    public System.Collections.Generic.ICollection<string> Restrictions => restrictions;

    public System.Collections.Generic.ICollection<ILicenseCondition> Conditions => conditions;

    public System.Collections.Generic.ICollection<ILicenseLimit> Limits => limits;

    /// <summary>
    /// The parts collection is typed as LicensePartCollection internally but exposed only through
    /// the generic collection interface.
    /// </summary>
    public System.Collections.Generic.ICollection<LicensePart> Parts => parts;

    public License()
    {
        // The public constructor never sets a real key, so LicenseKey stays an empty string unless
        // the internal constructor is used.
        licenseKey = string.Empty;
        Initialize();
    }

    internal License(string key)
    {
        // The key is stored exactly as given, so a null argument leaves LicenseKey null.
        licenseKey = key;
        Initialize();
    }

    private void Initialize()
    {
        id = string.Empty;

        // The collection is given this license as its owner.
        parts = new LicensePartCollection(this);
        features = new System.Collections.Generic.List<string>();
        restrictions = new System.Collections.Generic.List<string>();
        conditions = new System.Collections.Generic.List<ILicenseCondition>();
        limits = new System.Collections.Generic.List<ILicenseLimit>();
    }

    /// <summary>Clears the license key.</summary>
    ~License()
    {
        // Passing false marks the call as coming from the finalizer rather than from an explicit
        // dispose.
        Dispose(false);
    }

    /// <summary>
    /// Clears the license key.
    /// </summary>
    /// <param name="disposing">True when called explicitly, false when called from the finalizer.</param>
    private void Dispose(bool disposing)
    {
        licenseKey = null;
    }
}
